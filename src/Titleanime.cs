using UnityEngine;

/// <summary>
/// タイトル文字のアニメーション段階（0.5秒ごとに0から5まで進み、5で止まる）
/// </summary>
public class Titleanime : MonoBehaviour
{
    public int text;
    float time;

    void Update()
    {
        time += Time.deltaTime;
        text = Mathf.Min(5, (int)(time / 0.5f));
    }
}
