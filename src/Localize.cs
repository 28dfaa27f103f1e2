/*
 * Loads a CSV of UI strings into a static table and reads the saved language. It then pushes the
 * font and text to every Translation component. It also fills a language dropdown; a change there
 * saves the language, translates every Translation again and resets the Option dropdowns. Option's
 * init methods run at the end of Start. Translation and Translation_Dropdown read the static table
 * and key fields directly, so their lookups only work after this Start has filled them.
 */
using BayatGames.SaveGameFree;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

public class Localize : MonoBehaviour
{
    /// <summary>
    /// This is appended to Application.dataPath, so the CSV comes from a StreamingAssets folder
    /// under the data folder.
    /// </summary>
    const string _localizeCSVPath = "/StreamingAssets/Localize_TextFile.csv";

    Translation[] array_Translation;
    /// <summary>
    /// The outer key is a row's column-0 id; the inner key is a language name taken from the header
    /// row.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> _localizeData = new Dictionary<string, Dictionary<string, string>>();

    public static Langage langage = Langage.English;
    public static string Key_English;
    public static string Key_Japanese;

    const string GAME_NAME = "3DG01";

    [SerializeField]
    TMP_FontAsset font_Asset;
    public static TMP_FontAsset FontAsset;

    [SerializeField]
    TMP_Dropdown dropdown;

    Option option;

    /// <summary>
    /// The setter saves to SaveGame under "Langage". Writing the static field directly, as Start
    /// does, saves nothing.
    /// </summary>
    Langage Langage
    {
        get { return langage; }
        set
        {
            langage = value;
            SaveGame.Save("Langage", langage);
        }
    }

    public static string Mode_Text { get; set; }

    private void Start()
    {
        option = FindObjectOfType<Option>();

        FontAsset = font_Asset;

        // FindObjectsOfTypeAll also returns inactive objects, so hidden panels get their text too.
        array_Translation = Resources.FindObjectsOfTypeAll<Translation>();

        // Clearing makes each Start rebuild the table from the file instead of keeping rows from
        // an earlier scene.
        if (_localizeData.Count != 0)
        {
            _localizeData.Clear();
        }

        string[] file_content = Load_File_GetLine(Application.dataPath + _localizeCSVPath);

        // Column 0 of the header is the id column; columns 1 and 2 name the English and Japanese
        // columns. For a header "id,en,ja", Key_English becomes "en".
        string[] key = file_content[0].Split(',');
        Key_English = key[1];
        Key_Japanese = key[2];

        for (int i = 1; i < file_content.Length; i++)
        {
            // "##" lines pass through the file filter but are skipped here, so they act as
            // comments.
            if (!file_content[i].StartsWith("#"))
            {
                string[] row = file_content[i].Split(',');

                Dictionary<string, string> localizeDic = new Dictionary<string, string>();

                // Cell j is stored under header name j, so a row needs no more columns than the
                // header.
                for (int j = 1; j < row.Length; j++)
                {
                    localizeDic.Add(key[j], row[j]);
                }

                // When an id appears twice, the first row is kept.
                if (!_localizeData.ContainsKey(row[0]))
                {
                    _localizeData.Add(row[0], localizeDic);
                }
            }
        }

        langage = SaveGame.Load("Langage", Langage.English);

        for (int i = 0; i < array_Translation.Length; i++)
        {
            array_Translation[i].Set_Font(FontAsset);
            array_Translation[i].Set_Text(langage);
        }

        if (dropdown != null)
        {
            dropdown.ClearOptions();

            string[] keys_drop = new[]
            {
                "English",
                "日本語",
            };

            List<TMP_Dropdown.OptionData> list_option = new List<TMP_Dropdown.OptionData>();
            for (int i = 0; i < keys_drop.Length; i++)
            {
                list_option.Add(new TMP_Dropdown.OptionData(keys_drop[i]));
            }

            dropdown.AddOptions(list_option);
            // The enum value is used as the option index, so the option order must match the enum
            // order.
            dropdown.value = (int)langage;

            dropdown.onValueChanged.AddListener((int num) =>
            {
                // Setting through the property, not the field, makes the new choice persist.
                Langage = (Langage)dropdown.value;

                for (int i = 0; i < array_Translation.Length; i++)
                {
                    array_Translation[i].Set_Text(Langage);
                }


                //Optionプレハブのドロップダウン、テキストを言語に対応
                option.BlockSomething_Reset();
                option.BallSomething_Reset();
                option.BackGroundSomething_Reset();
                option.GazeTraceColor_LangageChange();


            });
        }

        option.BlockSomething_Init();
        option.BallSomething_Init();
        option.BackGroundSomething_Init();
        option.GazeTrace_Init();
    }

    void Update()
    {

    }

    public static string Get_LangageKey(Langage langage)
    {
        string key = "";

        if (langage == Langage.English)
        {
            key = Key_English;
        }
        else
        {
            key = Key_Japanese;
        }

        return key;
    }

    /// <summary>
    /// Keeps the header line, then only the lines inside the section whose marker is exactly
    /// "#3DG01,,". For example, after "#3DG01,," lines are kept until a line like "#Other,," turns
    /// copying off.
    /// </summary>
    string[] Load_File_GetLine(string file_path)
    {
        List<string> list = new List<string>();

        bool canIWrite = false;

        using (StreamReader streamReader = new StreamReader(file_path))
        {
            list.Add(streamReader.ReadLine());

            while (!streamReader.EndOfStream)
            {
                string line = streamReader.ReadLine();

                // A single "#" opens or closes a section; "##" does neither and is copied as
                // content.
                if (line.StartsWith("#") && !line.StartsWith("##"))
                {
                    if (line == "#" + GAME_NAME + ",,")
                    {
                        canIWrite = true;
                        // Reading on here means the marker line itself is never added to the list.
                        line = streamReader.ReadLine();
                    }
                    else
                    {
                        canIWrite = false;
                    }
                }

                if (canIWrite == true)
                {
                    list.Add(line);
                }
            }
        }

        return list.ToArray();
    }
}
