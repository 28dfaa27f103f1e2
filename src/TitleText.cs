/*
 * Each frame, maps the counter E.text from the referenced Titleanime to a growing prefix of the
 * title. Each prefix is padded with spaces to the same length, and values outside 1 to 5 clear the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TitleText : MonoBehaviour {


    private Text Text;
	public Titleanime E;
    
    void Start () {
        Text = GetComponentInChildren<Text>();
    }

	// Update is called once per frame
	void Update () {
		if (E.text==1)
		{
            Text.text = "   Br             ";
        }
		if (E.text==2)
		{
            Text.text= "   Break          ";

        }
		if (E.text==3)
		{
            Text.text= "   Breaking       ";
        }
		if (E.text==4)
		{
            Text.text = "   Breaking Bloc  ";
        }
		if (E.text==5)
		{
            Text.text = "   Breaking Blocks";

        }
		if (E.text < 1 || E.text > 5)
		{
            Text.text = "";
        }
	}
}
