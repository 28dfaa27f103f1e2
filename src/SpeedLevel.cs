using UnityEngine;
using UnityEngine.UI;

public class SpeedLevel : MonoBehaviour
{
    
    [SerializeField] int now;
    private Text Text;
    // Use this for initialization
    void Start()
    {
        if (!Option.select_stage)
        {
            now = BlockNumber.UP();
        }
        else
        {
            now = 3;
        }

        Text = GetComponentInChildren<Text>();

        Text.text = " Speed : " + now.ToString();

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
