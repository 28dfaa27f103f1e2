/*
 * Loads this game's localized strings from a CSV file in StreamingAssets into static lists. It
 * then applies the saved language to the title and settings texts and builds the language
 * dropdown. Parsing keeps only the page whose header is "#3DG01,"; inside it, each "##" line moves
 * to the next list, and every other line becomes one row split on commas, with one column per
 * language. Changing the dropdown saves the language, reapplies the texts and has Option reset its
 * dropdowns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

using System.IO;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class Load_LangageFile : MonoBehaviour
{
    /// <summary>
    /// Row i fills Texts_TitleScene[i], and column (int)Langage picks the language.
    /// </summary>
    public static List<string[]> list_TitleScene = new List<string[]>();
    public static List<string[]> list_Setting = new List<string[]>();
    public static List<string[]> list_BlockBreak=new List<string[]>();
    public static List<string[]> list_BlockType=new List<string[]>();
    public static List<string[]> list_BallColor=new List<string[]>();
    public static List<string[]> list_BackgroundColor=new List<string[]>();
    public static List<string[]> list_GazeTraceColor=new List<string[]>();
    public static List<string[]> list_EndScene=new List<string[]>();

    public static List<string[]> list_HeatMap=new List<string[]>();

    private string Path_LangageFile;
    private const string Game_Name="3DG01";

    [SerializeField]
    private TMP_FontAsset Japanese_Font;

    [SerializeField]
    private TextMeshProUGUI[] Texts_TitleScene;
    [SerializeField]
    private TextMeshProUGUI[] Texts_Setting;
    [SerializeField]
    private TMP_Dropdown dropdown_BlockBreak;
    [SerializeField]
    private TMP_Dropdown dropdown_BlockType;
    [SerializeField]
    private TMP_Dropdown dropdown_BallColor;
    [SerializeField]
    private TMP_Dropdown dropdown_backgroundColor;
    [SerializeField]
    private TMP_Dropdown dropdown_GazeTraceColor;
    [SerializeField]
    private TMP_Dropdown langage_Dropdown;

    private Option option;

    /// <summary>
    /// Setting this also saves the value under the "Langage" key, so the choice persists between
    /// runs.
    /// </summary>
    public static Langage Langage {
        get { return Localize.langage; }
        set { 
            Localize.langage=value;
            BayatGames.SaveGameFree.SaveGame.Save<Langage>("Langage",Localize.langage);
        }
    }

    private static string mode_Text;

    public static string Mode_Text {
        get { return mode_Text; }
        set { mode_Text=value; }
    }

    // Start is called before the first frame update
    void Start()
    {
        
        Path_LangageFile=Application.dataPath+"/StreamingAssets/Langage_FIle.csv";
        // Falls back to English when nothing has been saved.
        Langage=BayatGames.SaveGameFree.SaveGame.Load<Langage>("Langage",Langage.English);
        // The order here must match the order of the "##" sections in the file, since each marker
        // moves to the next slot.
        List<string[]>[] _list_text={list_TitleScene, list_Setting, list_BlockBreak
                          ,list_BlockType, list_BallColor, list_BackgroundColor
                          , list_GazeTraceColor,list_EndScene,list_HeatMap};

        using (StreamReader streamReader = new StreamReader(Path_LangageFile))
        {
            bool correct_page=false;
            int list_num=-1;
            while (streamReader.EndOfStream == false)
            {
                var readLine = streamReader.ReadLine();
                // A single '#' starts a page header; a "##" line is a section marker and is
                // handled below.
                if(readLine.StartsWith("#")&&!readLine.StartsWith("##"))
                {
                    if(readLine=="#"+Game_Name+",")
                    {
                        correct_page=true;
                        // The line after the matching header is read here and handled in place of
                        // the header, so it can itself be a "##" marker.
                        readLine=streamReader.ReadLine();
                    } else
                    {
                        correct_page=false;
                    }
                }
                if(correct_page==true)
                {
                    if(readLine.StartsWith("##"))
                    {
                       // list_num starts at -1, so a page must open a section with "##" before any
                       // data row.
                       list_num++;
                    }else
                    {
                        // No quote handling is done, so a comma inside a cell starts a new column.
                        string[] split=readLine.Split(',');
                        _list_text[list_num].Add(split);
                    }
                }
            }
        }
        Set_Langage(Langage,Texts_TitleScene,list_TitleScene);
        Set_Langage(Langage,Texts_Setting,list_Setting);

        option=FindObjectOfType<Option>();

        // The entry order must match the Langage enum values, because the dropdown index and
        // (int)Langage are used interchangeably.
        string[] langage_List=new string[]{
            "English",
            "日本語"
        };
        langage_Dropdown.ClearOptions();
        List<TMP_Dropdown.OptionData> optionDataList = new List<TMP_Dropdown.OptionData>();
        for(int i=0;i<langage_List.Length;i++)
        {
            optionDataList.Add(new TMP_Dropdown.OptionData(langage_List[i]));
        }
        langage_Dropdown.AddOptions(optionDataList);

        langage_Dropdown.value=(int)Langage;

        langage_Dropdown.onValueChanged.AddListener(delegate{
            Swith_Langage();
        });

    }
    /// <summary>
    /// Logs the first column of each title row, one row per frame.
    /// </summary>
    IEnumerator test()
    {
        for(int i=0; i<list_TitleScene.Count ;i++ )
        {
            Debug.Log(list_TitleScene[i][0]);
            yield return null;
        }

    }

    // Update is called once per frame
    void Update()
    {
        
        
    }

    public void Swith_Langage()
    {

        Langage=(Langage)langage_Dropdown.value;
        Set_Langage(Langage,Texts_TitleScene,list_TitleScene);
        Set_Langage(Langage,Texts_Setting,list_Setting);
        // Asks Option to reset its block, ball, background and gaze-trace-color dropdowns after
        // the switch.
        option.BlockSomething_Reset();
        option.BallSomething_Reset();
        option.BackGroundSomething_Reset();
        option.GazeTraceColor_LangageChange();
    }

    /// <summary>
    /// Assigns Japanese_Font to every text whatever the language, and gives text i the column for
    /// lang from row i; the list needs at least as many rows as there are texts.
    /// </summary>
    private void Set_Langage(Langage lang,TextMeshProUGUI[] array_text,List<string[]> list_langageString)
    {
        for(int i=0;i<array_text.Length;i++)
        {
            array_text[i].font=Japanese_Font;
            array_text[i].text=list_langageString[i][((int)lang)];
        }
    }




}
