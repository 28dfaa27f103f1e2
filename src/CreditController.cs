/*
 * Shows and hides a credits canvas. Start wires one button to enable it and another to disable it,
 * and both go through the same toggle method.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class CreditController : MonoBehaviour {
    [SerializeField]
    private Button credit_Button;
    [SerializeField]
    private Button return_Button;
    [SerializeField]
    private Canvas credit_Canvas;
	// Use this for initialization
	void Start () {
        credit_Button.onClick.AddListener(() => {
            Change_State_CreditCanvas(true);
        });
        return_Button.onClick.AddListener(() => {
            Change_State_CreditCanvas(false);
        });
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void Change_State_CreditCanvas(bool value)
    {
        // Turning off the Canvas component hides what it draws while the GameObject stays active.
        credit_Canvas.enabled = value;
    }
}
