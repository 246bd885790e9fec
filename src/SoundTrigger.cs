/*
 * On Start, if a SoundManager exists, plays audioName from "Audio/bg/" as music, or from
 * "Audio/sfx/" as a full-volume local effect.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
    public string audioName;
    public bool isBgm = true;

    void Start()
    {
        if (SoundManager.Instance != null)
        {
            if (isBgm)
            {
                SoundManager.Instance.GenerateAndPlayAuidoBGM("Audio/bg/" + audioName);
            }
            else
            {
                SoundManager.Instance.GenerateAndPlayAuidoSFX("Audio/sfx/" + audioName);
            }
        }
    }
}
