// Stand-in for Unity's renderers, ParticleSystem, AudioSource, Sprite, Texture2D, AudioClip and Gizmos: plain holders
// of what the game sets (nothing is drawn or heard); missing art is a placeholder named after what it shows.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time = 5;
        public float widthMultiplier = 1;

        public void Clear() { }
    }

    // Alive for its duration after its object was enabled.
    public class ParticleSystem : Component
    {
        public float startSize = 1;
        public float duration = 1;
        [NonSerialized] float enabledAt;

        void OnEnable() => enabledAt = Time.time;

        public bool IsAlive(bool withChildren) => Time.time - enabledAt < duration;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float time;
        public bool loop;
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Texture2D : Object
    {
        public static Texture2D whiteTexture { get; } = new Texture2D { name = "white" };
    }

    public class Sprite : Object
    {
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
