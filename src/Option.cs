/*
 * Drives the title and options screen. On Awake it reads saved settings through SaveGame and
 * SettingRepository, pushes them into the UI controls, and registers listeners so that later
 * changes update both the save data and a set of public static fields. Those statics (grid size,
 * block type, ball, gaze trace, starting stage) are how other scenes read the chosen settings, and
 * they keep their values after SceneManager.LoadScene. The setup order matters: the stage
 * dropdowns must be built before StageDrop reads their index maps. Several *_Init methods are
 * public and are not called from Awake or Start. Their *_Reset and LangageChange counterparts
 * rebuild dropdown text for the current language without adding listeners again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using BayatGames.SaveGameFree;

/// <summary>
/// Each setting follows the same pattern. A control is given its saved value, a listener mirrors
/// later changes into a static field and usually into the save data, and the "-" and "+" buttons
/// nudge the control so that the listener does the actual work.
/// </summary>
public class Option : MonoBehaviour
{
    /// <summary>
    /// Cached target block count; it is only written by getshare0, as line times column.
    /// </summary>
    public static int share0;
    /// <summary>
    /// Effective grid width. It is set from the width slider through Width_Value, and doubled when
    /// BlockType is 2.
    /// </summary>
    public static int line;
    /// <summary>
    /// Grid height, set directly from the height slider.
    /// </summary>
    public static int column;
    public AudioSource ButtumClick;
    public AudioSource SliderValueChange;

    /// <summary>
    /// Selected control view (0, 1 or 2), matching the index of the highlighted eyeOrOneSwitch_Btn.
    /// </summary>
    public static int OneSwich_flag;
    /// <summary>
    /// Odd width before any doubling for BlockType 2. This is the value saved under "line".
    /// </summary>
    int save_line;
    int save_colum;

    /// <summary>
    /// True means the title music is stopped; see BGM_Push.
    /// </summary>
    public static bool BGM_Swich = false;
    public AudioSource titleBGM;
    public Image[] BGM_image;
    public Text BGM_text;

    [SerializeField]
    private Button[] OptionTab_Button;
    [SerializeField]
    private GameObject[] OptionTab_Panel;
    
    [SerializeField]
    private Button defalt_Button;
    [SerializeField]
    private GameObject defalt_dialog_Panel;

    [SerializeField]
    private Slider Width_slider;
    [SerializeField]
    private TextMeshProUGUI widthNum_Text;
    [SerializeField]
    private Button[] widthSlider_Btn;
    [SerializeField]
    private Slider Height_slider;
    [SerializeField]
    private TextMeshProUGUI heightNum_Text;
    [SerializeField]
    private Button[] heightSlider_Btn;
    [SerializeField]
    private Button[] eyeOrOneSwitch_Btn;
    [SerializeField]
    private Slider powermodeEnable_Slider;
    /// <summary>
    /// Power mode state, taken as the integer value of powermodeEnable_Slider.
    /// </summary>
    public static int Rapid;

     [SerializeField]
     private TMPro.TMP_Dropdown blockType_Dropdown;
     [SerializeField]
     private Sprite[] blockType_Sprite;
     [SerializeField]
     private TMPro.TMP_Dropdown blockBreak_Dropdown;
     [SerializeField]
     private Sprite[] blockBreak_Sprite;
     /// <summary>
     /// Selected block type; the dropdown index is saved under "BlockType".
     /// </summary>
     public static int BlockType;
     public static int break_type;

     [SerializeField]
     private Slider ballSize_Slider;
     [SerializeField]
     private Button[] ballSize_Btn;
     [SerializeField]
     private TextMeshProUGUI ballSize_Text;
     [SerializeField]
     private TMPro.TMP_Dropdown ballColor_Dropdown;
     [SerializeField]
     private Sprite ballColor_Sprite;
     [SerializeField]
     private Slider ballTrailEnable_Slider;
     public static float Ball_Size;
     public static int Ball_Color;
     public Material Ball_Material;
     public static int Trail_Color;

     [SerializeField]
     private Slider racketGuideEnable_Slider;
     public static int Guide;

     [SerializeField]
     private TMPro.TMP_Dropdown backgroundColor_Dropdown;
     [SerializeField]
     private Slider backgroundTextEnable_Slider;

    [SerializeField]
    private TMPro.TMP_Dropdown gazeTraceColor_Dropdown;
    [SerializeField]
    private Slider gazeTraceTime_Slider;
    [SerializeField]
    private Button[] gazeTraceTime_Btn;
    [SerializeField]
    private TextMeshProUGUI gazeTraceTime_Text;
    [SerializeField]
    private Slider gazeTraceWidth_Slider;
    [SerializeField]
    private Button[] gazeTraceWidth_Btn;
    [SerializeField]
    private TextMeshProUGUI gazeTraceWidth_Text;
    [SerializeField]
    private Slider gazeTraceEnable_Slider;
    [SerializeField]
    private Sprite spriteImage;

    /// <summary>
    /// Gaze trace statics are filled from the gaze trace controls in GazeTrace_Init and in its
    /// listeners.
    /// </summary>
    public static float GazeTrace_Time;
    public static bool  GazeTrace_Flag;
    public static Color GazeTrace_Color;
    public static float GazeTrace_Width;

    [SerializeField]
    Dropdown dropdown;
    /// <summary>
    /// Zero-based stage taken from data_num, so the entry "Stage 3" yields 2.
    /// </summary>
    public static int Start_Stage;
    [SerializeField]
    Text stage_text;
    /// <summary>
    /// Maps a condition-dropdown index to a zero-based stage; it is built by DropDownSetting.
    /// </summary>
    int[] data_num;
    /// <summary>
    /// Starts at 1 and is raised to the saved "max_stage" in Awake.
    /// </summary>
    int stage_num = 1;

    [SerializeField]
    Dropdown dropdown_A;
    /// <summary>
    /// Stage names for the second stage list, indexed from 0 up to the saved "max_stage_a". Entries
    /// exist for indices 0–4 only.
    /// </summary>
    string[] adv_name = new string[]{
    "Chair",
    "Wood",
    "Chair & Wood",
    "Pond",
    "SandCastle",
  };

  int[] advent_num = new int[]{
    15,0,
    23,0,
    38,0,
    65,0,
    306,1,
  };
    int stage_num_A;
    /// <summary>
    /// Index into adv_name for the second stage list, set by StageDrop(true) and save_stage.
    /// </summary>
    public static int Start_Stage_A;
    [SerializeField]
    Text stage_text_A;
    /// <summary>
    /// Maps a dropdown_A index to an adv_name index; it is built by DropDownSetting_A.
    /// </summary>
    int[] data_num_A;

    [SerializeField]
    GameObject TitleButton;
    [SerializeField]
    GameObject[] SetFalse_Object;
    [SerializeField]
    GameObject[] SelectModeButton;
    /// <summary>
    /// Which stage list was chosen on the mode buttons. Being static, it is still readable after
    /// the "block" scene loads.
    /// </summary>
    public static bool select_stage;

    [SerializeField]
    string[] Keys_BlockType;
    [SerializeField]
    string[] Keys_BlockBreak;
    [SerializeField]
    string[] Keys_BallColor;
    [SerializeField]
    string[] Keys_Background_Color;
    [SerializeField]
    string[] Keys_Gazetrace;

    [SerializeField]
    TextMeshProUGUI[] Text_num;

    /// <summary>
    /// Static, so it keeps its value across scene loads; Awake resets it to -1 each time this
    /// screen starts.
    /// </summary>
    public static int z = -1;

    [SerializeField]
    private GameObject[] Group;
    [SerializeField]
    private GameObject[] Tab_button;

    // タイトルメニューのボタンが押された時の処理
    public void Push_TitleButton()
    {
        // Hides the title button and the listed objects, then reveals the mode selection buttons
        // in their place.
        TitleButton.SetActive(false);
        for (int i = 0; i < SetFalse_Object.Length; i++)
        {
            SetFalse_Object[i].SetActive(false);
        }
        for (int i = 0; i < SelectModeButton.Length; i++)
        {
            SelectModeButton[i].SetActive(true);
        }
    }

    public void Push_SelectModeButton(bool which)
    {
        // Stores the choice before the scene switch; static fields survive LoadScene, while this
        // component does not.
        select_stage = which;
        Camera_Select.first = false;
        SceneManager.LoadScene("block");
    }

    // 各ステージの目標ブロック数の計算
    void BlockSUM()
    {
        // The count goes into one of two text slots depending on block type. For a 3 by 3 grid
        // with BlockType 0, Text_num[0] shows 9 and Text_num[1] shows 0. Any other type, including
        // 1, leaves both texts unchanged.
        if (BlockType == 0)
        {
            Text_num[0].text = (line * column).ToString();
            Text_num[1].text = 0.ToString();
            Debug.Log("0");
        }
        else if (BlockType == 2)
        {
            Text_num[1].text = (line * column).ToString();
            Text_num[0].text = 0.ToString();
            Debug.Log("1");
        }
    }

    void Awake()
    {
        // Static, so it must be reset explicitly; a value from a previous visit to this scene
        // would otherwise remain.
        z = -1;
        TabButton_Init();
        DefaltButton_Init();
        Block_NumOfTarget_Init();
        EyeOrOneSwitch_Init();
        PowerMode_Init();
        RacketSomething_Init();


        // The in-memory counter only ever rises to the saved maximum here; it is never lowered.
        if (stage_num < SaveGame.Load<int>("max_stage"))
        {
            stage_num = SaveGame.Load<int>("max_stage");
        }
        
        // Must run before DropDownSetting_A. That method calls StageDrop(false), which reads the
        // data_num array built here.
        DropDownSetting(stage_num);

        if (stage_num_A < SaveGame.Load<int>("max_stage_a"))
        {
            stage_num_A = SaveGame.Load<int>("max_stage_a");
        }
        
        DropDownSetting_A(stage_num_A);
        
    }

    void Start()
    {
        Exe_Awake.Cursor_flag = true;
        Option_Tab(0);
        // A missing "bgmswich" key loads as false, which maps to 0 and makes BGM_Push start the
        // music.
        BGM_Push(SaveGame.Load<bool>("bgmswich", false) ? 1 : 0);
    }

    // Tabメニューの初期化
    private void TabButton_Init()
    {
        Color on_color = new Color(0.0f, 0.0f, 0.0f);
        Color off_color = new Color(0.75f, 0.75f, 0.75f);

        // Tabメニューのボタンがクリックされた時の処理
        for (int i = 0; i < OptionTab_Button.Length; i++)
        {
            // Each lambda needs its own copy of the index. The for-loop variable i is shared by
            // all the closures, so every listener would otherwise see its final value.
            int k = i;
			OptionTab_Button[i].onClick.AddListener(() =>
			{

                // The loop runs over the panels but also indexes OptionTab_Button, so both arrays
                // must be parallel and at least as long as each other in that direction.
                for (int j = 0; j < OptionTab_Panel.Length; j++)
                {
                    if (j == k)
                    {
                        OptionTab_Button[j].GetComponent<Image>().color = on_color;
                        OptionTab_Panel[j].SetActive(true);
                    }
                    else
                    {
                        OptionTab_Button[j].GetComponent<Image>().color = off_color;
                        OptionTab_Panel[j].SetActive(false);
                    }
                }

                Debug.Log("_k:" + k.ToString());
                ButtumClick.Play();
			});
        }

        // 一番最初に開かれるTabメニューの色の変更と表示
        int on_flag = 0;

        // Without this pass, every panel would keep its editor state until the first click; panel
        // 0 is shown at start.
        for (int i = 0; i < OptionTab_Panel.Length; i++)
        {
            if (i == on_flag)
            {
                OptionTab_Button[i].GetComponent<Image>().color = on_color;
                OptionTab_Panel[i].SetActive(true);
            }
            else
            {
                OptionTab_Button[i].GetComponent<Image>().color = off_color;
                OptionTab_Panel[i].SetActive(false);
            }
        }
    }

    // すべてのパラメータをデフォルト値に戻すことを確認する画面の制御
    private void DefaltButton_Init()
    {
        defalt_Button.onClick.AddListener(() =>
		{
            defalt_dialog_Panel.SetActive(true);
            ButtumClick.Play();
        });

        // The buttons are picked by hierarchy order: the first child button is Cancel and the
        // second is Confirm.
        Button[] dialog_Button = defalt_dialog_Panel.GetComponentsInChildren<Button>();

        // "Cancel"が押された時の処理
        dialog_Button[0].onClick.AddListener(() =>
        {
            defalt_dialog_Panel.SetActive(false);
            ButtumClick.Play();
        });

        // "Confirm"が押された時の処理
        dialog_Button[1].onClick.AddListener(() =>
        {
            Reset_of_Number();
            defalt_dialog_Panel.SetActive(false);
            ButtumClick.Play();
        });

    }

    // すべてのパラメータをデフォルト値に戻す
    private void Reset_of_Number()
    {
        
        // Setting slider values fires the width and height listeners, which save them. Width 2
        // gives an odd width of 3 (2*2-1), and height is 3.
        Width_slider.value = 2f;
        Height_slider.value = 3f;
        
        // The view buttons have no value-change listener, so the flag, the highlight and the save
        // must each be set by hand.
        OneSwich_flag = 0;
        EyeOrOneSwitch_ChangeColor(0);
        SaveGame.Save<int>("OneSwich_flag", OneSwich_flag);
        
        // Each enable slider is also told to refresh itself after its value is set. Gaze trace
        // settings are not reset by this method.
        powermodeEnable_Slider.value = 0f;
        powermodeEnable_Slider.GetComponent<EnableSlider_Management>().Slider_ValueChange();

        blockType_Dropdown.value = 0;
        blockBreak_Dropdown.value = 0;

        ballSize_Slider.value = 1f;
        ballColor_Dropdown.value = 0;
        ballTrailEnable_Slider.value = 1f;
        ballTrailEnable_Slider.GetComponent<EnableSlider_Management>().Slider_ValueChange();

        racketGuideEnable_Slider.value = 1f;
        racketGuideEnable_Slider.GetComponent<EnableSlider_Management>().Slider_ValueChange();

        backgroundColor_Dropdown.value = 0;
        backgroundTextEnable_Slider.value = 1f;
        backgroundTextEnable_Slider.GetComponent<EnableSlider_Management>().Slider_ValueChange();
    }

    // 目標ブロック数のコントロールバーの初期化 〜Blocks〜
    private void Block_NumOfTarget_Init()
    {
        // A missing key defaults to 3 for both dimensions. The saved "line" is the odd width,
        // never the doubled one.
        line = SaveGame.Load<int>("line", 3);
        column = SaveGame.Load<int>("column", 3);
        save_line = line;
        save_colum = column;

        // Inverse of Width_Value: a saved line of 3 gives 3/2+1 = 2, and 2*2-1 gives back 3.
        // Values are set before the listeners exist, so nothing is re-saved during init.
        Width_slider.value = (line / 2) + 1;
        Height_slider.value = column;

        Width_slider.onValueChanged.AddListener(
        (float _) =>
        {
            Width_Value();
        }
        );
        widthSlider_Btn[0].onClick.AddListener(() =>
        {
            Width_slider.value += 1f;
            ButtumClick.Play();
        });
        widthSlider_Btn[1].onClick.AddListener(() =>
        {
            Width_slider.value -= 1f;
            ButtumClick.Play();
        });

        
        Height_slider.onValueChanged.AddListener(
        (float _) =>
        {
            Height_Value();
        }
        );
        heightSlider_Btn[0].onClick.AddListener(() =>
        {
            Height_slider.value += 1f;
            ButtumClick.Play();
        });
        heightSlider_Btn[1].onClick.AddListener(() =>
        {
            Height_slider.value -= 1f;
            ButtumClick.Play();
        });


        // The labels are written directly because the slider listeners were not yet registered
        // when the sliders were set above.
        widthNum_Text.text = line.ToString();
        heightNum_Text.text = column.ToString();
    }

    private void Width_Value() {
        // The slider steps odd widths only: slider 1, 2 and 3 give 1, 3 and 5.
        save_line = 2 * (int)Width_slider.value - 1;

        if (BlockType == 2)
        {
            line = save_line * 2;
        }
        else if (BlockType == 0 || BlockType == 1)
        {
            line = save_line;
        }

        // Saves the undoubled width so that Block_NumOfTarget_Init can restore the slider position
        // from it.
        SaveGame.Save<int>("line", save_line);
        widthNum_Text.text = line.ToString();
        // Refreshes the target-count texts so they track the new grid size immediately.
        BlockSUM();
    }

    private void Height_Value() {
        column = (int)Height_slider.value;
        SaveGame.Save<int>("column", column);
        heightNum_Text.text = column.ToString();
        BlockSUM();
    }

    //目視・視野拡大・視線の切り替え 〜Eye / Field of view / Eye tracking~
    private void EyeOrOneSwitch_Init()
    {
        // A missing key gives view 0.
        OneSwich_flag = SaveGame.Load<int>("OneSwich_flag", 0);
        EyeOrOneSwitch_ChangeColor(OneSwich_flag);
        
        eyeOrOneSwitch_Btn[0].onClick.AddListener(() =>
		{
            OneSwich_flag = 0;
            EyeOrOneSwitch_ChangeColor(0);
            ButtumClick.Play();
            SaveGame.Save<int>("OneSwich_flag", OneSwich_flag);
        });

        eyeOrOneSwitch_Btn[1].onClick.AddListener(() =>
		{
            OneSwich_flag = 1;
            EyeOrOneSwitch_ChangeColor(1);
            ButtumClick.Play();
            SaveGame.Save<int>("OneSwich_flag", OneSwich_flag);
        });

        eyeOrOneSwitch_Btn[2].onClick.AddListener(() =>
		{
            OneSwich_flag = 2;
            EyeOrOneSwitch_ChangeColor(2);
            ButtumClick.Play();
            SaveGame.Save<int>("OneSwich_flag", OneSwich_flag);
        });
    }

    // コントロールビューのトスイッチを表示しているボタンのそれぞれの背景色をかえる
    private void EyeOrOneSwitch_ChangeColor(int num)
    {
        // The highlight is a pale yellow and unselected buttons are white. Any num outside the
        // button indices leaves every button white.
        Color onColor = new Color(1.0f, 0.996078431f, 0.360784314f, 1.0f);
        Color offColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        for (int i = 0; i < eyeOrOneSwitch_Btn.Length; i++)
        {
            if (i == num)
            {
                // GetComponentInChildren also checks the button object itself first, so an Image
                // on the button is tinted before any child Image.
                eyeOrOneSwitch_Btn[i].GetComponentInChildren<Image>().color = onColor;
            }
            else
            {
                eyeOrOneSwitch_Btn[i].GetComponentInChildren<Image>().color = offColor;
            }
        }
    }

    //割引モードの有効化スライダーの初期化 〜Power mode~
    private void PowerMode_Init()
    {
        Rapid = SaveGame.Load<int>("Rapid", 0);
        EnableSlider_Management enableSlider = powermodeEnable_Slider.GetComponent<EnableSlider_Management>();

        // Registered before Slider_Init so that any value change made during that call also
        // reaches Rapid.
        powermodeEnable_Slider.onValueChanged.AddListener(
       (float _) =>
       {
           Rapid = (int)powermodeEnable_Slider.value;
       }
       );
        enableSlider.Slider_Init("Rapid");
    }

    // オブジェクトブロックの形状やプレイヤーブロックの装飾の初期化 〜Block Shape / Block Breaking Effects〜
    public void BlockSomething_Init()
    {
        string[] blockType_Text = new string[Keys_BlockType.Length];
        string[] blockBreak_Text = new string[Keys_BlockBreak.Length];
        string localizeKey = "";
        List<TMP_Dropdown.OptionData> dropDown_blockType;

        // Language 0 selects the English column; every other value selects Japanese.
        if ((int)Localize.langage == 0)
        {
            localizeKey = Localize.Key_English;
        }
        else
        {
            localizeKey = Localize.Key_Japanese;
        }

        // Each key must exist in Localize._localizeData and have an entry for the chosen language,
        // or the dictionary lookup throws.
        for (int i = 0; i < blockType_Text.Length; i++)
        {
            blockType_Text[i] = Localize._localizeData[Keys_BlockType[i]][localizeKey];
        }
        for (int i = 0; i < blockBreak_Text.Length; i++)
        {
            blockBreak_Text[i] = Localize._localizeData[Keys_BlockBreak[i]][localizeKey];
        }

        blockType_Dropdown.ClearOptions();
        // Only the first two keys and sprites are used, so the block-type dropdown always has
        // exactly two options (indices 0 and 1).
        dropDown_blockType = new List<TMP_Dropdown.OptionData>
        {
          new TMP_Dropdown.OptionData(blockType_Text[0],blockType_Sprite[0]),
          new TMP_Dropdown.OptionData(blockType_Text[1],blockType_Sprite[1]),
        };
        blockType_Dropdown.AddOptions(dropDown_blockType);

        // The dropdown value is set before its listener is added, so restoring the saved choice
        // does not write it back.
        BlockType = SaveGame.Load<int>("BlockType", 0);
        blockType_Dropdown.value = BlockType;

        blockType_Dropdown.onValueChanged.AddListener(
        (int _) =>
        {
            BlockType = blockType_Dropdown.value;
            SaveGame.Save<int>("BlockType", blockType_Dropdown.value);
        }
        );

        dropDown_blockType = new List<TMP_Dropdown.OptionData>();
        blockBreak_Dropdown.ClearOptions();
        // blockBreak_Sprite is indexed in parallel with Keys_BlockBreak and must have at least as
        // many entries.
        for (int i = 0; i < blockBreak_Text.Length; ++i)
        {
            dropDown_blockType.Add(new TMP_Dropdown.OptionData(blockBreak_Text[i], blockBreak_Sprite[i]));
        }
        blockBreak_Dropdown.AddOptions(dropDown_blockType);

        break_type = SaveGame.Load<int>("breaktype", 0);
        blockBreak_Dropdown.value = break_type;

        blockBreak_Dropdown.onValueChanged.AddListener(
        (int _) =>
        {
            break_type = blockBreak_Dropdown.value;
            SaveGame.Save<int>("breaktype", blockBreak_Dropdown.value);
        }
        );
    }

    /// <summary>
    /// オブジェクトブロックの形状やプレイヤーブロックの装飾制御のキーとなる文章の言語を変更し、適用する 〜Block Shape / Block Breaking Effects〜
    /// </summary>
    public void BlockSomething_Reset()
    {
        // Repeats the option building of BlockSomething_Init without registering listeners. It is
        // meant for a language switch after init, where a second Init would stack duplicate
        // handlers.
        string[] blockType_Text = new string[Keys_BlockType.Length];
        string[] blockBreak_Text = new string[Keys_BlockBreak.Length];
        string localizeKey = "";
        List<TMP_Dropdown.OptionData> dropDown_blockType;

        if ((int)Localize.langage == 0)
        {
            localizeKey = Localize.Key_English;
        }
        else
        {
            localizeKey = Localize.Key_Japanese;
        }

        for (int i = 0; i < blockType_Text.Length; i++)
        {
            blockType_Text[i] = Localize._localizeData[Keys_BlockType[i]][localizeKey];
        }
        for (int i = 0; i < blockBreak_Text.Length; i++)
        {
            blockBreak_Text[i] = Localize._localizeData[Keys_BlockBreak[i]][localizeKey];
        }

        blockType_Dropdown.ClearOptions();
        dropDown_blockType = new List<TMP_Dropdown.OptionData>
        {
          new TMP_Dropdown.OptionData(blockType_Text[0],blockType_Sprite[0]),
          new TMP_Dropdown.OptionData(blockType_Text[1],blockType_Sprite[1]),
        };
        blockType_Dropdown.AddOptions(dropDown_blockType);
        // Re-reads the saved choice because the options were cleared and rebuilt above.
        BlockType = SaveGame.Load<int>("BlockType", 0);
        blockType_Dropdown.value = BlockType;

        dropDown_blockType = new List<TMP_Dropdown.OptionData>();
        blockBreak_Dropdown.ClearOptions();
        for (int i = 0; i < blockBreak_Text.Length; ++i)
        {
            dropDown_blockType.Add(new TMP_Dropdown.OptionData(blockBreak_Text[i], blockBreak_Sprite[i]));
        }
        blockBreak_Dropdown.AddOptions(dropDown_blockType);
        break_type = SaveGame.Load<int>("breaktype", 0);
        blockBreak_Dropdown.value = break_type;
    }

    // オブジェクトボールのサイズ、色、軌跡の色の表示のための初期化 〜Size / Color / Trail Color〜
    public void BallSomething_Init()
    {
        string localizeKey ="";
        if ((int)Localize.langage == 0)
        {
            localizeKey = Localize.Key_English;
        }
        else
        {
            localizeKey = Localize.Key_Japanese;
        }

        string [] ballColor_Text = new string[Keys_BallColor.Length];
        List<TMP_Dropdown.OptionData> dropDown_ballColor;        

        for (int i = 0; i < ballColor_Text.Length; i++)
        {
            ballColor_Text[i] = Localize._localizeData[Keys_BallColor[i]][localizeKey];
        }

        // A missing key gives size 1, shown as "1.00x" because of the two-decimal format.
        Ball_Size = SaveGame.Load<float>("ballsize", 1f);
        ballSize_Slider.value = Ball_Size;
        ballSize_Text.text = Ball_Size.ToString("F2") + "x";

        ballSize_Slider.onValueChanged.AddListener(
        (float _) =>
        {
            Ball_Size = ballSize_Slider.value;
            SaveGame.Save<float>("ballsize", ballSize_Slider.value);
            ballSize_Text.text = Ball_Size.ToString("F2") + "x";
        }
        );
        ballSize_Btn[0].onClick.AddListener(() =>
        {
            // The slider clamps to its own min and max, so repeated presses stop at the range ends
            // and the listener saves the clamped value.
            ballSize_Slider.value += 0.1f;
            ButtumClick.Play();
        });
        ballSize_Btn[1].onClick.AddListener(() =>
        {
            ballSize_Slider.value -= 0.1f;
            ButtumClick.Play();
        });


        // Caption tints in dropdown order: red, white, blue, yellow, green, magenta. The dropdown
        // index must stay below six to index this array.
        Color[] colors = new Color[] { new Color(1f, 0f, 0f, 1f), new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 1f, 1f), new Color(1f, 1f, 0f, 1f), new Color(0f, 1f, 0f, 1f), new Color(1f, 0f, 1f, 1f) };

        ballColor_Dropdown.ClearOptions();
        dropDown_ballColor = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < ballColor_Text.Length; ++i)
        {
            dropDown_ballColor.Add(new TMP_Dropdown.OptionData(ballColor_Text[i], ballColor_Sprite));
        }
        ballColor_Dropdown.AddOptions(dropDown_ballColor);

        Ball_Color = SaveGame.Load<int>("ballcolor", 0);
        ballColor_Dropdown.value = Ball_Color;
        // The caption color is set by hand here because the listener below is not yet registered
        // and would not fire.
        ballColor_Dropdown.captionImage.color = colors[ballColor_Dropdown.value];
        // Applies the saved color to the material at startup, not only when the user changes it.
        Ball_Color_Push(Ball_Color);

        ballColor_Dropdown.onValueChanged.AddListener(
        (int _) =>
        {
            Ball_Color = ballColor_Dropdown.value;
            SaveGame.Save<int>("ballcolor", ballColor_Dropdown.value);
            Ball_Color_Push(ballColor_Dropdown.value);
            ballColor_Dropdown.captionImage.color = colors[ballColor_Dropdown.value];
        }
        );

        // A missing key gives 1, so the trail starts enabled.
        Trail_Color = SaveGame.Load<int>("trail", 1);
        EnableSlider_Management enableSlider = ballTrailEnable_Slider.GetComponent<EnableSlider_Management>();
        ballTrailEnable_Slider.onValueChanged.AddListener(
        (float _) =>
        {
            Trail_Color = (int)ballTrailEnable_Slider.value;
        }
        );
        enableSlider.Slider_Init("trail");
    }

    // 選択した色に従ってオブジェクトボールの色を変更する
    void Ball_Color_Push(int num)
    {
        // These shades differ slightly from the pure caption colors in BallSomething_Init; the
        // material gets the listed RGB values. Any index outside 0–5 leaves the material
        // unchanged.
        if (num == 0) //赤
        {
            // Writes to the shared Material asset, so every renderer using Ball_Material changes
            // color.
            Ball_Material.color = new Color(1f, 0.211764706f, 0.211764706f, 1f);
        }
        else if (num == 1) // 白
        {
            Ball_Material.color = new Color(1f, 1f, 1f, 1f);
        }
        else if (num == 2) // 青
        {
            Ball_Material.color = new Color(0f, 0.462745098f, 1f, 1f);
        }
        else if (num == 3) // 黃
        {
            Ball_Material.color = new Color(1f, 0.890196078f, 0f, 1f);
        }
        else if (num == 4) // 緑
        {
            Ball_Material.color = new Color(0.07450980392156863f, 1f, 0f, 1f);
        }
        else if (num == 5) // 紫
        {
            Ball_Material.color = new Color(1f, 0f, 0.890196078f, 1f);
        }
    }

    // 日本語⇔英語を変換する
    public void BallSomething_Reset() {
        string localizeKey = "";
        if ((int)Localize.langage == 0)
        {
            localizeKey = Localize.Key_English;
        }
        else
        {
            localizeKey = Localize.Key_Japanese;
        }

        string[] ballColor_Text = new string[Keys_BallColor.Length];
        for (int i = 0; i < ballColor_Text.Length; i++)
        {
            ballColor_Text[i] = Localize._localizeData[Keys_BallColor[i]][localizeKey];
        }

        ballColor_Dropdown.ClearOptions();
        Color[] colors = new Color[] { new Color(1f, 0f, 0f, 1f), new Color(1f, 1f, 1f, 1f), new Color(0f, 0f, 1f, 1f), new Color(1f, 1f, 0f, 1f), new Color(0f, 1f, 0f, 1f), new Color(1f, 0f, 1f, 1f) };

        List<TMP_Dropdown.OptionData> dropDown_ballColor = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < ballColor_Text.Length; ++i)
        {
            dropDown_ballColor.Add(new TMP_Dropdown.OptionData(ballColor_Text[i], ballColor_Sprite));
        }
        ballColor_Dropdown.AddOptions(dropDown_ballColor);

        Ball_Color = SaveGame.Load<int>("ballcolor", 0);
        ballColor_Dropdown.value = Ball_Color;
        ballColor_Dropdown.captionImage.color = colors[ballColor_Dropdown.value];
    }

    // プレイヤーのバーの操作ガイドの初期化 〜Control guide~
    private void RacketSomething_Init()
    {
        // The key "Gide" is used both here and in Slider_Init, and it must match any other reader
        // of this setting. A missing value gives 1, so the guide starts enabled.
        Guide = SaveGame.Load<int>("Gide", 1);
        EnableSlider_Management enableSlider = racketGuideEnable_Slider.GetComponent<EnableSlider_Management>();

        racketGuideEnable_Slider.onValueChanged.AddListener(
        (float _) =>
        {
            Guide = (int)racketGuideEnable_Slider.value;
        }
        );
        enableSlider.Slider_Init("Gide");
    }

    // 制御情報に表示されている背景テキストの色や有効無効の制御 〜Background / Text Display〜
    public void BackGroundSomething_Init()
    {
        // Get_LangageKey replaces the inline English/Japanese choice used by the block and ball
        // methods.
        string localizeKey = Localize.Get_LangageKey(Localize.langage);

        string[] background_Text = new string[Keys_Background_Color.Length];
        List<TMP_Dropdown.OptionData> dropDown_background;
        
        for (int i = 0; i < background_Text.Length; i++)
        {
            background_Text[i] = Localize._localizeData[Keys_Background_Color[i]][localizeKey];
        }
        // Caption tints for the two background options, green and then black; more than two
        // options would index past this array.
        Color[] colors = new Color[]
        { 
            new Color(0f, 1f, 0f, 1f), 
            new Color(0f, 0f, 0f, 1f),
        };

        backgroundColor_Dropdown.ClearOptions();
        dropDown_background = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < background_Text.Length; ++i)
        {
            dropDown_background.Add(new TMP_Dropdown.OptionData(background_Text[i], ballColor_Sprite));
        }
        backgroundColor_Dropdown.AddOptions(dropDown_background);

        // Set before the listener is added, so loading the saved value does not re-save it.
        backgroundColor_Dropdown.value = SaveGame.Load<int>("background_color", 0);
        backgroundColor_Dropdown.captionImage.color = colors[backgroundColor_Dropdown.value];

        backgroundColor_Dropdown.onValueChanged.AddListener(
        (int _) =>
        {
            SaveGame.Save<int>("background_color", backgroundColor_Dropdown.value);
            backgroundColor_Dropdown.captionImage.color = colors[backgroundColor_Dropdown.value];
        }
        );
        EnableSlider_Management enableSlider = backgroundTextEnable_Slider.GetComponent<EnableSlider_Management>();
        // Unlike the other enable sliders, this listener saves the value itself as a float under
        // "text".
        backgroundTextEnable_Slider.onValueChanged.AddListener(
        (float _) =>
        {
            SaveGame.Save<float>("text", backgroundTextEnable_Slider.value);
        }
        );
        enableSlider.Slider_Init("text");
    }

    // 日本語⇔英語を変換する
    public void BackGroundSomething_Reset() {
        Color[] colors = new Color[] { new Color(0f, 1f, 0f, 1f), new Color(0f, 0f, 0f, 1f), };
        string localizeKey = Localize.Get_LangageKey(Localize.langage);

        string[] background_Text = new string[Keys_Background_Color.Length];
        for (int i = 0; i < background_Text.Length; i++)
        {
            background_Text[i] = Localize._localizeData[Keys_Background_Color[i]][localizeKey];
        }

        backgroundColor_Dropdown.ClearOptions();
        List<TMP_Dropdown.OptionData> dropDown_background = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < background_Text.Length; ++i)
        {
            dropDown_background.Add(new TMP_Dropdown.OptionData(background_Text[i], ballColor_Sprite));
        }
        backgroundColor_Dropdown.AddOptions(dropDown_background);

        backgroundColor_Dropdown.value = SaveGame.Load<int>("background_color", 0);
        backgroundColor_Dropdown.captionImage.color = colors[backgroundColor_Dropdown.value];
    }

    // 目線の動きに合わせて表示されるプレイヤーの操作バーの軌跡の色、有効無効等の初期化 〜Gaze Trace〜
    public void GazeTrace_Init()
    {
        string localizeKey = Localize.Get_LangageKey(Localize.langage);
        string[] gazetrace_Text = new string[Keys_Gazetrace.Length];
        List<TMP_Dropdown.OptionData> dropDown_gazetrace;
        
        for (int i = 0; i < gazetrace_Text.Length; i++)
        {
            gazetrace_Text[i] = Localize._localizeData[Keys_Gazetrace[i]][localizeKey];
        }

        
        Color[] color = new Color[]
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

        EnableSlider_Management enableSlider = gazeTraceEnable_Slider.GetComponent<EnableSlider_Management>();
        // The enable, time, width and color listeners are all registered before the saved values
        // are loaded at the end of this method. Loading a value that differs from the control's
        // current one therefore runs the listener, which re-saves it and resets the trace.
        gazeTraceEnable_Slider.onValueChanged.AddListener(
         (float _) =>
         {
             if (gazeTraceEnable_Slider.value == 0f)
             {
                 GazeTrace_Flag = false;
             }
             else
             {
                 GazeTrace_Flag = true;
             }
             Debug.Log("GazeTraace_Flag::" + GazeTrace_Flag.ToString());
             // Every listener here looks up GazeLinkLine_Create in the scene and resets its state,
             // so changes take effect on the live trace.
             FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
         }
        );
        enableSlider.Slider_Init("gazeTraceEnable_Key");

        // Ranges are set before loading so that the stored values are clamped to 1–10 seconds and
        // 1–20 pixels.
        gazeTraceTime_Slider.minValue = 1f;
        gazeTraceTime_Slider.maxValue = 10f;
        gazeTraceTime_Slider.onValueChanged.AddListener(
         (float _) =>
         {
             GazeTrace_Time = gazeTraceTime_Slider.value;
             gazeTraceTime_Text.text = GazeTrace_Time.ToString() + "s";
             SettingRepository.Save(SettingRepository.GeneralSetting.GazeTraceTime, gazeTraceTime_Slider.value.ToString());
             FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });
        gazeTraceTime_Btn[0].onClick.AddListener(() =>
        {
            // Steps of one second; the slider clamps at 1 and 10.
            gazeTraceTime_Slider.value = gazeTraceTime_Slider.value - 1f;
            ButtumClick.Play();
        });
        gazeTraceTime_Btn[1].onClick.AddListener(() =>
        {
            gazeTraceTime_Slider.value = gazeTraceTime_Slider.value + 1f;
            ButtumClick.Play();
        });


        gazeTraceWidth_Slider.minValue = 1f;
        gazeTraceWidth_Slider.maxValue = 20f;
        gazeTraceWidth_Slider.onValueChanged.AddListener(
         (float _) =>
         {
             GazeTrace_Width = gazeTraceWidth_Slider.value;
             SettingRepository.Save(SettingRepository.GeneralSetting.GazeTraceWidth, gazeTraceWidth_Slider.value.ToString());
             gazeTraceWidth_Text.text = GazeTrace_Width.ToString() + "px";
             FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
         });
        gazeTraceWidth_Btn[0].onClick.AddListener(() =>
        {
            gazeTraceWidth_Slider.value = gazeTraceWidth_Slider.value - 1f;
            ButtumClick.Play();
        });
        gazeTraceWidth_Btn[1].onClick.AddListener(() =>
        {
            gazeTraceWidth_Slider.value = gazeTraceWidth_Slider.value + 1f;
            ButtumClick.Play();
        });

        gazeTraceColor_Dropdown.ClearOptions();
        dropDown_gazetrace = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < gazetrace_Text.Length; ++i)
        {
            dropDown_gazetrace.Add(new TMP_Dropdown.OptionData(gazetrace_Text[i], spriteImage));
        }
        gazeTraceColor_Dropdown.AddOptions(dropDown_gazetrace);

        gazeTraceColor_Dropdown.onValueChanged.AddListener(
         (int _) =>
         {
             GazeTrace_Color = color[gazeTraceColor_Dropdown.value];
             SettingRepository.Save(SettingRepository.GeneralSetting.GazeTraceColor, gazeTraceColor_Dropdown.value.ToString());
             FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
             gazeTraceColor_Dropdown.captionImage.color = color[gazeTraceColor_Dropdown.value];
         }
        );

        // The stored values are strings and are parsed with int.Parse or float.Parse, which throw
        // if a stored string is not a number.
        gazeTraceEnable_Slider.value = int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceEnable));
        gazeTraceTime_Slider.value = float.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceTime));
        gazeTraceWidth_Slider.value = float.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceWidth));
        gazeTraceColor_Dropdown.value = int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceColor));
        gazeTraceColor_Dropdown.captionImage.color = color[gazeTraceColor_Dropdown.value];

        // Set explicitly because a slider listener does not fire when the loaded value equals the
        // current one, which would leave the statics stale.
        GazeTrace_Flag = gazeTraceEnable_Slider.value != 0f;
        GazeTrace_Time = gazeTraceTime_Slider.value;
        GazeTrace_Width = gazeTraceWidth_Slider.value;
    }

    // 目線とプレイヤーの操作バーを軌跡で線で繋げる機能の有効・無効を逆にする 〜Contorol information~
    public void GazeTraceEnbleSlider_Change()
    {
        // Flips between exactly 0 and 1. The value change fires the enable listener, which updates
        // GazeTrace_Flag and resets the trace.
        if (gazeTraceEnable_Slider.value == 0f)
        {
            gazeTraceEnable_Slider.value = 1f;
        }
        else
        {
            gazeTraceEnable_Slider.value = 0f;
        }
        Debug.Log("gazeTraceEnable_Slider.value::" + gazeTraceEnable_Slider.value.ToString());
    }

    // 日本語⇔英語を変換する
    public void GazeTraceColor_LangageChange()
    {
        string[] gazetrace_Text = new string[Keys_Gazetrace.Length];

        for (int i = 0; i < gazetrace_Text.Length; i++)
        {
            gazetrace_Text[i] = Localize._localizeData[Keys_Gazetrace[i]][Localize.Get_LangageKey(Localize.langage)];
        }

        // Clearing the options would lose the selection, so the index is kept and restored
        // afterwards.
        int saveData = gazeTraceColor_Dropdown.value;
        gazeTraceColor_Dropdown.ClearOptions();
        List<TMP_Dropdown.OptionData> dropDown_gazetrace = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < gazetrace_Text.Length; ++i)
        {
            dropDown_gazetrace.Add(new TMP_Dropdown.OptionData(gazetrace_Text[i], spriteImage));
        }
        gazeTraceColor_Dropdown.AddOptions(dropDown_gazetrace);
        gazeTraceColor_Dropdown.value = saveData;
    }

    public static int getshare0()
    {
        // Uses the effective width, so with BlockType 2 and a saved width of 3 on a 3-high grid
        // the result is 6*3 = 18.
        share0 = line * column;
        return share0;
    }

    // line情報取得
    public static int getline()
    {
        return line;
    }

    // column情報取得
    public static int getcolumn()
    {
        return column;
    }

    // ボタンを押したとき
    public void PushAudio()
    {
        // PlayOneShot lets repeated clicks overlap, while the listeners' Play calls restart the
        // same source.
        ButtumClick.PlayOneShot(ButtumClick.clip);
    }

    // スライダを動かしたとき
    public void Slider_ValueChange()
    {
        SliderValueChange.PlayOneShot(SliderValueChange.clip);
    }

    // BGM ON・OFF切り替え
    public void BGM_Push(int num)
    {
        // 1 means music off: it stops the title BGM and highlights the second image; any other
        // value plays it and highlights the first image.
        if (num == 1)
        {       
            BGM_Swich = true;
            titleBGM.Stop();
            BGM_image[1].color = new Color(1f, 0.956862745f, 0.360784314f, 1f);
            BGM_image[0].color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            BGM_Swich = false;
            titleBGM.Play();
            BGM_image[0].color = new Color(1f, 0.956862745f, 0.360784314f, 1f);
            BGM_image[1].color = new Color(1f, 1f, 1f, 1f);
        }
        
        // The flag is saved on every call, including the one from Start that restores it.
        SaveGame.Save<bool>("bgmswich", BGM_Swich);
    }

    public void Option_Tab(int num){
        // Group and Tab_button are parallel arrays; the selected tab is tinted orange and the rest
        // semi-transparent grey.
        for(int i=0;i<Group.Length;i++){
            if(i == num){
                Group[i].SetActive(true);
                Tab_button[i].GetComponent<Image>().color = new Color(0.94509804f, 0.7254902f, 0.078431375f, 1.0f);
            }else{
                Group[i].SetActive(false);
                Tab_button[i].GetComponent<Image>().color = new Color(0.85882354f, 0.85882354f, 0.85882354f, 0.63529414f);
            }
        }
    }

    // conditionステージをドロップダウンで表示する
    public void DropDownSetting(int stage)
    {
        List<string> _menuName = new List<string>();
        
        // Raises the stored maximum if the last chosen stage exceeds it, so the list always
        // reaches the saved selection.
        if(SaveGame.Load<int>("stage",1) > SaveGame.Load<int>("max_stage",1)) {
            SaveGame.Save<int>("max_stage",SaveGame.Load<int>("stage",1));
        }

        // Lists stages from the highest down: a maximum of 3 gives "Stage 3", "Stage 2", "Stage
        // 1".
        for (int i = SaveGame.Load<int>("max_stage", 1); i >= 1; i--)
        {
            _menuName.Add("Stage " + i.ToString());
        }

        data_num = new int[_menuName.Count];
        // Reverse map from index to zero-based stage: with 3 entries data_num is [2,1,0], so index
        // 0 ("Stage 3") means stage 2.
        for (int i = 1; i <= _menuName.Count; i++)
        {
            data_num[i - 1] = _menuName.Count - i;
        }
        // AddOptions appends without clearing, so the list relies on this method running once per
        // scene.
        dropdown.AddOptions(_menuName);
        // "stage" stores a dropdown index (see StageDrop), not a stage number.
        dropdown.value = SaveGame.Load<int>("stage", 1);

        stage_text.text = "1 ～ " + _menuName.Count.ToString();
    }

    // atステージをドロップダウンで表示する
    public void DropDownSetting_A(int stage)
    {
        List<string> _menuName = new List<string>();
        
        if (SaveGame.Load<int>("max_stage_a", 1) >
            SaveGame.Load<int>("max_stage_a", 1))
        {
            SaveGame.Save<int>("max_stage_a",
                SaveGame.Load<int>("max_stage_a", 1));
        }

        // Includes index 0, so a maximum of 2 lists adv_name[2], [1] and [0]. The stored maximum
        // must not exceed 4, the last adv_name index.
        for (int i = SaveGame.Load<int>("max_stage_a", 1); i >= 0 ; i--)
        {

            _menuName.Add(adv_name[i]);
        }

        data_num_A = new int[_menuName.Count];
        int num_A = 0;
        // Reverse map to adv_name indices: with 3 entries, data_num_A is [2,1,0].
        for (int i = _menuName.Count - 1; i >= 0; i--)
        {
            data_num_A[num_A] = i;
            num_A++;
        }
        dropdown_A.AddOptions(_menuName);
        dropdown_A.value =SaveGame.Load<int>("stage_a", 1);

        // Publishes both starting stages immediately, so Start_Stage and Start_Stage_A hold the
        // restored selections even if no dropdown is touched.
        StageDrop(false);
        StageDrop(true);
        stage_text_A.text = "1 ～ " + _menuName.Count.ToString();
    }

    // conditionステージをドロップダウンで選択された値が返ってくる
    public void StageDrop(bool which)
    {
        // Clears the flag on BlockNumber before a new stage selection is applied.
        BlockNumber.flag = false;
        if (!which)
        {
            Start_Stage = data_num[dropdown.value];
            // Saves the dropdown index, which DropDownSetting later feeds back into
            // dropdown.value.
            SaveGame.Save<int>("stage",dropdown.value);
        }
        else
        {
            Start_Stage_A = data_num_A[dropdown_A.value];
            SaveGame.Save<int>("stage_a", dropdown_A.value);
        }

        // Refreshes the target-count texts for the current grid.
        BlockSUM();
    }

    public void save_stage(int stage,bool which)
    {
        if (!which)
        {
            // Unlocks the next stage only when it is beyond the saved maximum; for example
            // clearing stage 4 with maximum 4 saves 5.
            if (stage + 1 > SaveGame.Load<int>("max_stage", 1))
            {
                stage_num = stage + 1;
                SaveGame.Save<int>("max_stage", stage_num);
            }
        }
        else
        {
            // Stages of the second list can only unlock while the saved maximum is below 4. With
            // maximum 2 and stage 2, 3 is saved and becomes the start stage. With maximum 4 and
            // stage 4, nothing is saved and the start stage stays 4.
            stage_num_A = stage+1;
            if (stage + 1 > SaveGame.Load<int>("max_stage_a",1))
            {
                if(SaveGame.Load<int>("max_stage_a", 1) < 4) {
                    SaveGame.Save<int>("max_stage_a", stage_num_A);
                }
                Start_Stage_A = SaveGame.Load<int>("max_stage_a", 1);
            }
            else
            {
                Start_Stage_A = stage_num_A;
            }
        }
    }
}
