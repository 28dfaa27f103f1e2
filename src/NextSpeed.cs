/*
 * When a is 1, shows "Speed + 1" in normal play or a next-stage notice under stage selection. It
 * plays the pin sound 3.5 seconds after start.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextSpeed : MonoBehaviour
{

    private int speed;
    [SerializeField] int a;
    public AudioSource pin;
    private Text Text;

    // Use this for initialization
    void Start()
    {
        speed = BlockNumber.UP();
        Text = GetComponentInChildren<Text>();
        Invoke("Pin", 3.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!Option.select_stage)
        {
            if (a == 1)
            {
                Text.text = "Speed + " + 1;
            }
        }
        else
        {
            if (a == 1)
            {
                Text.text = "NextStage...";
            }
        }
    }
    void Pin()
    {
        pin.Play();
    }
}
