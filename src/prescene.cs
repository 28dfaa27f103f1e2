/*
 * Hides the cursor and forces fullscreen in Awake, then loads the Title scene in Start, so this
 * scene is only passed through.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class prescene : MonoBehaviour
{
    void Awake(){

        // ゲーム起動時にMouseカーソルを見えないようにする。
        Cursor.visible = false; 

        // 再生成される度に、フルスクリーンではない状態になるので、フルスクリーン指定しないと失敗する。先にフルスクリーンにする。
         if (Screen.fullScreen == false)
        {
            Screen.fullScreen = true;
        }
    }

	void Start () {

        // ここも「TitleSceneファイル」に飛ばすだけです。
		//自分がいるsceneの名前を入れてください titlesceneにとんでこの場面は動かさないから
		SceneManager.LoadScene ("Title");
	}

	void Update () {
		
	}
}
