/*
 * While the pointer hovers, Update moves a referenced scrollbar from 1 toward 0 and wraps it back
 * to 1 after it reaches 0. Leaving stops it where it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Scrollvalue : MonoBehaviour, IPointerEnterHandler , IPointerExitHandler {
    
    float value = 1;
    private float time;
    private int Enter;
    Slider slider;
    Scrollbar scr;

    public GameObject scrollber;
    bool SE_flag ;

	// Use this for initialization
	void Start () {
        scr = scrollber.GetComponent<Scrollbar>();
        SE_flag = false;
    }
	
	// Update is called once per frame
	void Update () {
		if(Enter==1)
		{
            // At 0.2 per second, a full sweep from 1 to 0 takes 5 seconds.
            value -= Time.deltaTime*0.2f;
            // This reads the value written on the previous frame, so the wrap happens one frame
            // after the scrollbar reaches 0.
            if (scr .value<=0) 
            {
                value = 1;
                
            }
            scr.value = value;

        }
	}
    
    public void OnPointerEnter(PointerEventData eventData )//カーソルが当たった時
    {
        Enter = 1;
       
    }
    public void OnPointerExit(PointerEventData eventData)//カーソルから離れたとき
    {
        Enter = 0;
   
    }
}
