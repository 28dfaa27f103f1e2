/*
 * Loads the Title scene once the pointer has stayed over this UI element for more than four
 * seconds. It plays a sound when the pointer enters and shows the elapsed time on a slider. Moving
 * the pointer away resets the timer to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class GameTitle : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler
{
    float time;
    int Enter;
    public AudioSource system;
    Slider Slider;
    public GameObject SLIDER;
    // Start is called before the first frame update
    void Start()
    {
        Slider = SLIDER.GetComponent<Slider>();
        time = 0;
    }
    void Update()
    {
        if (Enter == 1)
        {
            time = time + Time.deltaTime;
            // The check passes once time goes past 4 seconds, well before the modulo by 60 could
            // wrap it.
            if(time%60>4)
            {
                SceneManager.LoadScene("Title");
            }
        }

        if(Enter==0)
        {
            time = 0;
        }
        
        Slider.value = time;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Enter = 1;
        system.Play();
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        Enter = 0;
    }
}
