using UnityEngine;

/// <summary>
/// 常駐：視線入力の状態とカーソル表示を管理する（視線入力装置がポインタを動かす）
/// </summary>
public class Exe_Awake : MonoBehaviour
{
    public static bool Gaze_flag;
    public static bool Cursor_flag;
    public static float Eyes_X;
    public static float Eyes_Y;

    void Update()
    {
        Cursor.visible = Cursor_flag;

        // 視線の位置はポインタの位置
        Eyes_X = Input.mousePosition.x;
        Eyes_Y = Input.mousePosition.y;
    }
}
