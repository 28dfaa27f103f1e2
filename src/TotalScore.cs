/*
 * Shows BlockNumber.replay() as the total score, read again every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalScore : MonoBehaviour
{
	//変数
	int Total;
	Text Text;
	void Start()
	{
		Text = GetComponentInChildren<Text>();
	}
	void Update()
	{
		Total= BlockNumber.replay();
		Text.text = " TotalScore : " + Total.ToString();
	}
}
