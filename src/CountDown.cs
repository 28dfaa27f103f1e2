/*
 * Shows a start countdown on its Text, then destroys itself. The text goes from READY through 3,
 * 2, 1 to GO at one-second steps of elapsed time. Its sound starts after 0.8 seconds and pauses
 * whenever timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
    private Text Countdown;
    private Image Image;
    public float times;
    public AudioSource Sound;
    // Use this for initialization
    void Start()
    {
        Countdown = GetComponent<Text>();
        Countdown.text = "R  E  A  D  Y  ?";
        Invoke("Soundplay", 0.8f);
    }

    // Update is called once per frame
    void Update()
    {
        //ポーズ中の音声停止
        if (Time.timeScale == 0)
        {
            Sound.Pause();
        }
        else
        {
            Sound.UnPause();
        }
        times += Time.deltaTime;
        // Later checks override earlier ones. At 2.5 seconds countInt is 2 and the text reads 2.
        // Once 5 whole seconds have passed, the object is destroyed.
        int countInt = ((int)times) % 60;
        if (countInt > 0)
            Countdown.text = "3";
        if (countInt > 1)
            Countdown.text = "2";
        if (countInt > 2)
            Countdown.text = "1";
        if (countInt > 3)
            Countdown.text = "G   O   !";
        if (countInt > 4)
        {
            Destroy(gameObject);
            times = 4.1f;
        }
    }

    void Soundplay()
    {
        Sound.Play();
    }
}
