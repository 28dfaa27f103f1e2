/*
 * Start copies the inspector-assigned audio sources into a static array, so any code can play a
 * sound effect by index through SE.
 */
using UnityEngine;

public class SEaudio : MonoBehaviour {
    [SerializeField] AudioSource[] audio;
    static AudioSource[] Audio;
    void Start()
    {
        Audio = new AudioSource[this.audio.Length];
        for (int i = 0; i < this.audio.Length; ++i)
        {
            Audio[i] = this.audio[i];
        }
    }

    //タイトル画面からのSE
    void Update()
    {
       
    }
    public static void SE(int num)
    {
        
        // Start must have run first, and num must be a valid index.
        Audio[num].PlayOneShot(Audio[num].clip);
    }
    
}
