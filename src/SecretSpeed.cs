/*
 * Shows seclet.secletspeed as a bonus such as [ +2 ] while it is above zero, and an empty label
 * otherwise. The object starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecretSpeed : MonoBehaviour
{

    float speed;
    private Text Text;
    public ball seclet;
    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
        Text = GetComponentInChildren<Text>(true);
    }

    // Update is called once per frame
    void Update()
    {
        speed = seclet.secletspeed;

       

        if(speed > 0)
        {
            Text.text = "[ +" + speed.ToString() + " ]";
        }
        else
        {
            Text.text = "";
        }
    }
}
