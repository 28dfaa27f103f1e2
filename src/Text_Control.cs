/*
 * At startup, shows or hides a set of Text elements based on the integer saved under the key
 * "text". A value of 1 enables them all, and any other value disables them.
 */
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;
public class Text_Control : MonoBehaviour {
    [SerializeField]
    private Text[] text_;
	// Use this for initialization
	void Start () {
        if (SaveGame.Load<int>("text") == 1)
        {
            for(int i = 0; i < text_.Length; i++)
            {
                if (text_[i].enabled == false) text_[i].enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < text_.Length; i++)
            {
                if (text_[i].enabled == true) text_[i].enabled = false;
            }
        }
	}
}
