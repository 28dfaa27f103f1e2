/*
 * On Awake, sets this object's AudioSource clip to the one Selected_BGM holds for slot 1 when
 * Option.select_stage is false and slot 2 when it is true, logging when that clip is null.
 */
using UnityEngine;

public class SetBGM : MonoBehaviour
{
    AudioSource audiosource;

    public void Awake()
    {
        audiosource = GetComponent<AudioSource>();
        AudioChange();
    }

    public void AudioChange()
    {
        int bgm_entry = 0;
        if (!Option.select_stage)
        {
            bgm_entry = 1;
        }
        else
        {
            bgm_entry = 2;
        }

        audiosource.clip = Selected_BGM.SetAudioClip(bgm_entry);

        if (audiosource.clip == null)
        {
            Debug.Log("Audio_null");
        }
    }

    public void AudioPlay()
    {
        audiosource.Play();
    }
    public void AudioStop()
    {
        audiosource.Stop();
    }
}
