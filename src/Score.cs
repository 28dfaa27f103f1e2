/*
 * Shows BlockNumber.replay() as the score, read again every frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class Score : MonoBehaviour{

	//変数
	int score;
	Text Text;

	void Start() {
		Text = GetComponentInChildren<Text>();
	}

	void Update () {
		score = BlockNumber.replay();
		Text.text = "Score : " + score.ToString();
	}
}
