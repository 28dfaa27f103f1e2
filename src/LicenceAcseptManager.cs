/*
 * Shows a licence canvas until a file in streaming assets records acceptance. Awake wires both
 * buttons first and then reads the file. Only a first line of exactly "OK" hides the canvas. Yes
 * writes "OK" followed by a timestamp and system details. No writes "No" and quits, so the canvas
 * appears again on the next launch.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LicenceAcseptManager : MonoBehaviour
{
    const string LicenceAcceptName = "LicenceAccept";

    [SerializeField]
    Canvas LicenceCanvas;

    [SerializeField]
    Button Y_Btn;
    [SerializeField]
    Button N_Btn;

    [SerializeField]
    AudioSource selectSE;

    static string LicencePath = Application.streamingAssetsPath + "\\" + LicenceAcceptName + ".txt";

    void Awake()
    {
        Y_Btn.onClick.AddListener(() =>
        {
            // The false argument overwrites the file instead of appending, so it only holds the
            // latest choice.
            StreamWriter sw = new StreamWriter(LicencePath, false);
            sw.WriteLine("OK");
            sw.WriteLine("Date:" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            sw.WriteLine("UserName:" + System.Environment.UserName);
            sw.WriteLine("Host:" + System.Environment.MachineName);
            sw.WriteLine("OS:" + SystemInfo.operatingSystem);
            sw.WriteLine("CPU:" + SystemInfo.processorType);
            sw.WriteLine("GPU:" + SystemInfo.graphicsDeviceName);
            sw.WriteLine("GPU_API:" + SystemInfo.graphicsDeviceType);
            sw.WriteLine("Memory:" + SystemInfo.systemMemorySize + "MB");
            sw.Close();

            LicenceCanvas.enabled = false;

            selectSE.Play();
        });

        N_Btn.onClick.AddListener(() =>
        {
            StreamWriter sw = new StreamWriter(LicencePath, false);
            sw.WriteLine("No");
            sw.Close();

            Application.Quit();

            selectSE.Play();
        });

        if (File.Exists(LicencePath))
        {
            using (StreamReader sr = new StreamReader(LicencePath))
            {
                // An empty file gives a null first line, and a first line of "No" also fails this
                // test; both keep the canvas shown.
                if (sr.ReadLine() != "OK")
                {
                    LicenceCanvas.enabled = true;
                }
                else
                {
                    LicenceCanvas.enabled = false;
                }
            }
        }
        else
        {
            LicenceCanvas.enabled = true;
        }
    }
}
