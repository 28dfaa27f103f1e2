/*
 * Samples the ball's x and z every physics step while BlockNumber.start_flug is 0. On the first
 * step where it is 1, plot appends the samples to BallPlotData.csv and shows Plotstart. The end
 * flag then stops both sampling and writing, so the file is written once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
public class BallPlot : MonoBehaviour
{
    private List<float> DataX=new List<float>();
    private List<float> DataZ=new List<float>();
    private int stage;

    [SerializeField]private Vector3 ballpos;
    public GameObject ball;
    private int i;
    private int j;
    private bool end;
    public GameObject Plotstart;
    void Start()
    {
        i=0;
        j=0;
        stage=BlockNumber.UP();
        end=false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate() {
        if (BlockNumber.start_flug==0&&end==false)
        {
        ballpos=this.ball.gameObject.transform.position;
        DataX.Add (ballpos.x);
        DataZ.Add (ballpos.z);
        Debug.Log("pos:"+ballpos.ToString());
        Debug.Log("x:"+ballpos.x.ToString());
        Debug.Log("y:"+ballpos.z.ToString());
        // j counts the samples and bounds the write loop in plot.
        j++;

        }else if(BlockNumber.start_flug==1&&end==false)
        {
            
            plot();
            end=true;
        }
    }
    void plot()
    {
        // The file is opened in append mode, so each run adds rows after earlier ones. Coordinates
        // are multiplied by 10 and printed with no decimals, so x 1.26 becomes 13, and each row
        // ends with a trailing comma.
        StreamWriter sw=new StreamWriter("BallPlotData.csv",true, Encoding.GetEncoding("UTF-8"));

            for (i = 0; i < j; i ++)
        {
        Debug.Log("write");
        sw.Write((DataX[i]*10).ToString("F0"));
        sw.Write(",");
        sw.Write((DataZ[i]*10).ToString("F0"));
        sw.Write(",");
        sw.WriteLine();
        }

        sw.Flush();
        sw.Close();
        Plotstart.SetActive(true);
    }
}
