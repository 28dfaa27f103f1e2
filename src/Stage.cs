/*
 * Sets the stage label once in Start, as a number from BlockNumber.UP() or, when select_stage is
 * true, as a name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage : MonoBehaviour
{
	//変数
	Text Text;
	int stage;
    private string[] adv_name = { "Chair", "Wood", "Chair & Wood", "Pond", "SandCastle" };

    void Start()
	{
        Text = GetComponentInChildren<Text>();
        if(Option.select_stage == false){
            stage = BlockNumber.UP();
            Text.text = " Stage : " + stage.ToString();

        }else{
            // Start_Stage_A must be 0 to 4 to index the five names.
            Text.text = " Stage : " + adv_name[Option.Start_Stage_A];
        }
	}
}
