using UnityEngine;
using UnityEngine.SceneManagement;

public class Camera_Select : MonoBehaviour
{
    public static bool first = true;
    static bool D = true;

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
                D = false;
                first = true;
            }
            Camera_Change(D);
        }
        else
        {
            if (!first)
            {
                D = true;
                first = true;
            }

            Camera_Change(D);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            if (D == true)
            {
                D = false;
            }
            else
            {
                D = true;
            }
            Camera_Change(D);
            audio.PlayOneShot(audio.clip);
        }
    }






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
