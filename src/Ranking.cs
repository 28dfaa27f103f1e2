/*
 * Reads the saved result records, shows the most recent score and time, and ranks the top three
 * scores from highest down. Start loads the first column of each CSV line into Data, where each
 * even index holds a score and the next odd index holds that record's time, then calls
 * TimeRanking. Ranking swaps scores in place in Data but leaves the times where they are, and
 * tracks each score's time index in num instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Text;
using TMPro;

public class Ranking : MonoBehaviour
{

    List<string> Data = new List<string>();

    private TextMeshProUGUI Scoreresult;
    private TextMeshProUGUI Timeresult;
    private Text Timerank1;
    private Text Timerank2;
    private Text Timerank3;
    public GameObject ScoreResult;
    public GameObject TimeResultScore;
    public GameObject first;
    public GameObject second;
    public GameObject third;

    /// <summary>
    /// After Start, i holds the number of lines read, and TimeRanking uses it as the length of
    /// Data.
    /// </summary>
    int i = 0;
    int j = 0;
    int k = 0;
    int l = 0;
    int num1 = 0;
    int num2 = 0;
    int numchange = 0;
    /// <summary>
    /// num[j] is the Data index of the time that belongs to the score now stored at Data[2*j].
    /// </summary>
    int[] num;
    string str;
    string strnum;

    public static string nowscore;        //現在のスコア
    public static string nowscore_time;   //現在のスコアの時刻
    public static string bestscore;       //ベストスコア
    public static string bestscore_time;  //ベストスコアの時刻

    void Start()
    {

        Scoreresult = ScoreResult.GetComponent<TextMeshProUGUI>();
        Timeresult = TimeResultScore.GetComponent<TextMeshProUGUI>();
        Timerank1 = first.GetComponent<Text>();
        Timerank2 = second.GetComponent<Text>();
        Timerank3 = third.GetComponent<Text>();
        StreamReader sr = new StreamReader (Application.dataPath + "/../YOUR_RECORD/saveData.csv", Encoding.GetEncoding("UTF-8"));
        while (sr.Peek() != -1)
        {
            // Only the first comma field of each line is kept, so each line becomes one Data
            // entry.
            string[] data = sr.ReadLine().Split(',');
            Data.Add(data[0]);
            Debug.Log("S[" + i.ToString() + "]" + data[0]);
            i++;
        }
        num = new int[i / 2];
        for (j = 0; j < (i / 2); j++)
        {
            // Before sorting, each score's time is on the next line; for example, pair 2 has its
            // score at index 4 and its time at 5.
            num[j] = (2 * j) + 1;
        }
        sr.Close();

        TimeRanking();

    }

    //3位まで集計する
    void TimeRanking()
    {
        // The last two lines are taken as the current result, before any reordering.
        str = Data[i - 2];
        strnum = Data[i - 1];
        Scoreresult.text = " :  " + str;
        Timeresult.text = " : " + strnum;
        nowscore = str;
        nowscore_time = strnum;
        if (i == 2)
        {
            str = Data[0];
            strnum = Data[1];
            Timerank1.text = "1st : " + str + " " + strnum;
            Timerank2.text = "2nd : 0 00/00 00:00";
            Timerank3.text = "3rd : 0 00/00 00:00";
            bestscore = str;
            bestscore_time = strnum;
        }
        else if (i == 4)
        {
            float score1 = float.Parse(Data[0]);
            num1 = num[0];
            float score2 = float.Parse(Data[2]);
            num2 = num[1];
            // The strict comparison keeps the earlier record first on a tie.
            if (score1 < score2)
            {
                Data[2] = score1.ToString();
                num[1] = num1;
                score1 = score2;
                num1 = num2;
            }
            // Scores written back pass through float.ToString, so a saved 10.50 shows as 10.5.
            Data[0] = score1.ToString();
            num[0] = num1;
            str = Data[0];
            strnum = Data[num[0]];
            Timerank1.text = "1st : " + str + " " + strnum;
            bestscore = str;
            bestscore_time = strnum;
            str = Data[2];
            strnum = Data[num[1]];
            Timerank2.text = "2nd : " + str + " " + strnum;
            Timerank3.text = "3rd : 0 00/00 00:00";
        }
        else
        {
            for (j = 0; j < 3; j++)
            {
                float score = float.Parse(Data[2 * j]);
                num1 = num[j];
                Debug.Log(score);
                // Selection step that scans later scores and swaps any higher one into position j,
                // carrying its time index with it; for example, scores 5, 9, 7 end as 9, 7, 5 with
                // times from indices 3, 5, 1.
                for (k = 2 * (j + 1); k < i; k += 2)
                {

                    float score1 = float.Parse(Data[k]);
                    num2 = num[k / 2];
                    if (score < score1)
                    {
                        Data[k] = score.ToString();
                        num[k / 2] = num1;
                        score = score1;
                        num1 = num2;
                    }

                }
                Data[2 * j] = score.ToString();
                num[j] = num1;
            }
            str = Data[0];
            strnum = Data[num[0]];
            Timerank1.text = "1st : " + str + " " + strnum;
            bestscore = str;
            bestscore_time = strnum;
            str = Data[2];
            strnum = Data[num[1]];
            Timerank2.text = "2nd : " + str + " " + strnum;
            str = Data[4];
            strnum = Data[num[2]];
            Timerank3.text = "3rd : " + str + " " + strnum;
            for (k = 0; k < i; k++)
            {
                Debug.Log("E[" + k.ToString() + "]" + Data[k]);
            }

        }


    }
    void Update()
    {

    }
}
