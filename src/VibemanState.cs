/*
 * Holds the matched serial port in the static vibe_port and offers static helpers to send to it,
 * open it and close it; each helper logs errors instead of throwing. The component keeps itself
 * across scene loads with DontDestroyOnLoad and closes the port on quit. Pressing Space sends the
 * current command.
 */
using UnityEngine;
using System;
using System.IO.Ports;

public class VibemanState : MonoBehaviour
{
    public static SerialPort vibe_port;

    void Start()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// arduinoの設定システムにシリアル諸々の信号を送信します。
    /// </summary>
    public static void Write_Messeage(string message)
    {
        // The message argument is replaced. Work option 0 of VibemanManager_20210716 sends "9",
        // and any other option sends "8:2:" plus its vibration time, so 200 gives "8:2:200".
        if (VibemanManager_20210716.dropdown_value == 0)
        {
            message = "9";
        }
        else
        {
            message = "8:2:" + VibemanManager_20210716.vibe_time;
        }

        try
        {
            // WriteLine ends the message with the port's NewLine. A null or closed port throws,
            // and the error is logged.
            vibe_port.WriteLine(message);
        }

        catch (Exception error)
        {
            Debug.Log("Error" + error);
        }
    }

    /// <summary>
    /// arduinoとのシリアル通信を閉じます
    /// </summary>
    public static void SelialPort_Close()
    {
        try
        {
            // Closes only an open port; a null vibe_port throws at this check, and the error is
            // logged.
            if (vibe_port.IsOpen)
            {                
                vibe_port.Close();
                vibe_port.Dispose();
            }
        }
        catch (Exception error)
        {
            Debug.Log("error:" + error);
        }
    }

    /// <summary>
    /// arduinoとのシリアル通信を開始します
    /// </summary>
    public static void SelialPort_Open()
    {
        try
        {
            // Does nothing if the port is already open; a null vibe_port throws, and the error is
            // logged.
            if (!vibe_port.IsOpen)
            {
                vibe_port.Open();
            }
        }
        catch(Exception error)
        {
            Debug.Log("error:" + error);
        }
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Write_Messeage replaces this "9" with the text for the selected work option.
            Write_Messeage("9");
        }
    }


    private void OnApplicationQuit()
    {
        SelialPort_Close();
    }
}
