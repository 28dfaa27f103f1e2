/*
 * Makes a button a dwell click. While the pointer hovers, time accumulates. After more than 3
 * seconds, this object's Button click is invoked and the timer restarts. The referenced slider
 * shows the elapsed time every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class slider : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler
{

	
    private float time;
    private int Enter;
	

    private Slider Slider;
    public GameObject SLIDER;
    private Button btn;

    void Awake()
    {
        time = 0.0f;
        btn = GetComponent<Button>();

    }
    
    void Start()
    {
        Slider = SLIDER.GetComponent<Slider>();
    }
    void Update () {
		if (Enter==1)
		{
            time = time + Time.deltaTime;
            // After 3 seconds of hovering, the click fires once and the timer starts again.
            if (time % 60.0f>3.0f)
            {
                btn.onClick.Invoke();
                time = 0.0f;
            
            }
        }
        // Leaving the button drops the time to 0, and the slider shows that in the same frame.
        if (Enter==0)
        {
            time = 0.0f;
        }
        Slider.value = time;
        
	}
    

    public void OnPointerEnter(PointerEventData eventData)//カーソルが当たった時
    {
		Enter=1;

    }
    public void OnPointerExit(PointerEventData eventData)//カーソルから離れたとき
    {
        Enter=0;
    }
}
