/*
 * Drives an on/off slider with a text label and stores its value, which is 0 or 1. Slider_Init
 * must be called first to set the key and load the stored value; Slider_ValueChange then saves
 * each change. A nonzero value_GeneralSetting sends storage through SettingRepository as a string;
 * otherwise it goes through SaveGame under the given key.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class EnableSlider_Management : MonoBehaviour
{
    [SerializeField] SettingRepository.GeneralSetting value_GeneralSetting;

    public int value { get; private set; }
    [SerializeField] private Slider enable_Slider;
    [SerializeField] TextMeshProUGUI enable_Txt;
    string key="";

    void Start()
    {
        enable_Slider.minValue = 0; enable_Slider.maxValue = 1; enable_Slider.wholeNumbers = true;
    }

    public void Slider_Init(string key)
    {
        this.key = key;

        if (value_GeneralSetting != 0)
        {
            // int.Parse throws if the stored setting is not an integer string.
            value = int.Parse(SettingRepository.Load(value_GeneralSetting));
        }
        else
        {
            value = SaveGame.Load<int>(key, 0);
        }

        enable_Slider.value = value;
        if (value == 1)
        {
            enable_Txt.text = "On";
        }
        else
        {
            enable_Txt.text = "Off";
        }
    }

    public void Slider_ValueChange()
    {
        if (enable_Slider.value == 1)
        {
            enable_Txt.text = "On";
        }
        else
        {
            enable_Txt.text = "Off";
        }

        value = (int)enable_Slider.value;

        if (value_GeneralSetting != 0)
        {
            SettingRepository.Save(value_GeneralSetting, value.ToString());
        }
        else
        {
            SaveGame.Save<int>(key, value);
        }
    }

}
