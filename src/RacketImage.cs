/*
 * Swaps the image's sprite to match Option.OneSwich_flag. It only does this when the flag differs
 * from the value last applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class RacketImage : MonoBehaviour
{
    public Image image;

    public Sprite[] RacketControl;


    /// <summary>
    /// Starts at a value that no case uses, so the first Update always runs the switch.
    /// </summary>
    int imagenum = 5;


    void Awake()
    {
        
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (imagenum != Option.OneSwich_flag)
        {
            // A flag outside 0–2 leaves the sprite unchanged but is still recorded as applied.
            switch (Option.OneSwich_flag)
            {
                case 0:
                    image.sprite = RacketControl[0];
                    break;
                case 1:
                    image.sprite = RacketControl[1];
                    break;
                case 2:
                    image.sprite = RacketControl[2];
                    break;
            }
            imagenum = Option.OneSwich_flag;
        }
    }
}
