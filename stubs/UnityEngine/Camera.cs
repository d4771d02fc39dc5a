// Stand-in for Unity's Camera (orthographic, over the fixed 1280 x 720 screen), Canvas (a root canvas spans the
// screen, so its world units are screen pixels; one with a worldCamera is placed and scaled into that camera's view
// by the scene, and the pointer's screen point reaches it through that camera) and RectTransformUtility.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Component c in PlayerLoop.components)
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.gameObject.activeInHierarchy && cam.tag == "MainCamera")
                        return cam;
                return null;
            }
        }

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;

        internal override void Added()
        {
            var r = (RectTransform)transform;
            r.sizeDelta = new Vector2(Screen.width, Screen.height);
            r.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }

        internal Vector2 ScreenToWorld(Vector2 screen) => worldCamera == null ? screen : (Vector2)worldCamera.ScreenToWorldPoint(screen);
        internal Vector2 WorldToScreen(Vector3 world) => worldCamera == null ? world : (Vector2)worldCamera.WorldToScreenPoint(world);
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
