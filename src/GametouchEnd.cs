using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// カーソルが乗っている時間を数え、4秒を超えたらゲームを終了する
/// </summary>
public class GametouchEnd : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float timed;
    bool Enter;

    void Update()
    {
        if (Enter)
        {
            timed += Time.deltaTime;
            if (timed > 4)
            {
                Application.Quit();
            }
        }
        else
        {
            timed = 0;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Enter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Enter = false;
    }
}
