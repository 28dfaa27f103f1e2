/*
 * Sends the current month, day and time as a form field to a remote logging page on Start. A
 * static flag, set once the request completes, stops instances started later from sending again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アクセスログをとる
/// </summary>
public class AccessLogChecker : MonoBehaviour
{

    string day;
    public static bool once;
    // Use this for initialization
    void Start()
    {
        day = System.DateTime.Now.ToString("MM/dd HH:mm");
        if (!once)
        {
            StartCoroutine("Conect");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    private IEnumerator Conect()
    {
        string url = "https://access-log.example/game/game04_access.php";
        WWWForm send = new WWWForm();
        send.AddField("day", day);
        WWW request = new WWW(url, send);
        yield return request;
        // If the object is destroyed before the request finishes, the coroutine stops and the flag
        // stays false.
        once = true;
    }

}
