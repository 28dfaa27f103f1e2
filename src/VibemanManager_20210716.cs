/*
 * Finds a serial device among the COM ports, keeps the open port in VibemanState.vibe_port, and
 * shows its channel count and port in the UI. A search tries each port in turn, first by counting
 * commas in its output (β1), then by sending "areyouvibeman" and expecting "iamvibeman2-<ver>".
 * The probing runs on a worker task stored in the static searchTask, so a new search or a manual
 * port check awaits the earlier probe before touching shared fields and ports. A
 * CancellationTokenSource per search lets a newer search make the older one drop its results.
 * Static fields carry the found version, selected index and once_run across scene reloads, so a
 * reloaded scene restores the labels instead of searching again.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Threading;
using BayatGames.SaveGameFree;
using System;

public class VibemanManager_20210716 : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text_tmp;
    /// <summary>
    /// Counts commas seen during the β1 probe. It is reset for each port and written from the
    /// worker task.
    /// </summary>
    int StringCoumt;
    /// <summary>
    /// Set to 0 before a search and to 1 when a port answers. The 0 check stops further ports from
    /// being probed in the same search.
    /// </summary>
    int vibeFoundFlag = 0;
    int number = 0;
    int number_save = 0;
    int allnumber = 0;
    /// <summary>
    /// Static, so it survives scene reloads. While false, Start does first-time setup and starts a
    /// search. It is cleared when a search begins and set when a search or port check finishes.
    /// </summary>
    private static bool once_run = false;
    /// <summary>
    /// Holds "NotFound_VibeMan" until a search finds a port. The result code compares against that
    /// text.
    /// </summary>
    static string _portname;
    static int _portnum;
    [SerializeField]
    private TextMeshProUGUI time_tmp;
    /// <summary>
    /// Time in milliseconds, persisted under the save key "vibetime" with 200 as the default.
    /// </summary>
    public static int vibe_time = 200;
    private List<string> dropdown_list_B1 = new List<string>(1)
    {//実装完了のもののみ追加
        "β1 + 振動まくら"
    };
    private List<string> dropdown_list_B2 = new List<string>(2)
    {//実装完了のもののみ追加
        "β2 + 振動まくら",
        "β2 + スイッチ機器(任意時間)"
    };
    /// <summary>
    /// Is "01" for β1, or the text after '-' in a β2 reply. The label checks for "1", then "4",
    /// then "8" in that order, so "18" shows 1ch.
    /// </summary>
    private static string vibeman_ver = ""; 

    /// <summary>
    /// Is 0 while the toggle is on and 1 while it is off.
    /// </summary>
    public static int dropdown_value;
    [SerializeField]
    private Image dropdown_raycastimage;
    [SerializeField]
    private TextMeshProUGUI bata_tmp;
    [SerializeField]
    private Image image;
    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private TMP_Dropdown com_dropdown_tmp;
    /// <summary>
    /// Static, so Start can restore the dropdown selection after a scene reload.
    /// </summary>
    public static int comdropdownvalue;

    /// <summary>
    /// Belongs to the current search. Starting a search or picking a port cancels and disposes it.
    /// </summary>
    private CancellationTokenSource tokenSource = null;
    //最後の探索・ポート確認のタスク(シーンを読み直しても待てるようstatic)
    private static Task searchTask = Task.CompletedTask;

    [SerializeField]
    private GameObject vibeman_states;
    private static GameObject VibeMan_Stats;

    private void Start()
    {
        // The saved state is applied before the listener is attached, so loading does not trigger
        // a save. ToggleValueChange is therefore called by hand.
        toggle.isOn = SaveGame.Load("relay_toggle",false);
        ToggleValueChange();
        toggle.onValueChanged.AddListener((a)=>{
            SaveGame.Save("relay_toggle",toggle.isOn);
            ToggleValueChange();
        });

        if(!once_run)
        {
            try
            {
                // Created only on the first run, because once_run is static.
                Instantiate(vibeman_states,transform.position,transform.rotation);
                com_dropdown_tmp.ClearOptions();
                string[] _portNames_c = SerialPort.GetPortNames();
                foreach (string _portName_c in _portNames_c)
                {
                com_dropdown_tmp.options.Add(new TMP_Dropdown.OptionData(_portName_c));
                }
                com_dropdown_tmp.value = 0;
            }
        
            finally
            {
                // Runs from finally, so the search starts even if filling the dropdown throws.
                VibeManSerch_Button();
            }
        }
        
        else
        {
        // On a later load no probing happens; the label is rebuilt from the version kept by the
        // last search.
        if (vibeman_ver.Contains("1"))
        {
            image.sprite = null;
            bata_tmp.text = "1ch";
        }
        else if (vibeman_ver.Contains("4"))
        {
            image.sprite = null;
            bata_tmp.text = "4ch";
        }
        else if (vibeman_ver.Contains("8"))
        {
            image.sprite = null;
            bata_tmp.text = "8ch";
        }
        else{
            bata_tmp.text = "None";
        }
            com_dropdown_tmp.ClearOptions();
            string[] _portNames_c = SerialPort.GetPortNames();
            foreach (string _portName_c in _portNames_c)
            {
               com_dropdown_tmp.options.Add(new TMP_Dropdown.OptionData(_portName_c));
            }
            com_dropdown_tmp.value = comdropdownvalue;
        }

        // ChangeTimeValue writes time_tmp.text, so it is only called when the label exists. A step
        // of 0 just refreshes the label and saves.
        if(time_tmp != null)
        {
            vibe_time = SaveGame.Load("vibetime",200);
            ChangeTimeValue(0);
        }
    }

    public void ChangeTimeValue(int value)
    {
        // A negative step is ignored only when the time is already 0. For example, 0 with -50
        // stays 0.
        if((vibe_time == 0) && (value < 0))
        {
            value = 0;
        }
        vibe_time += value;
        time_tmp.text = vibe_time.ToString()+"ms";
        SaveGame.Save("vibetime",vibe_time);
    }

    /// <summary>
    /// Cancels any running search, waits for the previous probe task to finish, then starts a new
    /// search. If another call cancelled this one while it waited, it returns without searching.
    /// </summary>
    public async void VibeManSerch_Button()
    {
        bata_tmp.text = "";
        once_run = false;
        if(tokenSource != null)
        {
            tokenSource.Cancel ();
            tokenSource.Dispose();
            tokenSource = null;
        }
        
        tokenSource = new CancellationTokenSource ();
        CancellationToken token = tokenSource.Token;
        //キャンセルした探索が今のポートを終えるまで待つ(同じフィールドとポートを共有しない)
        await searchTask;
        if(token.IsCancellationRequested)
        {
            return;
        }
        
        // Cleared here so a device found earlier does not make the new search skip every port.
        vibeFoundFlag = 0;
        VibeManSerch(token);
        
    }

    //vibemanを検索する(側面：複数デバイスが繋がっていると動かない)
    async void VibeManSerch (CancellationToken cancelToken)
    {
        // Turns the spinner on. The finally block below turns it off.
        Image_Rotation.START_ROTATION_FLAG = true;
        // Captured on the main thread, because code after the ConfigureAwait(false) await may run
        // on a worker thread, and UI updates are posted back to this context.
        SynchronizationContext main_thread = SynchronizationContext.Current;
        Debug.Log("Run");
        List<string> _portList = new List<string>();
        string[] _portNames = SerialPort.GetPortNames();

        _portList.AddRange(_portNames);
        allnumber = _portList.Count;
        number = 0;
        _portname = "NotFound_VibeMan";
        // Releases the previously found port before the ports are opened again.
        if(VibemanState.vibe_port != null)
        {
            VibemanState.SelialPort_Close();
        }
        vibeman_ver = "";
        // Stored so a later search or port check can await this probe.
        await (searchTask = Task.Run(async() => 
        {
        foreach (string _portName in _portList)
        {
            if (cancelToken.IsCancellationRequested)
            {
                Debug.Log("Canceled");
                return;
            }
            if(vibeFoundFlag == 0)
            {
            // The \\.\ prefix is the Windows device path form, which also reaches ports numbered
            // above COM9.
            SerialPort port = new SerialPort(@"\\.\"+_portName, 9600, Parity.None, 8, StopBits.One); 
            try
            {
                port.Handshake = System.IO.Ports.Handshake.None; 
                // If a port sends nothing, ReadByte throws a timeout after 2 s. The catch logs it
                // and the second probe runs.
                port.ReadTimeout = 2000; 
                port.RtsEnable = true; 
                port.DtrEnable = true; 
                StringCoumt = 0;
                port.Open();
                // Reads up to 255 bytes and treats the fifth comma as a β1 device. For example,
                // "a,b,c,d,e," reaches five commas at byte 10.
                for(int i=0; i<255; i++)
                {
                    if((ushort)port.ReadByte() == ',')
                    {
                        StringCoumt++;
                    }
                    if(StringCoumt == 5)
                    {
                        Debug.Log("Arduino Find");
                        VibemanState.vibe_port = port;
                        // The found port keeps a 1 ms read timeout, so later reads on it return
                        // quickly.
                        port.ReadTimeout = 1; 
                        vibeFoundFlag = 1;
                        port.DiscardInBuffer();
                        _portname = _portName;
                        _portnum = number;
                        vibeman_ver = "01";
                        break;
                    }
                }
                // Clears leftover bytes so they are not read as the answer to the query below.
                port.DiscardInBuffer();
                port.DiscardOutBuffer();
            }
            catch(Exception e)
            {
                Debug.Log("Exception"+e);
                Debug.Log("Vibeman B1 Not Find ");
            }
            finally
            {
                Debug.Log("_portName" + _portName);
                Debug.Log("Vibeman B1 Not Find ");
            }
            //iamvibeman2が返ってくるか確認する(β1が見つかったポートには送らない)
            try
            {
                // After a β1 find, the loop exits and the port stays open, owned by
                // VibemanState.vibe_port.
                if(vibeFoundFlag == 1)
                {
                    break;
                }
                // Reuses the same SerialPort. If Open failed above, WriteLine on the closed port
                // throws and the catch logs it.
                port.Handshake = System.IO.Ports.Handshake.None; 
                port.ReadTimeout = 2000;
                port.WriteTimeout = 500;
                port.RtsEnable = true; 
                port.DtrEnable = true; 
                StringCoumt = 0;
                port.NewLine = "\n";
                await Task.Delay(1500);
                port.WriteLine("areyouvibeman");
                Debug.Log("write");
                // Expects "iamvibeman2-<ver>". For example, "iamvibeman2-08" sets the version to
                // "08" and shows 8ch. A reply without '-' throws on rls[1] and is caught.
                string rl = port.ReadLine();
                string[] rls = rl.Split('-');
                Debug.Log("rl" + rl);
                if(rls[0] == "iamvibeman2")
                {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;
                    port.ReadTimeout = 1; 
                    vibeFoundFlag = 1;
                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = rls[1];
                    break;
                }
                Debug.Log("read1");
                // A second line is read in case the first one was not the answer.
                rl = port.ReadLine();
                Debug.Log("rl" + rl);
                rls = rl.Split('-');
                if(rls[0] == "iamvibeman2")
                {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;
                    port.ReadTimeout = 1; 
                    vibeFoundFlag = 1;
                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = rls[1];
                    break;
                }
                Debug.Log("read2");
                port.DiscardInBuffer();
                port.DiscardOutBuffer();
                
            }
            catch(Exception e)
            {
                Debug.Log("Exception"+e);
            }
            finally
            {
                Debug.Log("vibefoundflag" + vibeFoundFlag);
                // Only a port that did not answer is closed. A found port is left open for
                // VibemanState.
                if(vibeFoundFlag == 0)
                {
                    if(port.IsOpen)
                    {
                        port.Close();
                        port.Dispose();
                    }
                }
                // Counts probed ports. _portnum records its value at the port where the device was
                // found.
                number++;
            }
            }
        }
        })).ConfigureAwait(false);
        //キャンセルされた探索は結果・スピナー・トークンを後の探索に任せる
        if(cancelToken.IsCancellationRequested)
        {
            return;
        }
        try
        {
            // UI objects are touched only on the main thread, so the update is posted to the
            // captured context.
            main_thread.Post((_ => {
                if(_portname != "NotFound_VibeMan")
                {
                    if (vibeman_ver.Contains("1"))
                    {
                        image.sprite = null;
                        bata_tmp.text = "1ch";
                    }
                    else if (vibeman_ver.Contains("4"))
                    {
                        image.sprite = null;
                        bata_tmp.text = "4ch";
                    }
                    else if (vibeman_ver.Contains("8"))
                    {
                        image.sprite = null;
                        bata_tmp.text = "8ch";
                    }
                    else{
                        bata_tmp.text = "None";
                    }
                    Debug.Log("SetVibeManPort : " + vibeman_ver);
                }
                else
                {
                    image.sprite = null;
                    bata_tmp.text = "None";
                }
                com_dropdown_tmp.ClearOptions();
                // The dropdown is refilled with the probed port list. If nothing was found, the
                // sentinel is not in the list and IndexOf returns -1.
                com_dropdown_tmp.AddOptions(_portList);
                Debug.Log("_portList.IndexOf(_portname) " + _portList.IndexOf(_portname));
                Debug.Log("number " + (number-1));
                com_dropdown_tmp.value = _portList.IndexOf(_portname);
                comdropdownvalue = com_dropdown_tmp.value;
            }), null);

        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
        finally{
            once_run = true;//繰り返し実行を抑えるのに使用なしで複数回実行になる
            Image_Rotation.START_ROTATION_FLAG = false;
            // A cancelled search returned above, so the source disposed here is this search's own,
            // and a newer search's source is left alone.
            if(tokenSource != null)
            {
                tokenSource.Dispose();
                tokenSource = null;
            }
        }
        Image_Rotation.START_ROTATION_FLAG = false;
   }

    /// <summary>
    /// Reads one line from the port that raised the event and logs it.
    /// </summary>
    private static void DataReceivedHandler(
                        object sender,
                        SerialDataReceivedEventArgs e)
    {
        SerialPort spw = (SerialPort)sender;
        string data = spw.ReadLine();
        Debug.Log("data"+data);
    }

    private void Update()
    {
        // Pressing F starts a new search.
        if(Input.GetKeyUp(KeyCode.F))
        {
            Debug.Log("F");
            VibeManSerch_Button();
        }
            if(number_save!=number)
            {
                number_save = number;
            }
    }

    /// <summary>
    /// Cancels any running search and closes the found port. If no port was found, vibe_port is
    /// null and the resulting exception is caught and logged.
    /// </summary>
    void OnApplicationQuit()
    {
        if(tokenSource != null)
        {
            tokenSource.Cancel ();
            tokenSource.Dispose();
            tokenSource = null;
        }
        
        try
        {
        if(VibemanState.vibe_port.IsOpen)
        {
            VibemanState.vibe_port.Close();
            VibemanState.vibe_port.Dispose();
        }
        }
        catch(Exception e)
        {
            Debug.Log("error:" + e);
        }
    }

    public void DropDownValueChange()
    {
    }

    public void ToggleValueChange()
    {
       // Sets dropdown_value and enables the raycast image together, so both follow the saved
       // toggle state.
       if(toggle.isOn)
       {
           dropdown_value = 0;
           dropdown_raycastimage.enabled = true;
       }
       else
       {
          dropdown_value = 1; 
           dropdown_raycastimage.enabled = false;
       }
    }

    /// <summary>
    /// Cancels a running search, then checks only the port shown in the dropdown caption.
    /// </summary>
    public void COMport_DropDownChange()
    {
        if(tokenSource != null)
        {
            tokenSource.Cancel ();
            tokenSource.Dispose();
            tokenSource = null;
        }
        ComIsVibeman(com_dropdown_tmp.captionText.text);
            comdropdownvalue = com_dropdown_tmp.value;
    }
    
    /// <summary>
    /// Runs the same two probes as the search, on a single port. The local _portname hides the
    /// static field, so only this check's result decides the label, and the static name keeps its
    /// last search value.
    /// </summary>
    async void ComIsVibeman(string _portName)
    {
        string _portname = "NotFound_VibeMan";
        SerialPort port = new SerialPort(@"\\.\"+_portName, 9600, Parity.None, 8, StopBits.One); 
            Image_Rotation.START_ROTATION_FLAG = true;
        //探索中ならそのポートが終わるまで待つ
        await searchTask;
        if(VibemanState.vibe_port != null)
        {
            VibemanState.SelialPort_Close();
            
        }
        vibeman_ver = "";
            
        //ポートの確認はUIを止めないよう別スレッドで行う
        await (searchTask = Task.Run(async() => 
        {
        try
        {
            port.Handshake = System.IO.Ports.Handshake.None; 
            port.ReadTimeout = 2000; 
            port.RtsEnable = true; 
            port.DtrEnable = true; 
            StringCoumt = 0;
            port.Open();
                for(int i=0; i<255; i++)
                {
                    if((ushort)port.ReadByte() == ',')
                    {
                        StringCoumt++;
                    }
                    if(StringCoumt == 5)
                    {
                        Debug.Log("Arduino Find");
                        VibemanState.vibe_port = port;
                        port.ReadTimeout = 1; 
                        // The flag is only ever set here, never cleared.
                        vibeFoundFlag = 1;
                        port.DiscardInBuffer();
                        _portname = _portName;
                        _portnum = number;
                        vibeman_ver = "01";
                        break;
                    }
                }
                    port.DiscardInBuffer();
                    port.DiscardOutBuffer();
        }
        catch(Exception e)
        {
                Debug.Log("Exception"+e);
                Debug.Log("Vibeman B1 Not Find ");
        }
        finally
        {
                Debug.Log("_portName" + _portName);
                Debug.Log("Vibeman B1 Not Find ");
        }
        //iamvibeman2が返ってくるか確認する(β1が見つかったポートには送らない)
        try
        {
            // Skips the query when the β1 probe already matched.
            if(_portname != "NotFound_VibeMan")
            {
                return;
            }
            port.Handshake = System.IO.Ports.Handshake.None; 
            port.ReadTimeout = 2000; 
            port.WriteTimeout = 500;
            port.RtsEnable = true; 
            port.DtrEnable = true; 
            StringCoumt = 0;
            port.NewLine = "\n";
            await Task.Delay(1500);
                port.WriteLine("areyouvibeman");
                Debug.Log("write");
                string rl = port.ReadLine();
                string[] rls = rl.Split('-');
                Debug.Log("rl" + rl);
                if(rls[0] == "iamvibeman2")
                {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;
                    port.ReadTimeout = 1; 
                    vibeFoundFlag = 1;
                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = rls[1];
                }
                else{
                    Debug.Log("read1");
                    rl = port.ReadLine();
                    Debug.Log("rl" + rl);
                    rls = rl.Split('-');
                    if(rls[0] == "iamvibeman2")
                    {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;
                    port.ReadTimeout = 1; 
                    vibeFoundFlag = 1;
                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = rls[1];
                    }
                    Debug.Log("read2");
                }
                   port.DiscardInBuffer();
                    port.DiscardOutBuffer();
        }
        catch(Exception e)
        {
                Debug.Log("Exception"+e);
        }
        finally{
            Debug.Log("vibefoundflag" + vibeFoundFlag);
        }
        }));
        // There is no ConfigureAwait(false) here, so the code resumes on Unity's main-thread
        // context and updates the UI directly.
        try
        {
            if(_portname != "NotFound_VibeMan")
            {
                if (vibeman_ver.Contains("1"))
                {
                    image.sprite = null;
                    bata_tmp.text = "1ch";
                }
                else if (vibeman_ver.Contains("4"))
                {
                    image.sprite = null;
                    bata_tmp.text = "4ch";
                }
                else if (vibeman_ver.Contains("8"))
                {
                    image.sprite = null;
                    bata_tmp.text = "8ch";
                }
                else{
                    bata_tmp.text = "None";
                }
                Debug.Log("SetVibeManPort : " + vibeman_ver);
            }
            else
            {
                    image.sprite = null;
                    bata_tmp.text = "None";
                    // A port that did not answer is closed. A found port stays open as
                    // VibemanState.vibe_port.
                    if(port.IsOpen)
                    {
                        port.Close();
                        port.Dispose();
                    }
            }
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
        finally{
            once_run = true;//繰り返し実行を抑えるのに使用なしで複数回実行になる
            Image_Rotation.START_ROTATION_FLAG = false;
            // Records the selected index so a scene reload can restore it.
            comdropdownvalue = com_dropdown_tmp.value;
            Debug.Log(comdropdownvalue);
        }
   }
}
