/*
 * Reads ball positions from a two-column CSV once, in Start. It marks each position as a black
 * pixel on a copy of the renderer's texture and puts that copy on the material.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.IO;

public class PlotDrow : MonoBehaviour
{
    List<string> Data = new List<string>();
    Texture2D ballplot;
    Color[] buffer;
    // Use this for initialization

    int i;
    int j;
    int k;

    int w;
    int h;

    void Start()
    {
        Texture2D texture = (Texture2D)GetComponent<Renderer>().material.mainTexture;

        buffer = texture.GetPixels();
        w = texture.width;
        h = texture.height;

        ballplot = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32,false);
        ballplot.filterMode = FilterMode.Point;

        Drow();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Drow()
    {
        k = 0;
        // Each line adds its x and y strings to Data as a pair. k counts the entries so the loop
        // below steps two at a time.
        using (StreamReader readFile = new StreamReader(@"BallPlotData.csv", Encoding.GetEncoding("UTF-8")))
        while (readFile.Peek() != -1){
            string[] stBuffer = readFile.ReadLine().Split(',');
            Data.Add(stBuffer[0]);
            Data.Add(stBuffer[1]);
            k += 2;
        }

        i = 0;
        while (i < k)
        {
            // Coordinates are centred: the index is (x + w/2) + (y + h/2) * w. On a 100x100
            // texture the point 0,0 lands at 50 + 50*100 = 5050.
            buffer.SetValue(Color.black, int.Parse(Data[i]) + w / 2 + (int.Parse(Data[i + 1]) + h / 2) * w);
            i += 2;
        }
        ballplot.SetPixels(buffer);
        ballplot.Apply();


        GetComponent<Renderer>().material.mainTexture = ballplot;
    }
}
