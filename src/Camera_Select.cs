/*
 * Switches between a main view and a second camera view, each with its own lighting, and lets the
 * S key toggle between them with a sound. The static main_view keeps the chosen view across scene
 * loads. When first has been set to false, Start resets the view from Option.select_stage: true
 * picks the second camera, false the main view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Camera_Select : MonoBehaviour
{
    public static bool first = true;
    static bool main_view = true;

    [SerializeField] GameObject Second_Camera;
    [SerializeField] Light[] light;
    [SerializeField] GameObject MainLight;

    [SerializeField] AudioSource audio;

    void Start()
    {
        if (Option.select_stage)
        {
            if (!first)
            {
                main_view = false;
                first = true;
            }
            Camera_Change(main_view);
        }
        else
        {
            if (!first)
            {
                main_view = true;
                first = true;
            }

            Camera_Change(main_view);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            if (main_view == true)
            {
                main_view = false;
            }
            else
            {
                main_view = true;
            }
            Camera_Change(main_view);
            audio.PlayOneShot(audio.clip);
        }
    }






    /// <summary>
    /// true turns off the second camera and both extra lights and turns on the main light; false
    /// does the reverse. The light array must hold at least two entries.
    /// </summary>
    public void Camera_Change(bool which)
    {
        if (which == true)
        {
            Second_Camera.SetActive(false);

            MainLight.SetActive(true);
            light[0].enabled = false;
            light[1].enabled = false;
        }
        else
        {
            Second_Camera.SetActive(true);

            MainLight.SetActive(false);
            light[0].enabled = false;
            light[1].enabled = false;

            light[0].enabled = true;
            light[1].enabled = true;
        }
    }
}
