/*
 * Controls the settings panel for the gaze display. On Start it reads the stored on/off state and
 * icon number, then sets the slider, label and background to match. It also wires the icon buttons
 * and the slider to Gaze_Display. Moving the slider calls ChangeEnable, which switches
 * Gaze_Display and the label together; clicking an icon changes the sprite through
 * Gaze_Display.Set_Icon and highlights only that button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class GazeViewPropaty : MonoBehaviour
{
    [SerializeField]
    public Slider Enable_Swich;
    [SerializeField]
    private TextMeshProUGUI enable_Text;
    [SerializeField]
    private Image backGround;
    [SerializeField]
    private Button[] IconButton=new Button[2];
    private Gaze_Display gaze_Display;

    void Start()
    {
        gaze_Display=FindObjectOfType<Gaze_Display>();

        bool gazeview=Convert.ToBoolean(SettingRepository.Load(SettingRepository.GeneralSetting.GazeView));
        Enable_Swich.value=gazeview?1:0;
        if(gazeview==true)
        {
            backGround.color=Color.green;
            enable_Text.text="ON";
        }else
        {
            backGround.color=Color.red;
            enable_Text.text="OFF";
        }

        // The stored number picks which icon button is drawn at full brightness; the others are
        // dimmed to 0.3.
        int num=int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeViewImageNumber));
        for(int i=0;i<IconButton.Length;i++)
        {
            Color _color;
            if(i==num)
            {
                _color=new Color(1,1,1,1);
            }else
            {
                _color=new Color(0.3f,0.3f,0.3f,1);
            }
            IconButton[i].GetComponent<Image>().color=_color;
        }


        for(var i=0;i<IconButton.Length;i++)
        {
            // Copied on each pass so that each click handler keeps its own button index rather
            // than the loop's final value.
            var index=i;
            IconButton[i].onClick.AddListener(()=>
            {
                gaze_Display.Set_Icon(index);

                for(int j=0;j<IconButton.Length;j++)
                {
                    Color _color;
                    if(index==j)
                    {
                        _color=new Color(1,1,1,1);
                    }else
                    {
                        _color=new Color(0.3f,0.3f,0.3f,1);
                    }
                    IconButton[j].GetComponent<Image>().color=_color;
                }
            });     
        }


        Enable_Swich.onValueChanged.AddListener(delegate{
            ChangeEnable((int)Enable_Swich.value);
        });

    }

    /// <summary>
    /// Any value other than 1 counts as off; the Is_Enable setter already saves, so the state is
    /// written twice.
    /// </summary>
    public void ChangeEnable(int num)
    {
        if(num==1)
        {
            gaze_Display.Is_Enable=true;
            backGround.color=Color.green;
            enable_Text.text="ON";
        }else
        {
            gaze_Display.Is_Enable=false;
            backGround.color=Color.red;
            enable_Text.text="OFF";
        }
        SettingRepository.Save(SettingRepository.GeneralSetting.GazeView,gaze_Display.Is_Enable.ToString());

    }


}
