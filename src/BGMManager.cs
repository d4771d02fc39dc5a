/*
 * Plays the background music from one AudioSource and fades it in and out using real time, so
 * fades keep running while Time.timeScale is 0. The GameObject is active only while music plays:
 * fading out deactivates it, and fading in or StartPlay activates it. StopPlayFade can remember
 * the playback position, and a later StartPlayFade with no argument resumes from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    public static BGMManager Instance;
    private AudioSource _audioSource;
    /// <summary>
    /// Looked up from the same GameObject on first use, then cached.
    /// </summary>
    private AudioSource audioSource
    {
        get
        {
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
            }
            return _audioSource;
        }
    }
    public float FadeSpeed;
    void Awake()
    {
        Instance = this;
        this.gameObject.SetActive(false);
    }
    bool fadeing;

    float stopMark;
    /// <summary>
    /// Returns early if the music is already off. With Mark true, the current time is saved so
    /// playback can resume from it.
    /// </summary>
    public void StopPlayFade(bool Mark = false)
    {
        StopAllCoroutines();
        fadeing = false;
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        if (Mark)
        {
            stopMark = audioSource.time;
        }
        StartCoroutine(ReduceVolume());

    }
    public void StartPlayFade(float time = -1)
    {
        StopAllCoroutines();
        // -1 means resume from the marked position; any other value seeks to that time in seconds.
        if (time == -1)
        {
            audioSource.time = stopMark;
        }
        else
        {
            audioSource.time = time;
        }
        audioSource.volume = 0;
        this.gameObject.SetActive(true);
        StartCoroutine(AddVolume());
    }
    public void StartPlay()
    {
        StopAllCoroutines();
        audioSource.time = 0;
        audioSource.volume = PlayerData.Instance.GetPlayerData(Eu_PlayerData.MusicVolume) / 100f;
        this.gameObject.SetActive(true);
    }
    IEnumerator ReduceVolume()
    {
        float _timeAtCurrentFrame = 0f;
        float deltaTime = 0f;

        // Steps use realtimeSinceStartup differences instead of Time.deltaTime, so the fade still
        // advances while the settings view holds timeScale at 0. At FadeSpeed 1, a volume of 1
        // fades out in about one second.
        float _timeAtLastFrame = Time.realtimeSinceStartup;

        while (audioSource.volume > 0)
        {
            _timeAtCurrentFrame = Time.realtimeSinceStartup;

            deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;

            _timeAtLastFrame = _timeAtCurrentFrame;
            audioSource.volume -= FadeSpeed * deltaTime;
            yield return new WaitForEndOfFrame();
        }
        this.gameObject.SetActive(false);

    }
    IEnumerator AddVolume()
    {
        // While this flag is set, VolumeChange is ignored, so slider updates do not fight the
        // fade.
        fadeing = true;
        float target = PlayerData.Instance.GetPlayerData(Eu_PlayerData.MusicVolume) / 100f;
        float _timeAtCurrentFrame = 0f;
        float deltaTime = 0f;

        float _timeAtLastFrame = Time.realtimeSinceStartup;
        while (audioSource.volume < target)
        {
            _timeAtCurrentFrame = Time.realtimeSinceStartup;

            deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;

            _timeAtLastFrame = _timeAtCurrentFrame;
            audioSource.volume += FadeSpeed * deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // Clamps the last step's overshoot back to the saved volume.
        audioSource.volume = target;
        fadeing = false;
    }
    public void VolumeChange(float volume)
    {
        if (!fadeing)
        {
            audioSource.volume = volume;
        }

    }
}
