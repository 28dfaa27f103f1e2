/*
 * Colors the last child Image of a dropdown item from a six-entry color table, choosing the entry
 * by a digit parsed from the object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallDropdownItem : MonoBehaviour
{
    static Color[] colors = {
        new Color(255/255f, 0/255f, 0/255f),
        new Color(255/255f, 255/255f, 255/255f), 
        new Color(0/255f, 0/255f, 255/255f), 
        new Color(255 / 255f, 255 / 255f, 0), 
        new Color(0, 255 / 255f, 0), 
        new Color(255 / 255f, 0,255 / 255f)};
    
    
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("item name:" + gameObject.name.Split('m')[1].Substring(1, 1));
        // For a name such as "Item 3: X", Split('m')[1] is " 3: X" and Substring(1, 1) is "3",
        // which selects the fourth color; a non-digit there makes int.Parse throw.
        int num = int.Parse(gameObject.name.Split('m')[1].Substring(1, 1));
        Image[] image = GetComponentsInChildren<Image>();
        int length = image.Length - 1;
        Debug.Log("item image length: " + (length + 1));
        image[length].color = colors[num];//PanelはLength=1で最後なので配列の最後にカラーを変更するため、ーにする
        return;
    }
}
