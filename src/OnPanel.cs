/*
 * On pointer enter, sets TitleCreater's Which flag to true when num is 0 and to false for any
 * other value. Leaving the panel changes nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnPanel :MonoBehaviour,IPointerEnterHandler,IPointerExitHandler{

    [SerializeField]
    private int num;
    [SerializeField]
    private TitleCreater TC;

    

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (num == 0)
        {
            TC.Which = true;
        }
        else
        {
            TC.Which = false;
        }
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        
    }
}
