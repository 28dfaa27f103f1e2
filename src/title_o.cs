/*
 * Waits until the referenced sphere becomes inactive. It then removes the TypefaceAnimator from
 * this object and sets the child text to an "o" line. The letter_fixed flag makes this happen only
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class title_o : MonoBehaviour {
    private Text Text;
    public GameObject sphere;
    bool letter_fixed;
    void Start () {
        letter_fixed = false;
        Text = GetComponentInChildren<Text>();
    }
	
	// Update is called once per frame
	void Update () {
	    if(letter_fixed == false)
        {
            if(sphere.activeSelf == false)
            {
                Destroy(gameObject.GetComponent<TypefaceAnimator>());
                Text.text = "\n   o\n";
                letter_fixed = true;
            }
        }
	}
}
