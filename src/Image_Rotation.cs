/*
 * Drives a loading spinner from static state. While START_ROTATION_FLAG is true, each fixed step
 * shows this object's Image and turns it by 0.05 more about z. When the flag is false, the Image
 * is hidden. Because the fields are static, only the transform captured by the most recent Start
 * is driven.
 */
using UnityEngine;
using UnityEngine.UI;

public class Image_Rotation : MonoBehaviour
{
    private static RectTransform image_rt;
    private static float rotate;
    public static bool START_ROTATION_FLAG;//trueなら回転/falseなら回転終了
    // Start is called before the first frame update
    void Start()
    {
        START_ROTATION_FLAG = false;
        image_rt = GetComponent<RectTransform>();
        rotate = image_rt.localRotation.z; 
    }

    private static void Rotation_image(float rad)//0.05
    {   
        if(!image_rt.GetComponent<Image>().enabled)
        {
            image_rt.GetComponent<Image>().enabled = true;
        }
        // rotate accumulates across frames, so the angle keeps growing more negative for as long
        // as the flag stays set.
        rotate = rotate - rad;//何度回転させるか（1Frame回転させるのは0.05ぐらいが適切）
        // Quaternion.EulerAngles takes radians, so 0.05 per fixed step is about 2.9 degrees.
        image_rt.localRotation = Quaternion.EulerAngles(image_rt.localRotation.x,image_rt.localRotation.y,rotate);

    }

    void FixedUpdate()
    {
        if(START_ROTATION_FLAG)
        {
            Rotation_image(0.05f);
        }
        else
        {
            if(image_rt.GetComponent<Image>().enabled)
            {
                image_rt.GetComponent<Image>().enabled = false;
            }
        }
    }
}
