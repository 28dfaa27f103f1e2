/*
 * Copies the timed value from the linked GametouchEnd into this object's slider every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndSlider : MonoBehaviour
{
    //変数宣言
	Slider Endslider;
    public GametouchEnd T;

    //最初に実行
	void Start()
	{
        Endslider = GetComponent<Slider>();
	}
	//毎フレーム実行
	void Update()
	{
        Endslider.value = T.timed;
	}
	//スライダーの値(Endslider.value)はGametouchEndから入る(T.timed)
}
