/*
 * Shows replayed blocks against the option's block total; both are read once in Start, so later
 * changes do not appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScore : MonoBehaviour
{
	//変数
	Text Text;
	int sum;
	int blocknumber;

	void Start()
	{
		Text = GetComponentInChildren<Text>();
		sum = BlockNumber.replay();
		blocknumber = Option.getshare0();
	}

	void Update()
	{
		Text.text = "Block : " + sum.ToString() + " / " + blocknumber.ToString();
	}
}
