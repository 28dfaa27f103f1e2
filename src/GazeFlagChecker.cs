/*
 * Each frame, copies Exe_Awake.Gaze_flag into this object's Button interactable state, changing
 * the button only when the flag differs from the last value seen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GazeFlagChecker : MonoBehaviour
{
    bool gaze_flag;
    void Start()
    {

    }

    void Update()
    {
        if (gaze_flag != Exe_Awake.Gaze_flag)
        {
            if (Exe_Awake.Gaze_flag)
            {
                GetComponent<Button>().interactable = true;
            }
            else
            {
                GetComponent<Button>().interactable = false;
            }
            gaze_flag = Exe_Awake.Gaze_flag;
        }
    }
}
