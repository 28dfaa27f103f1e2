/*
 * Polls keys each frame on the clear screen: T loads Title and sets the cursor flag, Escape and R
 * reload the block scene, E quits the application, and B starts the mute toggle coroutine.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClearKeySystem : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        //Titleに戻る
        if (Input.GetKeyDown (KeyCode.T)) {
			SceneManager.LoadScene("Title");
            Exe_Awake.Cursor_flag = true;
		}

        //ステージの最初に戻る
        if (Input.GetKeyDown (KeyCode.Escape)) {
			SceneManager.LoadScene ("block");
		}

        //ステージをもう一度プレイする
        if (Input.GetKeyDown (KeyCode.R)) {
			SceneManager.LoadScene ("block");
		}

        //ゲームを終了する
        if (Input.GetKeyDown (KeyCode.E)) {
			Application.Quit ();
        }
        // Each key is checked on its own, so keys pressed in the same frame all act.
        if (Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
            Debug.Log("AudioSetting_Canvas.MixerChange()");
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
        }

    }
}
