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
        int aa = 0;
        if (!Option.select_stage)
        {
            aa = 1;
        }
        else
        {
            aa = 2;
        }

        audiosource.clip = Selected_BGM.SetAudioClip(aa);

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
