/*
 * Shows elapsed play time as mm:ss, counting only frames where the linked CountDown's times value
 * is at least 4.1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCount2 : MonoBehaviour
{
	//変数
	public CountDown Starttime;
	float time;
	Text Text;
	public ball Add;
	void Start()
	{
		Debug.Log(Starttime.times);
		Debug.Log(Add.add);
		time = 0;
		Text = GetComponentInChildren<Text> ();
	}
	void Update()
	{
		if (Starttime.times >= 4.1f)
		{
			time += Time.deltaTime;
			// For example, 125.7 seconds truncates to 125, giving 02:05; minutes past 99 show
			// three digits.
			int minute = (int)time / 60;
			int second = (int)time % 60;
			string min;
			if (minute < 10)
			{
				min = "0" + minute.ToString();
			}
			else
			{
				min = minute.ToString();
			}
			string sec;
			if (second < 10)
			{
				sec = "0" + second.ToString();
			}
			else
			{
				sec = second.ToString();
			}
			Text.text = "Time " + min + ":" + sec;
		}
	}
}
