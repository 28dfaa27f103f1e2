/*
 * Moves the HP panel to one of three heights chosen by the static value a. Start positions it at
 * once, while Update sees each change and applies it 4.5 seconds later.
 */
using UnityEngine;

public class HpPanel_UI : MonoBehaviour
{
    public ball H;
    public RectTransform Hppanels_UI;
    public static int a=-1;
    int shown_a;
    public static int d;
    void Start()
    {
        shown_a=-2;

        if(shown_a!=a)
        {
            shown_a=a;
            PlayerHp();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(shown_a!=a)
        {
            shown_a=a;
            Invoke("PlayerHp", 4.5f);
        }   Debug.Log("Next HP" + a);

    }

    void PlayerHp()
    {
        // -1 puts the panel at 0, 0 puts it at -94, and any other value at -300.
        if (a == -1)
        {
            Hppanels_UI.localPosition = new Vector3(0, 0, 0);
        }
        else if (a == 0)
        {
           Hppanels_UI.localPosition = new Vector3(0, -94, 0);
        }
        else
        {
            Hppanels_UI.localPosition = new Vector3(0, -300, 0);
        }
    }




}
