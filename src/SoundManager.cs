/*
 * Plays the game's sound effects through one AudioSource at the SoundEffVolume setting. Clips are
 * kept in Eu_SoundEff order; PlayClip plays each sound at most once per CoolDown seconds, so a
 * volley of hits in one frame sounds once.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioClip[] Clips;

    public float CoolDown = 0.1f;

    private AudioSource audio_source;

    private float[] last_play_time;

    void Awake()
    {
        Instance = this;
        audio_source = GetComponent<AudioSource>();
        last_play_time = new float[Clips.Length];
        for (int i = 0; i < last_play_time.Length; i++)
        {
            last_play_time[i] = -CoolDown;
        }
    }

    public void PlayClip(Eu_SoundEff eff)
    {
        int id = (int)eff;
        if (Time.realtimeSinceStartup - last_play_time[id] < CoolDown)
        {
            return;
        }
        last_play_time[id] = Time.realtimeSinceStartup;
        PlayClipNoCollDown(eff);
    }

    public void PlayClipNoCollDown(Eu_SoundEff eff)
    {
        float volume = PlayerData.Instance.GetPlayerData(Eu_PlayerData.SoundEffVolume) / 100f;
        audio_source.PlayOneShot(Clips[(int)eff], volume);
    }
}
