/*
 * Plays the AudioSource's clip once whenever an object tagged ball collides with this one.
 */
using UnityEngine;

public class WallSound : MonoBehaviour
{
   public UnityEngine.AudioSource Sound;
    void Start()
    {
    }
    void Update()
    {
        
    }
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag=="ball")
        {
        Sound.PlayOneShot (Sound.clip);
        }
    }
}
