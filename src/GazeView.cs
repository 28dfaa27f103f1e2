using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.IO;
using System.Linq;
using HeatMap_Calc;
using System.Runtime.CompilerServices;


public class GazeView : MonoBehaviour
{
    // Path to save gameplay data
    private const string app_path = "/../YOUR_RECORD";

    // Flag to indicate if gaze tracking data should be reset
    public static bool Reset_Data;

    // Lists to store eye position data
    public static List<float> Eyepos_x;
    public static List<float> Eyepos_y;

    // Timer for recording gameplay data
    private float timer;

    // File name for saving gameplay data
    private string filename;

    // Date of gameplay
    private string fileDate;

    // Time of gameplay
    private int time;

    // Counter for gaze tracking data recording
    private int count;

    // End value for counter
    private int countend;

    // Flag to indicate if gaze tracking should be stopped
    private int countstop;

    // Game object to display heatmap
    [SerializeField]
    private GameObject hm_canvas;

    // Game object to display gaze tracking line
    [SerializeField]
    private GameObject line_canvas;

    // Play date of the current game session
    private string playDate;

    // Play time of the current game session
    private string playTime;

    private int see;

    // Flag to indicate if debug mode is on
    bool debugBool = false;

    // Flag to indicate if heat map is being created
    private int heatmap_flag = 0;

    public System.Boolean createPrimitive;

    // Panel number
    private string panelNum;

    // Camera object
    public Camera camera;

    // Array to store positions
    private Vector3[] positionArray;

    // Add a new variable to keep track of the game object with "other_canvas" tag
    [SerializeField]
    private GameObject other_canvas_obj;

    // Toggles for heatmap and gaze tracking line visibility
    [SerializeField]
    private Toggle hm_toggle;
    [SerializeField]
    private Toggle line_toggle;

    // Array to store position data
    private int[,] pos_calc;

    // Array to store screen resolution
    private int[] resolution;

    // Number of data points
    private int datacount;

    // Counter
    private int i;

    private const string gazeViewSceenShot_1SecondPath = @"./YOUR_RECORD/";

    private const string conbineSSAndHMPath = @".\YOUR_RECORD\";
    private string gazeViewSceenShot_1Second;
    List<float> GameTime = new List<float>();

    //stagenum:今回はこのプロパティを参照していないです。
    public static int stagenum = 0;
    public static List<string> PlayData = new List<string>();

    // This method is called when the script instance is being loaded
    void Awake()
    {
        // Set gaze tracking data reset flag to false
        Reset_Data = false;

        // Get a reference to the main camera in the scene
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();

        // Get the current play date and time
        playDate = System.DateTime.Now.ToString("yyyyMMdd_HHmmss"); //ここで指定した形式で保存時間が作成される。
        playTime = System.DateTime.Now.ToString("");
    }


    // This function is called on the frame when the script is enabled just before any of the Update methods are called the first time.
    void Start()
    {
        // Set debug mode flag to false
        debugBool = false;

        // Set the size of the heatmap and gaze tracking line canvases to the screen size
        hm_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        line_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);

        // Initialize variables
        heatmap_flag = 0;
        count = 0;
        timer = 0;
        countstop = 0;
        Eyepos_x = new List<float>();
        Eyepos_y = new List<float>();

        // Start taking screenshot coroutine
        StartCoroutine(TakeScreenShot_Coroutine());
    }

    public void ToggleMethod(string name)
    {

        if (name == "heat")
        {
            hm_canvas.SetActive(hm_toggle.isOn);
        }
        else
        {
            line_canvas.SetActive(line_toggle.isOn);
        }
    }

    // FixedUpdate is called at fixed intervals and is the best place to perform physics-related operations.
    void FixedUpdate()
    {
        // Check if countstop is 0
        if (countstop == 0)
        {
            // Update the timer with the time elapsed since the last FixedUpdate call.
            timer += Time.deltaTime;

            // Add the current game time to the GameTime list.
            GameTime.Add(timer);

            // Add the current eye position data to the Eyepos_x and Eyepos_y lists.
            Eyepos_x.Add(Input.mousePosition.x);
            Eyepos_y.Add(Input.mousePosition.y);

            // Increment the count of data recorded.
            count++;
        }
    }

    // This method triggers the creation of the heat map
    public void HeatMapCrateing()
    {
        StartCoroutine(CreateHeatMap());
    }



    // This method stops recording, writes the game data to a CSV file and builds the heat map images.
    IEnumerator CreateHeatMap()
    {
        countend = count;
        countstop = 1;

        // 1フレーム待機する
        yield return null;

        datacount = Eyepos_x.Count;
        pos_calc = new int[Eyepos_x.Count, 2];
        resolution = new int[2];
        resolution[0] = Screen.width;
        resolution[1] = Screen.height;

        yield return StartCoroutine(EyeLog());

        for (i = 0; i < Eyepos_x.Count; i++)
        {
            pos_calc[i, 0] = (int)Eyepos_x[i];
            pos_calc[i, 1] = (int)Eyepos_y[i];
        }

        yield return StartCoroutine(HeatMap_Calc_Method());

        yield return StartCoroutine(DelayMethod());

        ConbineSSAndHM_Method();
    }

    /// <summary>
    /// ゲーム情報の書き込み
    /// </summary>
    /// <returns></returns>
    IEnumerator EyeLog()
    {

        // ゲーム情報の書き込みを、OSに保管させるフォルダパスを設定する。
        string folderPath = Application.dataPath + app_path;

        // フォルダパスに、フォルダが存在しない場合は、フォルダを作成する。
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        // 文字コード設定
        System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");

        // 処理対象のファイル情報を設定
        System.IO.StreamWriter sw = new System.IO.StreamWriter(folderPath + "/" + playDate + ".csv", true, enc);

        PlayData.Add(playDate);

        // ゲーム情報のCSV書き込み
        sw.WriteLine(resolution[0] + "," + resolution[1] + "," + datacount + ",30");
        for (int i = 0; i < countend; i++)
        {
            sw.Write(GameTime[i].ToString("f3"));
            sw.Write(",");
            sw.Write(Eyepos_x[i]);
            sw.Write(",");
            sw.Write(Eyepos_y[i]);
            sw.WriteLine("");

        }

        sw.Flush();
        sw.Close();
        yield return null;
    }

    IEnumerator HeatMap_Calc_Method()
    {
        Calc_Class cc = new Calc_Class();
        cc.Calc(pos_calc, resolution, datacount, 30, true, false, false, playDate, "");
        cc.Calc(pos_calc, resolution, datacount, 30, false, true, false, playDate, "");
        cc.Calc(pos_calc, resolution, datacount, 30, false, false, true, playDate, "");
        heatmap_flag = 1;
        yield return null;
    }
    IEnumerator DelayMethod()
    {
        Texture2D heat_map_tex2d = ReadPng(Application.dataPath + @"/../YOUR_RECORD/" + playDate + "_HM.png");
        Texture2D line_map_tex2d = ReadPng(Application.dataPath + @"/../YOUR_RECORD/" + playDate + "_Line.png");
        UnityEngine.Sprite heatmap_sprite = Sprite.Create(
                heat_map_tex2d,
                new UnityEngine.Rect(0, 0, heat_map_tex2d.width, heat_map_tex2d.height),
                Vector2.zero);
        UnityEngine.Sprite linemap_sprite = Sprite.Create(
                line_map_tex2d,
                new UnityEngine.Rect(0, 0, line_map_tex2d.width, line_map_tex2d.height),
                Vector2.zero);
        hm_canvas.SetActive(true);
        line_canvas.SetActive(true);
        other_canvas_obj.SetActive(true);
        hm_canvas.GetComponent<Image>().sprite = heatmap_sprite;
        line_canvas.GetComponent<Image>().sprite = linemap_sprite;
        yield return null;
    }


    public static Texture2D ReadPng(string path)
    {
        byte[] readBinary = ReadPngFile(path);

        int pos = 16; // 16バイトから開始

        int width = 0;
        for (int i = 0; i < 4; i++)
        {
            width = width * 256 + readBinary[pos++];
        }

        int height = 0;
        for (int i = 0; i < 4; i++)
        {
            height = height * 256 + readBinary[pos++];
        }

        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(readBinary);

        return texture;
    }

    private static byte[] ReadPngFile(string path)
    {
        BinaryReader bin = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
        byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);

        bin.Close();

        return values;
    }

    IEnumerator TakeScreenShot_Coroutine()
    {
        yield return new WaitForSeconds(1f);
        string folderPath = @".\YOUR_RECORD\";
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        gazeViewSceenShot_1Second = gazeViewSceenShot_1SecondPath + playDate + ".png";
        Debug.Log("playDate:" + playDate);
        ScreenCapture.CaptureScreenshot(@".\YOUR_RECORD\" + playDate + ".png");
    }

    private void ConbineSSAndHM_Method()
    {
        System.Drawing.Bitmap bmp1 = new System.Drawing.Bitmap(gazeViewSceenShot_1Second);
        System.Drawing.Bitmap bmp2 = new System.Drawing.Bitmap(@"./YOUR_RECORD/" + playDate + "_HM.png");

        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp1);

        Debug.Log("bmp1::" + bmp1.Width.ToString() + "," + "," + bmp1.Height.ToString());
        Debug.Log("bmp2::" + bmp2.Width.ToString() + "," + "," + bmp2.Height.ToString());

        //① HeatMapを上にドロー
        g.DrawImage(bmp2, 0, 0, bmp2.Width, bmp2.Height);
        g.Dispose();


        //ファイル名を決定
        bmp1.Save(@"./YOUR_RECORD/" + playDate + "_SS_HM.png", System.Drawing.Imaging.ImageFormat.Png);

        bmp1.Dispose();
        bmp2.Dispose();
    }
}
