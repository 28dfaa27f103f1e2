/*
 * Colors this button yellow when Option.Trail_Color equals its own number, and white otherwise.
 * The cached save value means the colors change only when the option changes.
 */
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class TrailButton : MonoBehaviour
{
    public int mynum;
    /// <summary>
    /// Starting at 10 forces a first repaint unless Trail_Color is already 10.
    /// </summary>
    int save = 10;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (save != Option.Trail_Color) 
        {

            if (mynum == Option.Trail_Color) GetComponent<Image>().color = new Color(1.0f, (244f/255f), (92f/255f), 1.0f);
            else GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            save = Option.Trail_Color;
        }
	}
}
