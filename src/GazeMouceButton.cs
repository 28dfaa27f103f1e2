/*
 * Shows Exe_Awake.Gaze_flag on this button's Image, opaque when on and at 0.4 alpha when off, and
 * Push flips the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class GazeMouceButton : MonoBehaviour
{
    /// <summary>
    /// Last value shown; because it starts true, a flag that is false dims the image on the first
    /// frame.
    /// </summary>
    bool save=true;

    Image image;
    void Awake()
    {
        image=GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if(save!=Exe_Awake.Gaze_flag)
        {
                  if(Exe_Awake.Gaze_flag)
                {
                    image.color=new Color(1f,1f,1f,1f);
                }else
                {
                    image.color=new Color(1f,1f,1f,0.4f);
                }
                save=Exe_Awake.Gaze_flag;
        }
    }

    public void Push()
    {
        if(save==false)
        {
            Exe_Awake.Gaze_flag=true;
        }else
        {
            Exe_Awake.Gaze_flag=false;
        }
    }
}
