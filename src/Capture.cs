/*
 * Keeps one screenshot object alive across scene loads. The static CaptureObject holds the first
 * instance, and any later copy destroys itself in Start. Pressing C or calling ScreenShot starts a
 * coroutine that writes a PNG, plays a camera sound and briefly shows a shutter image.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Capture : MonoBehaviour
{
    [SerializeField]
    AudioClip Camera_Sound;

    AudioSource SE_Audio;

    static GameObject CaptureObject;

    [SerializeField]
    Image shutter_Image;

    void Start()
    {
        if (CaptureObject == null)
        {
            CaptureObject = gameObject;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        SE_Audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.C))
        {
            ScreenShot();
        }
    }

    /// <summary>
    /// スクショ
    /// </summary>
    public void ScreenShot()
    {
        StartCoroutine(Shutter_Coroutine());
    }

    IEnumerator Shutter_Coroutine()
    {
        // The "/.." step leaves the data folder, so the ScreenShot folder sits beside it rather
        // than inside it.
        string folderPath = Application.dataPath + "/../YOUR_RECORD/ScreenShot/";

        // The stamp only goes down to seconds, so two captures in the same second get the same
        // file name.
        string dateTime_Text = DateTime.Now.ToString("yyyyMMddHHmmss");

        if (!System.IO.Directory.Exists(folderPath))
        {
            System.IO.Directory.CreateDirectory(folderPath);
        }

        ScreenCapture.CaptureScreenshot(folderPath + dateTime_Text + ".png");

        SE_Audio.PlayOneShot(Camera_Sound);

        //Image
        yield return null;

        shutter_Image.enabled = true;

        // The shutter image stays visible for 0.2 seconds of scaled game time.
        yield return new WaitForSeconds(0.2f);

        shutter_Image.enabled = false;
    }
}
