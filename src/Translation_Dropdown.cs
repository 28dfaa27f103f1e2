/*
 * Rebuilds a TMP dropdown's options in the chosen language from Localize's table, one option per
 * serialized key. It also sets the caption and item fonts.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Translation_Dropdown : MonoBehaviour
{
    TMP_Dropdown dropdown;

    [SerializeField]
    string[] Keys;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Set_Font(TMP_FontAsset fontAsset)
    {
        dropdown = GetComponent<TMP_Dropdown>();

        dropdown.captionText.font = fontAsset;
        dropdown.itemText.font = fontAsset;
    }

    public void Set_Dropdown(Langage langage)
    {
        dropdown = GetComponent<TMP_Dropdown>();

        string[] texts = new string[Keys.Length];

        string langage_Key = "";
        if (langage == Langage.English)
        {
            langage_Key = Localize.Key_English;
        }
        else
        {
            langage_Key = Localize.Key_Japanese;
        }

        for (int i = 0; i < texts.Length; i++)
        {
            // Unlike Translation, a missing key or language column throws KeyNotFoundException
            // here instead of being logged.
            texts[i] = Localize._localizeData[Keys[i]][langage_Key];
        }

        // The selected index is saved before ClearOptions and restored after it, so a language
        // switch keeps the same choice. Keys must therefore stay in option order.
        int beforeValue = dropdown.value;

        dropdown.ClearOptions();

        List<TMP_Dropdown.OptionData> list_option = new List<TMP_Dropdown.OptionData>();

        for (int i = 0; i < texts.Length; i++)
        {
            list_option.Add(new TMP_Dropdown.OptionData(texts[i]));
        }

        dropdown.AddOptions(list_option);
        dropdown.value = beforeValue;
    }
}
