using UnityEngine;
using UnityEngine.UI;

public class BallColor : MonoBehaviour
{
    public Image image;
    public int mynum;
    int save;
    // Start is called before the first frame update
    void Start()
    {
        save = Option.Ball_Color;
        if (mynum == Option.Ball_Color)
        {
            image.enabled = true;
        }
        else
        {
            image.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(save!= Option.Ball_Color)
        {
            Start();
        }
    }
}
