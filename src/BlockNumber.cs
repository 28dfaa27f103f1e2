/*
 * Runs one round of the block stage. Each frame it shows the remaining blocks (L.line times
 * C.column minus Q.add) and the racket-hit total, and it handles the keyboard shortcuts for title,
 * restart, pause, mute and audio settings. The static fields carry score, stage number and speed
 * across scene reloads. NextGame adds to them and reloads the same scene, while first() resets
 * them before returning to the title, restarting or moving to the clear scene. The one-shot flag A
 * lets only the first of two outcomes fire per scene: a cleared stage, or H.NextBall reaching 2.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BlockNumber : Option
{
    /// <summary>
    /// Score of finished stages. replay() adds the current stage's cScore to it, and first() sets
    /// it back to 0.
    /// </summary>
    public static int Score = 0;
    /// <summary>
    /// Ball speed shared across scenes. It is multiplied by 1.2 for each stage advanced and reset
    /// to 3.5 by first().
    /// </summary>
    public static float speed = 3.5f;
    /// <summary>
    /// Current stage number, starting at 1. NextGame increments it and first() resets it to 1.
    /// </summary>
    public static int up = 1;
    /// <summary>
    /// Stays -1 until a stage is cleared, then copies H.NextBall so the next scene can read it
    /// through Life().
    /// </summary>
    public static int BallLife = -1;
    public ball Q;
    public BlockInstance L;
    public BlockInstance C;
    public ball H;
    public GameObject NextGameCanvas;
    public GameObject ball;
    public GameObject ClearButtm;
    [SerializeField] private GameObject nextgame_button;
    [SerializeField] private int Blocknumber;
    private Text Text;
    private int sum;
    public static int cScore;
    /// <summary>
    /// True from Start until the stage is cleared or the clear button is shown, so each of those
    /// blocks in Update runs at most once.
    /// </summary>
    bool A;
    public static bool R;
    /// <summary>
    /// Set to 2 in Start, to 0 by plot() 4.1 seconds later, and to 1 by first().
    /// </summary>
    public static int start_flug;
    private string day;
    public static bool nextgame_flag;
    [SerializeField] private Text Rackethit_text;
    private int hits;
    [SerializeField] private ball balls;
    public AudioSource BGM;

    [SerializeField] private Canvas PauseCanvas;
    [SerializeField] GameObject audiosetting_canvas;
    [SerializeField] GazeView GV;

    /// <summary>
    /// 1 while play runs. After a heat map is built it is 0, and Escape then returns to the title
    /// instead of pausing.
    /// </summary>
    private int escape_process = 1;

    /// <summary>
    /// Static, so it stays true across scene reloads and the Awake setup runs only in the first
    /// Awake; first() does not clear it.
    /// </summary>
    public static bool flag = false;

    private void Awake()
    {
        escape_process = 1;

        if (!flag)
        {
            flag = true;
            if (!select_stage)
            {
                up += Start_Stage;
            }
            else
            {
                up = 3;
            }
            // Speed grows by a factor of 1.2 per stage above 1. With up = 3, speed becomes 3.5 *
            // 1.2^2 = 5.04.
            speed *= (float)System.Math.Pow(1.2f,up-1);

            Debug.Log("flag >>" + up.ToString() + ":" + speed.ToString());
        }
    }

    // Use this for initialization
    void Start()
    {
        nextgame_flag = false;
        start_flug = 2;
        Text = GetComponentInChildren<Text>();

        Blocknumber = L.line * C.column;
        A = true;
        cScore = 0;
        Invoke("plot", 4.1f);
    }

    // Update is called once per frame
    void Update()
    {
        // cScore mirrors Q.add so that replay() can include the progress of the unfinished stage.
        sum = Blocknumber - Q.add;

        Text.text = " Blocks : " + sum + " / " + Blocknumber;
        cScore = Q.add;

        // On a clear, the ball keeps only its vertical velocity and the next-game canvas appears
        // after 2 seconds.
        if (sum == 0 && A)
        {
            BallLife = H.NextBall;
            nextgame_flag = true;
            Rigidbody rb = ball.GetComponent<Rigidbody>();
            rb.velocity = new Vector3(0f, rb.velocity.y, 0f);
            Invoke("Canvas", 2f);
            A = false;
            // The value passed to save_stage depends on mode: up in normal play, Start_Stage_A
            // under stage selection.
            if (!select_stage)
            {
                save_stage(up, select_stage);
            }
            else
            {
                save_stage(Start_Stage_A, select_stage);
            }
        }

        // If H.NextBall reaches 2 before a clear, the heat map is built and the clear button
        // shown.
        if(H.NextBall == 2 && A)
        {
            escape_process = 0;
            GV.HeatMapCrateing();
            ClearButtm.SetActive(true);
            Exe_Awake.Cursor_flag = true;
            A = false;
        }

        if (hits != balls.hit_sum)
        {
            Rackethit_text.text = " RacketHit :" + balls.hit_sum;
        }

        // T goes to the title and R reloads this scene. Both reset progress with first() and
        // restore timeScale first, because the scaled WaitForSeconds in the delay would never
        // finish at timeScale 0.
        if (Input.GetKeyDown(KeyCode.T))
        {
            Time.timeScale = 1f;
            first();
            Exe_Awake.Cursor_flag = true;
            GetComponent<AudioSource>().Play();
            StartCoroutine(Delay());
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            Time.timeScale = 1f;
            first();
            Exe_Awake.Cursor_flag = false;
            GetComponent<AudioSource>().Play();
            StartCoroutine(Delay2());
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GetComponent<AudioSource>().Play();
            Try_ReturnAction();
        }
        //ミュートボタン機能
        if (Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
            Debug.Log("AudioSetting_Canvas.MixerChange()");
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            GetComponent<AudioSource>().Play();
            FindObjectOfType<GazeLinkLine_Create>().gazeLinkLineBoolReset();
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            GetComponent<AudioSource>().Play();
            if (Time.timeScale == 1)
            {
                PauseCanvas.enabled = true;
                Time.timeScale = 0f;
            }
            else
            {
                PauseCanvas.enabled = false;
                Time.timeScale = 1f;
            }
        }
        // S toggles the audio settings panel. Time is frozen and BGM stopped while it is open.
        if (Input.GetKeyDown(KeyCode.S))
        {
            if (!audiosetting_canvas.activeSelf)
            {
                Time.timeScale = 0f;
                FindObjectOfType<AudioSetting_Canvas>().AudioSettingButton_Push();
                FindObjectOfType<SetBGM>().AudioStop();
            }
            else
            {
                FindObjectOfType<AudioSetting_Canvas>().BackButton_Push();
                Time.timeScale = 1f;
                FindObjectOfType<SetBGM>().AudioPlay();
            }
        }
        if (ClearButtm.activeSelf && Input.GetKeyDown(KeyCode.RightArrow))
        {
            Exe_Awake.Cursor_flag = true;
            clear();
        }
        if (nextgame_button.activeSelf && Input.GetKeyDown(KeyCode.RightArrow))
        {
            NextGame();
        }
    }

    /// <summary>
    /// The first Escape during play builds the heat map and freezes time. A later Escape, or any
    /// Escape after a clear, unpauses, resets progress and returns to the title.
    /// </summary>
    public void Try_ReturnAction()
    {
        //ゲーム中　ESC
        if (escape_process == 0)
        {
            Time.timeScale = 1f;
            first();
            Exe_Awake.Cursor_flag = true;
            StartCoroutine(Delay());
        }
        else
        {
            //ゲーム中にESCをすると記録開始
            GV.HeatMapCrateing();
            Time.timeScale = 0f;
            escape_process = 0;
        }
    }

    public void AudioSetting_CloseButton()
    {
        FindObjectOfType<AudioSetting_Canvas>().BackButton_Push();
        Time.timeScale = 1f;
        FindObjectOfType<SetBGM>().AudioPlay();
    }
    public void AudioSetting_OpenButon()
    {
        FindObjectOfType<AudioSetting_Canvas>().AudioSettingButton_Push();
        Time.timeScale = 0f;
        FindObjectOfType<SetBGM>().AudioStop();
    }
    /// <summary>
    /// Conect is started before first() because a coroutine runs up to its first yield at once, so
    /// its form holds the final score before Score is reset.
    /// </summary>
    void clear()
    {
        Score = Score + Q.add;
        day = System.DateTime.Now.ToString("MM/dd HH:mm");
        CreateDirectory();
        StreamWriter sw;
        // The second argument true appends to the file, so each clear adds a score line and then a
        // date line.
        sw = new StreamWriter(Application.dataPath + "/../YOUR_RECORD/saveData.csv", true, Encoding.GetEncoding("UTF-8"));
        string[] message = { Score.ToString() };
        string log = string.Join(",", message);
        sw.WriteLine(log);
        string[] message2 = { " " + day };
        string log2 = string.Join(",", message2);
        sw.WriteLine(log2);
        sw.Close();
        StartCoroutine(Conect());
        first();
        StartCoroutine(Delay4());
        Exe_Awake.Cursor_flag = true;
    }
    IEnumerator Conect()
    {
        Debug.Log("DataUp");
        string url = "http://localhost/php/block_Data.php";

        WWWForm wf = new WWWForm();
        wf.AddField("day", day);
        wf.AddField("stage", up.ToString());
        wf.AddField("score", Score.ToString());

        WWW data = new WWW(url, wf);
        yield return data;
    }

    /// <summary>
    /// Ensures the record folder exists so the StreamWriter in clear() can create its file there.
    /// </summary>
    void CreateDirectory()
    {
        string directory_name = Application.dataPath + "/../YOUR_RECORD";
        if (Directory.Exists(directory_name))
        {
            Debug.Log("Directory Exist");
        }
        else
        {
            Debug.Log("Directory Not Exist");
            Debug.Log("Create Directory");
            new DirectoryInfo(directory_name).Create();
        }
    }

    public static float Speed()
    {
        return speed;
    }

    public static int replay()
    {
        return Score + cScore;
    }

    public static int UP()
    {
        return up;
    }

    /// <summary>
    /// The static fields survive the reload, and Awake skips its setup because flag is already
    /// true. The speed rise applies only without stage selection.
    /// </summary>
    public void NextGame()
    {
        NextGameCanvas.SetActive(false);
        Score = Score + Q.add;
        if (!select_stage)
        {
            speed = speed * 1.2f;
        }
        up++;
        nextgame_flag = false;
        GazeView.stagenum++;
        SceneManager.LoadScene("block");
    }

    /// <summary>
    /// Invoked 2 seconds after a clear. The canvas hides again 6 seconds later while the next-game
    /// button stays active.
    /// </summary>
    void Canvas()
    {
        NextGameCanvas.SetActive(true);
        nextgame_button.SetActive(true);
        GV.HeatMapCrateing();
        escape_process = 0;
        Invoke("NEXTGAMECANVAS", 6.0f);
    }

    void NEXTGAMECANVAS()
    {
        NextGameCanvas.SetActive(false);
    }

    public static int Life()
    {
        return BallLife;
    }

    void first()
    {
        BallLife = -1;
        Racket.Scale = 7f;
        Score = 0;
        up = 1;
        speed = 3.5f;
        GazeView.stagenum++;
        start_flug = 1;
        nextgame_flag = false;
        HpPanel_UI.a = -1;
    }
    void plot()
    {
        start_flug = 0;
    }

    public void GoclearScene()
    {
        clear();
    }

    /// <summary>
    /// Uses WaitForSecondsRealtime so that quitting still happens while paused at timeScale 0.
    /// </summary>
    public void Exit_Button()
    {
        GetComponent<AudioSource>().Play();
        StartCoroutine(Delay3());
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("Title");
    }

    IEnumerator Delay2()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("block");
    }
    IEnumerator Delay3()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        Application.Quit();
    }

    /// <summary>
    /// Waits one physics step before loading the clear scene.
    /// </summary>
    IEnumerator Delay4()
    {
        yield return new WaitForFixedUpdate();
        SceneManager.LoadScene("clear");
    }

}
