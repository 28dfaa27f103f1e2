using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace HeatMap_Calc
{
    /// <summary>
    /// 視線データ(画面座標、原点は左下)から画像を作って ./YOUR_RECORD/ に保存する。
    /// ヒートマップ(<name>_HM.png)、視線の軌跡(<name>_Line.png)、点のプロット(<name>_Plot.png)。
    /// 画像は解像度と同じ大きさで、背景は透明。
    /// </summary>
    public class Calc_Class
    {
        private const string record_path = "./YOUR_RECORD/";

        public void Calc(int[,] points, int[] resolution, int count, int radius, bool heatMap, bool line, bool plot, string name, string folder)
        {
            int width = resolution[0];
            int height = resolution[1];
            count = Math.Min(count, points.GetLength(0));
            string basePath = record_path + folder + name;

            // フォルダが存在しない場合は作成する
            string dir = Path.GetDirectoryName(basePath + "_HM.png");
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            if (heatMap)
            {
                using (Bitmap bmp = HeatMapImage(points, width, height, count, radius))
                {
                    bmp.Save(basePath + "_HM.png", ImageFormat.Png);
                }
            }
            if (line)
            {
                using (Bitmap bmp = LineImage(points, width, height, count))
                {
                    bmp.Save(basePath + "_Line.png", ImageFormat.Png);
                }
            }
            if (plot)
            {
                using (Bitmap bmp = PlotImage(points, width, height, count))
                {
                    bmp.Save(basePath + "_Plot.png", ImageFormat.Png);
                }
            }
        }

        // 各点の周り(半径radius)に線形に減衰する熱を加算し、最大値で正規化して色を付ける
        private static Bitmap HeatMapImage(int[,] points, int width, int height, int count, int radius)
        {
            float[] heat = new float[width * height];
            float max = 0f;
            int r = Math.Max(radius, 1);
            for (int i = 0; i < count; i++)
            {
                int cx = points[i, 0];
                int cy = height - 1 - points[i, 1]; // 画面のyは下から、画像の行は上から
                for (int y = Math.Max(cy - r, 0); y <= Math.Min(cy + r, height - 1); y++)
                {
                    for (int x = Math.Max(cx - r, 0); x <= Math.Min(cx + r, width - 1); x++)
                    {
                        float d = (float)Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy));
                        if (d >= r) continue;
                        float v = heat[y * width + x] += 1f - d / r;
                        if (v > max) max = v;
                    }
                }
            }

            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int stride = data.Stride / 4;
            int[] pixels = new int[stride * height];
            if (max > 0f)
            {
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        float t = heat[y * width + x] / max;
                        if (t > 0f) pixels[y * stride + x] = HeatColor(t);
                    }
                }
            }
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            bmp.UnlockBits(data);
            return bmp;
        }

        // t(0～1)を 青→シアン→緑→黄→赤 のARGBに変換する。薄いところは半透明
        private static int HeatColor(float t)
        {
            float s = t * 4f;
            float r = Clamp01(s - 2f);
            float g = s < 1f ? s : Clamp01(4f - s);
            float b = Clamp01(2f - s);
            int a = (int)(255 * Clamp01(0.2f + t));
            return (a << 24) | ((int)(r * 255) << 16) | ((int)(g * 255) << 8) | (int)(b * 255);
        }

        private static float Clamp01(float v)
        {
            return v < 0f ? 0f : (v > 1f ? 1f : v);
        }

        // 連続する視線の点を線で結ぶ
        private static Bitmap LineImage(int[,] points, int width, int height, int count)
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(Color.FromArgb(200, 255, 255, 0), 2f))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (count >= 2)
                {
                    PointF[] ps = new PointF[count];
                    for (int i = 0; i < count; i++)
                    {
                        ps[i] = new PointF(points[i, 0], height - 1 - points[i, 1]);
                    }
                    g.DrawLines(pen, ps);
                }
            }
            return bmp;
        }

        // 視線の点を小さな丸で描く
        private static Bitmap PlotImage(int[,] points, int width, int height, int count)
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brush = new SolidBrush(Color.FromArgb(220, 255, 0, 0)))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                for (int i = 0; i < count; i++)
                {
                    g.FillEllipse(brush, points[i, 0] - 3, height - 1 - points[i, 1] - 3, 6, 6);
                }
            }
            return bmp;
        }
    }
}
