/*
 * Plays background music, general effects, a player-run sound and local-player effects, each on
 * its own AudioSource. Clips are loaded from Resources by path on first use and cached under that
 * path. The Generate… methods load a clip and then play it, while the Play… methods play only
 * cached clips and otherwise do nothing. isCanPlay is restored from the PlayerPrefs key
 * "sound_sfx" in Start and changed by OffAllSFX and OnAllSFX; it blocks every load and play, music
 * included. Instance is set in Awake, so any earlier read returns null and logs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public AudioSource bgAudioSource;
    public AudioSource sfxAudioSource;
    public AudioSource sfxAudioPlayerRunSource;
    public AudioSource sfxAudioSourceLocal;

    /// <summary>
    /// When a path has no clip, the null load result is stored under the name and never retried.
    /// </summary>
    private Dictionary<string, AudioClip> _soundDict = new Dictionary<string, AudioClip>();

    public bool isCanPlay = true;

    private static SoundManager _instance;
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.Log("[SoundManager] _instance is null");
            }
            return _instance;
        }
    }
    private void Awake()
    {
        // The last SoundManager to run Awake replaces any earlier instance.
        _instance = this;
    }

    private void Start()
    {
        // The default of 1 means sound is on when the key was never saved.
        isCanPlay = PlayerPrefs.GetInt("sound_sfx", 1) == 1;
    }

    public void GenerateAudioClip(string audioName)
    {
        if (!isCanPlay)
        {
            return;
        }
        // Only the empty string is rejected here; a null name reaches ContainsKey and throws
        // ArgumentNullException.
        if (audioName == string.Empty)
        {
            return;
        }
        if (!_soundDict.ContainsKey(audioName))
        {
            _soundDict.Add(audioName, (AudioClip)Resources.Load(audioName, typeof(AudioClip)));
        }
    }
    public void GenerateAndPlayAuidoBGM(string audioName)
    {
        if (!isCanPlay)
        {
            return;
        }
        if (audioName == string.Empty)
        {
            return;
        }
        GenerateAudioClip(audioName);
        PlayAuidoBGM(audioName);
    }

    public void PlayAuidoBGM(string audioName)
    {
        if (!isCanPlay)
        {
            return;
        }
        if (audioName == string.Empty)
        {
            return;
        }
        if (_soundDict.ContainsKey(audioName))
        {
            // Assigning the clip and calling Play restarts this source, cutting off whatever it
            // was playing.
            bgAudioSource.clip = _soundDict[audioName];
            bgAudioSource.Play();
        }
    }

    /// <summary>
    /// Pause and Stop ignore isCanPlay, so they work while sound is off.
    /// </summary>
    public void PauseAudioBGM()
    {
        bgAudioSource.Pause();
    }
    public void StopAuioBGM()
    {
        bgAudioSource.Stop();
    }

    public void GenerateAndPlayAuidoSFX(string audioName, float volume = 1f, bool isLocalPlayer = true)
    {
        if (!isCanPlay)
        {
            return;
        }
        if (audioName == string.Empty)
        {
            return;
        }
        GenerateAudioClip(audioName);

        // The volume stays on the chosen source and also applies to later PlayAudioSFX calls on
        // it.
        if (isLocalPlayer)
        {
            sfxAudioSourceLocal.volume = volume;
            PlayAudioSFX(audioName, true);
        }
        else
        {
            sfxAudioSource.volume = volume;
            PlayAudioSFX(audioName, false);
        }
    }

    /// <summary>
    /// This method defaults to sfxAudioSource, while GenerateAndPlayAuidoSFX defaults to the local
    /// source.
    /// </summary>
    public void PlayAudioSFX(string audioName, bool isLocalPlayer = false)
    {
        if (!isCanPlay)
        {
            return;
        }
        if (audioName == string.Empty)
        {
            return;
        }
        if (isLocalPlayer)
        {
            if (_soundDict.ContainsKey(audioName))
            {
                sfxAudioSourceLocal.clip = _soundDict[audioName];
                sfxAudioSourceLocal.Play();
            }
        }
        else
        {
            if (_soundDict.ContainsKey(audioName))
            {
                sfxAudioSource.clip = _soundDict[audioName];
                sfxAudioSource.Play();
            }
        }
    }

    public void PauseAuidoSFX()
    {
        sfxAudioSource.Pause();
        sfxAudioSourceLocal.Pause();
    }
    public void StopAudioSFX()
    {
        sfxAudioSource.Stop();
        sfxAudioSourceLocal.Stop();
    }

    public void GenerateAndPlayAuidoPlayerRunSFX(string audioName)
    {
        if (!isCanPlay)
        {
            return;
        }
        if (audioName == string.Empty)
        {
            return;
        }
        GenerateAudioClip(audioName);
        PlayAudioPlayerRunSFX(audioName);
    }

    public void PlayAudioPlayerRunSFX(string audioName)
    {
        if (!isCanPlay)
        {
            return;
        }
        if (audioName == string.Empty)
        {
            return;
        }
        if (_soundDict.ContainsKey(audioName))
        {
            sfxAudioPlayerRunSource.clip = _soundDict[audioName];
            sfxAudioPlayerRunSource.Play();
        }
    }

    public void PauseAuidoPlayerRunSFX()
    {
        sfxAudioPlayerRunSource.Pause();
    }

    public void StopAudioPlayerRunSFX()
    {
        sfxAudioPlayerRunSource.Stop();
    }

    /// <summary>
    /// Stops the effect and player-run sources but leaves music playing; new music is still blocked
    /// by isCanPlay. OnAllSFX only re-enables playback and restarts nothing.
    /// </summary>
    public void OffAllSFX()
    {
        PlayerPrefs.SetInt("sound_sfx", 0);
        isCanPlay = false;
        StopAudioSFX();
        StopAudioPlayerRunSFX();
    }

    public void OnAllSFX()
    {
        PlayerPrefs.SetInt("sound_sfx", 1);
        isCanPlay = true;
    }
}
