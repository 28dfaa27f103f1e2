/*
 * Turns hovering into a dwell click. While the pointer is over this object, a child slider fills
 * at one unit per second. When it reaches its maximum, the slider resets to its minimum and this
 * object's Button click is invoked. Leaving also resets the slider.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SliderTemprate : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Slider slider;
    private float min;
    private float max;
    private bool enter;
    private void Start()
    {
        this.slider = GetComponentInChildren<Slider>();

        //スライダーの最小値
        this.min = slider.minValue;
        //スライダーの最大値
        this.max = slider.maxValue;
	}

    void Update()
    {
        if (enter == true)
        {
          // For example, with a range of 0 to 3 the click fires after about 3 seconds of hovering.
          if (this.slider.value < this.max)
            {
                this.slider.value += Time.deltaTime;
            }

          else
            {
                this.slider.value = min;
                // This needs a Button on this same GameObject.
                this.GetComponent<Button>().onClick.Invoke();
            }
        }
    }

  

    public void OnPointerEnter(PointerEventData eventData)//カーソルが当たった時
    {
        enter = true;
    }
    public void OnPointerExit(PointerEventData eventData)//カーソルから離れたとき
    {
        
        enter = false;
        this.slider.value = min;
    }
}
