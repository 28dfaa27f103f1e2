/*
 * Downloads a ranking CSV once, sorts it by score, and shows the top entries along with the
 * player's current and best ranks. WorldRankingButton toggles the canvas and arms world_flag.
 * Update then runs Action (a blocking download and the parse into the flat list d), ScoreRank,
 * Myscore and RankingText, all in the same frame, because each step sets the flag that the next
 * check reads. Load_flag stays true afterwards, so the download, parse and panel creation happen
 * only once per component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Text;
using System.Net;
using System.IO;

public class worlddatamanager : MonoBehaviour {
    /// <summary>
    /// Disposed after its single download in Action.
    /// </summary>
    WebClient wc = new WebClient();
    string fileName;
    int i;
    List<string> d = new List<string>();
    [SerializeField]
    private int ranknum=10;
    private string[] Topranking_score;
    private string[] Topranking_day;
    /// <summary>
    /// datanum is the last field index read per row (0 to 4) and datascore is the number of fields
    /// per row, 5. Field 4 holds the score, and field 2 holds the text shown next to it.
    /// </summary>
    int datanum = 4;
    int datascore = 5;
    /// <summary>
    /// Loop counters shared by the methods below. t is the next Topranking slot, and only Awake
    /// resets it.
    /// </summary>
    int j, k, t;
    int Data_sum;
    bool world_flag;
    bool Load_flag;
    bool Data_flag;
    bool Text_flag;
    public GameObject WorldDataCanvas;
    public Text Youdata;
    public GameObject parent;//各Panelの親（縦に並び表示するため）
    public GameObject rankpanel;//ランキング１位１項目の背景となるPanel
    GameObject[] Rank_obj;

    // Use this for initialization
    void Awake () {
        Topranking_score = new string[ranknum];
        Topranking_day = new string[ranknum];
        Load_flag = false;
        Data_flag = false;
        Text_flag = false;
        world_flag = false;
        t = 0;
    }

    // Use this for initialization
    void Start () {
        
	}

    // Update is called once per frame
    void Update () {
		if(world_flag == true)
        {
            if (Load_flag == false)
            {
                Action();
            }
            if(Data_flag == true)
            {
                ScoreRank();
                Data_flag = false;
            }
            if(Text_flag == true)
            {
                Myscore();
                RankingText();
              
			Text_flag = false;
            }
        }
    }

	//Ranking
	public void WorldRankingButton()
	{
		if (WorldDataCanvas.activeSelf == false)
		{
			WorldDataCanvas.SetActive(true);
			// Set on first show and never cleared, so hiding the canvas does not stop Update's
			// checks; the load flags keep the work from repeating.
			world_flag = true;
		}
		else
		{
			WorldDataCanvas.SetActive(false);
		}
	}

    private void Action()
    {
        Load_flag = true;
        fileName = "block_data.csv";
        var remoteUri = new System.Uri("http://localhost/php/block_data.csv");
        wc.Credentials = new NetworkCredential("ranking@service.example", "YOUR_PASSWORD");

        // Blocks the main thread until the file is saved as block_data.csv in the working
        // directory.
        wc.DownloadFile(remoteUri, fileName);
        wc.Dispose();
        Debug.Log("LoadEnd");

		Debug.Log("DataLoad");
        Data();
	}
    private void Data()
    {
        StreamReader sr = new StreamReader(fileName, Encoding.GetEncoding("UTF-8"));
        while (sr.Peek() != -1)
        {
            // Each line adds exactly its first 5 comma-separated fields to d, so field f of row r
            // sits at d[r*5+f]. A line with fewer than 5 fields throws.
            string[] st1 = sr.ReadLine().Split(',');
            for (k = 0; k <= datanum; k++)
            {
                d.Add(st1[k]);
                i++;
            }
        }
        sr.Close();

        // Set here so Update sorts in the same frame.
        Data_flag = true;

    }
    void ScoreRank()
    {
        //並び替え
        Debug.Log("i" + i);
        // The first field of the last row is taken as the number of data rows, Data_sum; row 0 is
        // never sorted.
        Data_sum = int.Parse(d[i - datascore]);
		int n, m;
		string r;
		int end;
		string stmp;
		// end limits the outer loop to ranknum rows. With Data_sum 3, end is 20 and j takes 9, 14
		// and 19. With Data_sum 15 and ranknum 10, end is 55 and there are ten passes.
		if (Data_sum >= ranknum)
		{
            end = (ranknum + 1) * datascore;
        }
		else
		{
            end = (Data_sum+1) * datascore;
        }
        for (j = datanum + datascore; j < end; j += datascore)
		{
			n = int.Parse(d[j]);
			r = d[j - 2];
			// Selection sort, largest score first. Each later row's score is compared with the
			// current best n; if it is larger, the score and the field-2 text are swapped, and the
			// row's other fields stay where they are.
			for (k = j + datascore; k < (Data_sum + 1) * datascore; k += datascore)
			{
				m = int.Parse(d[k]);
				if (m > n)
				{
					stmp = n.ToString();
					n = m;
					m = int.Parse(stmp);
					d[k] = m.ToString();
					stmp = r;
					r = d[k - 2];
					d[k - 2] = stmp;
				}
			}
			d[j] = n.ToString();
			d[j - 2] = r;

			// Slots are filled in sorted order, so slot t holds the (t+1)th best entry.
			Topranking_score[t] = d[j];
			Topranking_day[t] = r;
			Debug.Log("Topranking_score" + t + " :" + Topranking_score[t]);
			Debug.Log("Topranking_day" + t + " :" + Topranking_day[t]);

			t++;

		}
        Text_flag = true;
    }
    void Myscore()
    {
        int myscore, data;

        //Now
        myscore = int.Parse(Ranking.nowscore);
        int nowrank = 1;
        // The rank is 1 plus the number of rows with a strictly higher score, so ties share a
        // rank: with scores 90, 80 and 80, a score of 80 ranks 2.
        for (k = datanum + datascore; k < (Data_sum + 1) * datascore; k += datascore)
        {
            data = int.Parse(d[k]);
            if (myscore < data)
            {
                nowrank += 1;
            }
        }



		//Best
		myscore = int.Parse(Ranking.bestscore);
        int bestrank = 1;
        for (k = datanum + datascore; k < (Data_sum + 1) * datascore; k += datascore)
        {
            data = int.Parse(d[k]);
            if (myscore < data)
            {
                bestrank += 1;
            }
        }
        Youdata.text = "<You-Now> No." + nowrank + " : " + Ranking.nowscore + " " + Ranking.nowscore_time+ "\n<You-Best> No." + bestrank + " : " + Ranking.bestscore + " " + Ranking.bestscore_time;
    }
    
    void RankingText()
    {
		int rank;
		// More fields than ranknum+1 full rows caps the panel count at ranknum.
		if(i > datascore*(ranknum+1))
        {
            rank = ranknum;
        } else
        {
            // i counts the fields read. Dividing by datascore (5) gives rows, and the minus 1 drops row 0.
            // Example: i = 25 gives 4 ranks.
            rank = (i / datascore) - 1 ;
        }
        Rank_obj = new GameObject[rank];

        for (k = 0; k < rank; k++)
        {
            Debug.Log("StopPoint :");
            //rankpanelのスポーン地点の座標
            var vector = new Vector3(200, k * 50, 0);
            
            Rank_obj[k] = Instantiate(rankpanel, vector, transform.rotation);
            // With worldPositionStays false, the panel keeps (200, k*50, 0) as its local position
            // under parent.
            Rank_obj[k].transform.SetParent(parent.transform, false);
			//rankpanelのtextを代入
			Rank_obj[k].GetComponentInChildren<Text>().text = " No." + (k + 1) + " : " + Topranking_score[k] + " " + Topranking_day[k];
        }
    }
}
