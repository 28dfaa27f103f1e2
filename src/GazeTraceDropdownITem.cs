/*
 * Colors the last Image among this dropdown item's children with one of eight fixed colors, chosen
 * by a digit read from the object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using NAudio.Wave;
using DG.Tweening;
using DG.Tweening.Core;
using NAudio.CoreAudioApi;

public class GazeTraceDropdownITem : MonoBehaviour
{

    static Color[] eight_colors = 
    {
        
        new Color(0.0f, 0.0f, 0.0f),
        new Color(1.0f, 0.0f, 0.0f),
        new Color(1.0f, 1.0f, 0.0f),
        new Color(1.0f, 0.0f, 1.0f),
        new Color(0.0f, 1.0f, 0.0f),
        new Color(0.0f, 1.0f, 1.0f),
        new Color(0.0f, 0.0f, 1.0f),
        new Color(1.0f, 1.0f, 1.0f)
    };

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("item name:" + this.gameObject.name.Split('m')[1].Substring(1,1));
        // Takes the text after the first 'm' and uses its second character. A name such as "Item
        // 3: ..." splits into "Ite" and " 3: ...", which gives 3; the digit must be 0 to 7.
        int color_num = System.Int32.Parse(this.gameObject.name.Split('m')[1].Substring(1,1));
        Image[] item_images = this.GetComponentsInChildren<Image>();
        Debug.Log("item image length: " + item_images.Length);
        item_images[item_images.Length-1].color = eight_colors[color_num];
    }
}
