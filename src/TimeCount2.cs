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
		Debug.Log((float)Add.add);
		time = 0;
		Text = GetComponentInChildren<Text> ();
	}
	void Update()
	{
		if (Starttime.times >= 4.1f)
		{
			time += Time.deltaTime;
			int minute = (int)time / 60;
			int second = (int)time % 60;
			string sec;
			if (minute < 10)
			{
				sec = "0" + minute.ToString();
			}
			else
			{
				sec = minute.ToString();
			}
			string min;
			if (second < 10)
			{
				min = "0" + second.ToString();
			}
			else
			{
				min = second.ToString();
			}
			Text.text = "Time " + sec + ":" + min;
		}
	}
}
