/*
 * Finds which serial port the device is on and sets up the UI to match. A search probes every port
 * on a worker thread. It first listens for comma-separated data (β1), then sends "areyouvibeman"
 * and waits for a reply starting "iamvibeman2" (β2). The matched port goes into the static
 * VibemanState.vibe_port, and the version, the chosen work option and the port index stay in
 * static fields, so a reloaded scene rebuilds the UI in Start without searching again. A new
 * search, or a single-port check from the COM dropdown, cancels the running search and awaits
 * searchTask before it touches any port.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

public class VibemanManager_20200826 : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text_tmp;

    /// <summary>
    /// StringCoumt counts the commas read while probing a port. vibeFoundFlag turns 1 when a port
    /// matches, and the search loop then skips the remaining ports.
    /// </summary>
    private int StringCoumt, vibeFoundFlag;
    /// <summary>
    /// number counts the ports probed in the current search and is written on the worker thread.
    /// allnumber holds the port count taken when the search starts.
    /// </summary>
    private int number, number_save, allnumber;
    /// <summary>
    /// Name of the matched port, or "NotFound_VibeMan" while nothing has matched; the UI step
    /// compares against that text.
    /// </summary>
    private static string _portname;
    private static int _portnum; 
    /// <summary>
    /// False until a search or a check finishes. Start takes the first-run path, which also creates
    /// the vibeman_states object, only while this is false.
    /// </summary>
    private static bool once_run = false;

    /// <summary>
    /// Vibration time in milliseconds. ChangeTimeValue changes it in steps and shows it with an
    /// "ms" suffix.
    /// </summary>
    public static int vibe_time = 200;
    [SerializeField]
    private TextMeshProUGUI time_tmp;
    [SerializeField]
    private TMPro.TMP_Dropdown work_dropdown_tmp;

    /// <summary>
    /// Work options offered for each device version; only the β2 list has an entry at index 1.
    /// </summary>
    List<string> dropdown_list_B1 = new List<string>(1) { "β1 + 振動まくら" };
    List<string> dropdown_list_B2 = new List<string>(2) { "β2 + 振動まくら", "β2 + スイッチ機器(任意時間)" };
    /// <summary>
    /// Selected work option, kept static so Start can restore it after a scene reload.
    /// </summary>
    public static int dropdown_value;
    [SerializeField]
    private Image dropdown_raycastimage;
    [SerializeField]
    private TextMeshProUGUI bata_tmp;
    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite b1_sprite;
    [SerializeField]
    private Sprite b2_sprite;

    [SerializeField]
    private TMPro.TMP_Dropdown com_dropdown_tmp;
    /// <summary>
    /// Selected COM dropdown index, also restored by Start.
    /// </summary>
    public static int comdropdownvalue;
    /// <summary>
    /// Holds "β1" or "β2", or "" when no device matched. It is written on the worker thread and
    /// read by the UI code and by Start.
    /// </summary>
    private static string vibeman_ver = "";
    /// <summary>
    /// Source of the running search's token. It is set to null once cancelled or finished, so the
    /// next call finds nothing to cancel.
    /// </summary>
    private CancellationTokenSource tokenSource;
    /// <summary>
    /// The task of the last search or single-port check. Static, so a copy of the scene started
    /// later also waits for it.
    /// </summary>
    private static Task searchTask = Task.CompletedTask;
    

    /// <summary>
    /// On the first run this fills the COM list, disables the work list and searches. On later
    /// runs, such as after a scene reload, it rebuilds both lists from the static fields instead of
    /// searching.
    /// </summary>
    void Start()
    {
        if (once_run == false)
        {
            // The finally below starts the search even if creating the object or filling the lists
            // throws.
            try
            {
                Instantiate(vibeman_states, transform.position, transform.rotation);
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.interactable = false;
                com_dropdown_tmp.ClearOptions();
                foreach (string port_name in SerialPort.GetPortNames())
                {
                    com_dropdown_tmp.options.Add(new TMP_Dropdown.OptionData(port_name));
                }
                com_dropdown_tmp.value = 0;
            }
            finally
            {
                VibeManSerch_Button();
            }
        }
        else
        {
            // The stored version picks the sprite and the work options; a value other than these
            // three leaves them untouched.
            switch (vibeman_ver)
            {
                case "β1":
                    image.sprite = b1_sprite;
                    work_dropdown_tmp.ClearOptions();
                    work_dropdown_tmp.AddOptions(dropdown_list_B1);
                    work_dropdown_tmp.interactable = true;
                    break;
                case "β2":
                    image.sprite = b2_sprite;
                    work_dropdown_tmp.ClearOptions();
                    work_dropdown_tmp.AddOptions(dropdown_list_B2);
                    work_dropdown_tmp.interactable = true;
                    break;
                case "":
                    bata_tmp.text = "None";
                    work_dropdown_tmp.ClearOptions();
                    work_dropdown_tmp.interactable = false;
                    break;
            }
            // The stored indices are applied to freshly built lists, so the COM index points at
            // whichever port now sits at that position.
            work_dropdown_tmp.value = dropdown_value;
            com_dropdown_tmp.ClearOptions();
            foreach (string port_name in SerialPort.GetPortNames())
            {
                com_dropdown_tmp.options.Add(new TMP_Dropdown.OptionData(port_name));
            }
            com_dropdown_tmp.value = comdropdownvalue;
        }

        if (time_tmp != null)
        {
            // A step of 0 only refreshes the label with the current time.
            ChangeTimeValue(0);
        }
    }

    /// <summary>
    /// Adds value to vibe_time and shows the result. Only a negative step from exactly 0 is
    /// dropped: 0 with -100 stays 0, and 200 with -100 gives 100.
    /// </summary>
    public void ChangeTimeValue(int value)
    {
        if (vibe_time == 0 && value < 0)
        {
            value = 0;
        }
        vibe_time += value;
        time_tmp.text = vibe_time.ToString() + "ms";
    }

    public async void VibeManSerch_Button()
    {
        bata_tmp.text = "";
        // Until this search finishes, a scene reload takes the first-run path in Start again.
        once_run = false;
         
        // Cancel-token gets existed => [Cancel] then [delete]
        if (this.tokenSource != null)
        {
            this.tokenSource.Cancel();
            this.tokenSource.Dispose();
            this.tokenSource = null;
        }

        // Cancel-token gets deleted => [generate]
        this.tokenSource = new CancellationTokenSource();
        var cancelToken = this.tokenSource.Token;

        // A cancelled search first finishes the port it is probing. It is waited for, so the two
        // never share the fields below or a port. A later press cancels this wait too.
        await searchTask;
        if (cancelToken.IsCancellationRequested)
        {
            return;
        }

        // This is the only place the flag is cleared, so the new search probes ports again.
        vibeFoundFlag = 0;
        
        // Not awaited: VibemanSerch is async void, so this method returns once the search reaches
        // its first await.
        VibemanSerch(cancelToken);
    }

    // 任意のポートから「areyouvibeman文字列に対し、iamvibeman2　を取得した場合」と
    // カンマ区切りのデータを受信した場合とを探索するスレッド
    private async void VibemanSerch(CancellationToken cancelToken)
    {
        // Raises the flag that Image_Rotation reads; the finally block after the search lowers it.
        Image_Rotation.START_ROTATION_FLAG = true;

        // Captured while still on the main thread, where every caller runs. The results are later
        // posted back through it, because the await below uses ConfigureAwait(false).
        SynchronizationContext main_thread = SynchronizationContext.Current;

        Debug.Log("Run");

        List<string> _portList = new List<string>();

        // The names are read once. Ports that appear later are not probed, and this same list
        // later refills the COM dropdown.
        _portList.AddRange(SerialPort.GetPortNames());
        allnumber = _portList.Count;

        number = 0;

        // Stays this text unless a probe matches.
        _portname = "NotFound_VibeMan";

        // The port from an earlier match is closed first, so it can be opened again here if the
        // device is still on it.
        if (VibemanState.vibe_port != null)
        {
            VibemanState.SelialPort_Close();
        }

        vibeman_ver = "";       

		// searchTask is assigned before the await, so a press or COM check that starts during the
		// search waits for this task.
		await (searchTask = Task.Run(async () =>
        {
            foreach (string _portName in _portList)
            {
                // Cancellation is seen only between ports; a port already being probed runs both
                // checks to the end first.
                if (cancelToken.IsCancellationRequested)
                {
                    Debug.Log("Canceled");
                    return;
                }

                // if vibeFoundFlag == 0 (初期値) → if 文の中に処理をさせる。ビープマン扱いのCOM発見で vibeFoundFlag = 1 に再格納したら、以降のポートは処理しない
                if (vibeFoundFlag == 0)
                {
                    // Opens at 9600 baud, 8 data bits, no parity and one stop bit. The "\\.\"
                    // prefix is the Windows device path form of the port name.
                    SerialPort port = new SerialPort("\\\\.\\" + _portName, 9600, Parity.None, dataBits: 8, StopBits.One);
                    try
                    {
                        port.Handshake = Handshake.None;
                        // Each ReadByte below waits up to 2000 ms. A silent port throws a
                        // TimeoutException into the catch, so this probe can cost about 2 s per
                        // port.
                        port.ReadTimeout = 2000;
                        port.RtsEnable = true;
                        port.DtrEnable = true;
                        StringCoumt = 0;
                        port.Open();
                        // β1 test: reads at most 255 bytes and matches once 5 commas have arrived,
                        // e.g. the stream "1,2,3,4,5,6" matches at the fifth comma.
                        for (int i = 0; i < 255; i++)
                        {
                            if ((char)port.ReadByte() == ',')
                            {
                                StringCoumt++;
                            }
                            if (StringCoumt == 5)
                            {
                                Debug.Log("Arduino Find");
                                // On a match the open port is handed to VibemanState with a 1 ms
                                // read timeout, and the input gathered during the probe is
                                // discarded.
                                VibemanState.vibe_port = port;
                                port.ReadTimeout = 1;
                                vibeFoundFlag = 1;
                                port.DiscardInBuffer();
                                _portname = _portName;
                                // number is this port's position in _portList, because it goes up
                                // once per probed port.
                                _portnum = number;
                                vibeman_ver = "β1";
                                break;
                            }
                        }
                        //開いているシリアルポートから不要な文字を削除します
                        port.DiscardInBuffer();
                        port.DiscardOutBuffer();
                    }
                    catch (Exception error)
                    {
                        // A failed Open or a read timeout ends up here, and the same port object
                        // then goes on to the β2 check below.
                        Debug.Log("Exception" + error);
                        Debug.Log("Vibeman B1 Not Find ");
                    }
                    finally
                    {
                        Debug.Log("_portName" + _portName);
                        Debug.Log("Vibeman B1 Not Find ");
                    }
                    // β2 check on the port opened above. If Open failed, the write throws and the
                    // port is skipped. A β1 hit skips it, so the found port keeps its 1 ms timeout.
                    try
                    {
                        if (vibeFoundFlag == 1)
                        {
                            // return leaves the whole Task.Run lambda, not just this port, so no
                            // later port is probed. The finally still runs and counts the port.
                            return;
                        }
                        port.Handshake = Handshake.None;
                        port.ReadTimeout = 2000;
                        port.WriteTimeout = 500; // 書き込みタイムアウト時間を500msに設定
                        port.RtsEnable = true;
                        port.DtrEnable = true;
                        StringCoumt = 0;
                        // ReadLine below splits lines on "\n", and WriteLine ends the query with
                        // it.
                        port.NewLine = "\n";
                        // Waits 1 s on the worker side before sending the query.
                        await Task.Delay(1000);
                        port.WriteLine("areyouvibeman");
                        Debug.Log("write");
                        

                        string rl = port.ReadLine();
                        // The first '-'-separated part of the reply must be "iamvibeman2":
                        // "iamvibeman2-x" and "iamvibeman2" both match, while "iamvibeman" does
                        // not.
                        string[] access = rl.Split('-');
                        Debug.Log("rl" + rl);

                        if ( access[0] == "iamvibeman2" )
                        {
                            Debug.Log("Arduino Find");
                            VibemanState.vibe_port = port;
                            port.ReadTimeout = 1;
                            vibeFoundFlag = 1;
                            _portname = _portName;
                            _portnum = number;
                            vibeman_ver = "β2";
                            return;
                        }
                        // If the first line does not match, for example because it is leftover
                        // comma data, one more read of up to 2000 ms is tried before the port is
                        // given up.
                        Debug.Log("read1");
                        rl = port.ReadLine();
                        Debug.Log("rl" + rl);

                        string[] access2 = rl.Split('-');
                        if (access2[0] == "iamvibeman2")
                        {
                            Debug.Log("Arduino Find");
                            VibemanState.vibe_port = port;
                            port.ReadTimeout = 1;
                            vibeFoundFlag = 1;
                            _portname = _portName;
                            _portnum = number;
                            vibeman_ver = "β2";
                            return;
                        }
                        Debug.Log("read2");

                        //開いているシリアルポートから不要な文字を削除します
                        port.DiscardInBuffer();
                        port.DiscardOutBuffer();
                    }
                    catch (Exception error)
                    {
                        // Write timeouts (500 ms), read timeouts and writes to a port that never
                        // opened all land here and are only logged.
                        Debug.Log("Exception" + error);
                    }
                    finally
                    {
                        Debug.Log("vibefoundflag" + vibeFoundFlag);
                        // 該当していないポートは閉じる
                        if (vibeFoundFlag == 0 && port.IsOpen)
                        {
                            port.Close();
                            port.Dispose();
                        }
                        // Counts every probed port, matched or failed, so number stays equal to
                        // the next port's index.
                        number++;
                    }
                }
            }
        })).ConfigureAwait(false);
        // A cancelled search leaves the result, the spinner and the token source to the search or
        // check that cancelled it.
        if (cancelToken.IsCancellationRequested)
        {
            return;
        }
        // After ConfigureAwait(false) this may run on a pool thread, so UI changes are posted to
        // the captured main-thread context. The catch only sees failures of posting itself,
        // because the delegate runs later on the main thread.
        try
        {
            // 探索スレッドが完了したところから、メインスレッドに対して処理結果を投げる
            main_thread.Post(_ =>
            {                
                // _portname and vibeman_ver are set together on a match, so this branch sees "β1"
                // or "β2".
                if (_portname != "NotFound_VibeMan")
                {
                    switch (vibeman_ver)
                    {
                        case "β1":
                            image.sprite = b1_sprite;
                            work_dropdown_tmp.ClearOptions();
                            work_dropdown_tmp.AddOptions(dropdown_list_B1);
                            work_dropdown_tmp.interactable = true;
                            break;
                        case "β2":
                            image.sprite = b2_sprite; 
                            work_dropdown_tmp.ClearOptions();
                            work_dropdown_tmp.AddOptions(dropdown_list_B2);
                            work_dropdown_tmp.interactable = true;
                            break;
                        case "":
                            bata_tmp.text = "None";
                            work_dropdown_tmp.ClearOptions();
                            work_dropdown_tmp.interactable = false;
                            break;
                    }
                    Debug.Log("SetVibeManPort : " + vibeman_ver);
                }
                else　// β1 も β2 もない
                {
                    image.sprite = null;
                    bata_tmp.text = "None";
                    work_dropdown_tmp.ClearOptions();
                    work_dropdown_tmp.interactable = false;
                }

                // port リストと comdropdownvalue をリセットする
                com_dropdown_tmp.ClearOptions();
                // The dropdown is refilled from the list that was probed, so its indices match
                // _portList.
                com_dropdown_tmp.AddOptions(_portList);
                Debug.Log("_portList.IndexOf(_portname) " + _portList.IndexOf(_portname));
                Debug.Log("number " + (number - 1));
                // IndexOf returns -1 when nothing matched, because "NotFound_VibeMan" is not in
                // the list. comdropdownvalue is then read back from the dropdown after the
                // assignment.
                com_dropdown_tmp.value = _portList.IndexOf(_portname);
                comdropdownvalue = com_dropdown_tmp.value;
            }, null);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        finally
        {
            // These run on whichever thread resumed the search, possibly before the posted UI
            // update has run.
            once_run = true;

            Image_Rotation.START_ROTATION_FLAG = false; 
            
            // Cancel-token gets existed => [delete]
            if (this.tokenSource != null)
            {
                // Only a search that was not cancelled reaches this point, so this is still its
                // own token source.
                this.tokenSource.Dispose();
                this.tokenSource = null;
            }           
        }
        Image_Rotation.START_ROTATION_FLAG = false;
    }

    /// <summary>
    /// Reads one line from the port that raised the event and logs it. ReadLine blocks until a
    /// newline arrives or the port's read timeout expires.
    /// </summary>
    private static void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
    {
        SerialPort sp = (SerialPort)sender;
        string inData = sp.ReadLine();
        Debug.Log("data" + inData);
    }

    private void Update()
    {
        // Releasing F starts a new search and cancels any running one, just like the search
        // button.
        if (Input.GetKeyUp(KeyCode.F))
        {
            Debug.Log("F");
            VibeManSerch_Button();
        }
        // Copies number, which the worker thread writes, into number_save once per frame.
        if (number_save != number)
        {
            number_save = number;
        }
    }

    private void OnApplicationQuit()
    {
        if (this.tokenSource != null)
        {
            this.tokenSource.Cancel();
            this.tokenSource.Dispose();
            this.tokenSource = null;
        }
        
        try
        {
            // If no port was ever matched, vibe_port is null and this line throws; the catch logs
            // it.
            if (VibemanState.vibe_port.IsOpen)
            {
                VibemanState.vibe_port.Close();
                VibemanState.vibe_port.Dispose();
            }
        }
        catch (System.Exception error)
        {
            Debug.Log("error:" + error);
        }
    }

    public void DropDownValueChange()
    {
        dropdown_value = work_dropdown_tmp.value;
        // Index 1 exists only in the β2 list, as the switch-device entry. Selecting it disables
        // the raycast Image component, and any other entry enables it.
        if (work_dropdown_tmp.value == 1)
        {
            dropdown_raycastimage.enabled = false;
        }
        else
        {
            dropdown_raycastimage.enabled = true;
        }
    }

    public void COMport_DropDownChange()
    {
        // Cancels a running search. That search stops after its current port, and ComIsVibeman
        // waits for it through searchTask.
        if (this.tokenSource != null)
        {
            this.tokenSource.Cancel();
            this.tokenSource.Dispose();
            this.tokenSource = null;
        }

        // The caption text is the chosen port name, since the options are port names.
        ComIsVibeman(com_dropdown_tmp.captionText.text);
        // Stored at once; ComIsVibeman stores the dropdown index again when its check ends.
        comdropdownvalue = com_dropdown_tmp.value;
    }


    /// <summary>
    /// Runs the same β1 and β2 checks for one port on a worker thread, after a search still probing
    /// has finished its port. After the await it resumes on Unity's main context, so the UI is
    /// updated directly.
    /// </summary>
    private async void ComIsVibeman(string _portName)
    {
        // This local hides the static _portname, so a single-port check leaves the search's result
        // field as it is and decides found or not found from this local alone.
        string _portname = "NotFound_VibeMan";
        // Created here but only opened inside the worker task, after searchTask completes.
        SerialPort port = new SerialPort("\\\\.\\" + _portName, 9600, Parity.None, dataBits: 8, StopBits.One);
        Image_Rotation.START_ROTATION_FLAG = true;
        // No token is checked: a cancelled search finishes its current port, then this check goes
        // ahead.
        await searchTask;

        // Closes the previously matched port, even when it is the one about to be checked, so this
        // check can open it again.
        if (VibemanState.vibe_port != null)
        {
            VibemanState.SelialPort_Close();
        }

        vibeman_ver = "";
        // The checks run on a worker thread, so their blocking reads don't hold the UI.
        await (searchTask = Task.Run(async () =>
        {
        try
        {
            port.Handshake = Handshake.None;
            port.ReadTimeout = 2000;
            port.RtsEnable = true;
            port.DtrEnable = true;
            StringCoumt = 0;
            // Runs the same β1 test as the search: up to 255 bytes, each read waiting up to 2000
            // ms, with a match at the fifth comma.
            port.Open();
            for (int i = 0; i < 255; i++)
            {
                if ((char)port.ReadByte() == ',')
                {
                    StringCoumt++;
                }
                if (StringCoumt == 5)
                {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;
                    port.ReadTimeout = 1;
                    // Sets the flag shared with the search; only VibeManSerch_Button clears it.
                    vibeFoundFlag = 1;
                    port.DiscardInBuffer();
                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = "β1";
                    break;
                }
            }
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
        }
        catch (Exception error)
        {
            Debug.Log("Exception" + error);
            Debug.Log("Vibeman B1 Not Find ");
        }
        finally
        {
            Debug.Log("_portName" + _portName);
            Debug.Log("Vibeman B1 Not Find ");
        }
        try
        {
            // A β1 hit skips the β2 check, so the found port keeps its 1 ms timeout.
            if (_portname != "NotFound_VibeMan")
            {
                // return leaves the worker lambda and skips the β2 query.
                return;
            }
            port.Handshake = Handshake.None;
            port.ReadTimeout = 2000;
            port.WriteTimeout = 500; // 書き込みタイムアウト時間を500msに設定

            port.RtsEnable = true;
            port.DtrEnable = true;
            StringCoumt = 0;
            port.NewLine = "\n";
            await Task.Delay(1000);
            port.WriteLine("areyouvibeman");
            Debug.Log("write");

            string rl = port.ReadLine();
            string[] access = rl.Split('-');
            Debug.Log("rl" + rl);
            // Uses the same reply rule as the search: the first '-' part must be "iamvibeman2",
            // and a second read of up to 2000 ms follows if the first line does not match.
            if (access[0] == "iamvibeman2")
            {
                Debug.Log("Arduino Find");
                VibemanState.vibe_port = port;
                port.ReadTimeout = 1;
                vibeFoundFlag = 1;
                _portname = _portName;
                _portnum = number;
                vibeman_ver = "β2";
            }    
            else
            {
                Debug.Log("read1");
                rl = port.ReadLine();
                Debug.Log("rl" + rl);

                string[] access2 = rl.Split('-');
                if (access2[0] == "iamvibeman2")
                {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;
                    port.ReadTimeout = 1;
                    vibeFoundFlag = 1;
                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = "β2";
                }
                Debug.Log("read2");
            }

            port.DiscardInBuffer();
            port.DiscardOutBuffer();
        }
        catch (Exception error)
        {
            Debug.Log("Exception" + error);
        }
        finally
        {
            Debug.Log("vibefoundflag" + vibeFoundFlag);
        }
        }));

        try
        {
            // Back on the main context here, so the UI is updated directly; the local _portname
            // tells whether either check matched.
            if (_portname != "NotFound_VibeMan")
            {
                switch (vibeman_ver)
                {
                    case "β1":
                        image.sprite = b1_sprite;
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.interactable = true;
                        work_dropdown_tmp.AddOptions(dropdown_list_B1);
                        break;
                    case "β2":
                        image.sprite = b2_sprite;
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.interactable = true;
                        work_dropdown_tmp.AddOptions(dropdown_list_B2);
                        break;
                    case "":
                        bata_tmp.text = "None";
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.interactable = false;
                        break;
                }
                Debug.Log("SetVibeManPort : " + vibeman_ver);
            }
            else
            {
                image.sprite = null;
                bata_tmp.text = "None";
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.interactable = false;
                // An unmatched port is closed here on the main thread, not in the worker.
                if (port.IsOpen)
                {
                    port.Close();
                    port.Dispose();
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        finally
        {
            // once_run becomes true even when nothing matched, so a later Start restores the UI
            // from the static fields instead of searching.
            once_run = true;
            Image_Rotation.START_ROTATION_FLAG = false;

            // Stores the dropdown's current index, which a scene reload restores.
            comdropdownvalue = com_dropdown_tmp.value;
            Debug.Log(comdropdownvalue);
        }
    }

    /// <summary>
    /// Object that Start creates once, on the first run.
    /// </summary>
    [SerializeField]
    private GameObject vibeman_states;
    private static GameObject VibeMan_Stats;

   
}
