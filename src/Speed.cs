/*
 * Labels the speed as 1 plus a bonus: the stage from BlockNumber.UP() minus 1, plus
 * seclet.secletspeed. The label is orange when secletspeed is 0 and green otherwise. At stage 3
 * with secletspeed 2 it reads [+4] in green.
 */
using UnityEngine;
using UnityEngine.UI;

public class Speed : MonoBehaviour
{
    [SerializeField] int now;
    private Text Text;
    int speed;
    public ball seclet;
    int sum;
    // Use this for initialization
    void Start()
    {
        now = BlockNumber.UP();
        Text = GetComponentInChildren<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        speed = seclet.secletspeed;
        sum = now + speed;

        if(now == 1 && speed == 0)
        {
            Text.color = new Color(255f / 255f, 136f / 255f, 71f / 255f);
            Text.text = " Speed : 1 ";
        }
        else if (sum == now)
        {
            Text.color = new Color(255f / 255f, 136f / 255f, 71f / 255f);
            Text.text = " Speed : 1 [+" + (now - 1).ToString() + "]";
        }
        else
        {
            Text.color = new Color(20f / 255f, 251f / 255f, 117f / 255f);
            Text.text = " Speed : 1 [+" + (now - 1 + speed).ToString() + "]";
        }
    }
}
