/*
 * Button handlers: restart loads the block scene, END quits the application, and Title loads the
 * Title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Re : MonoBehaviour {

	public void OnRestartButtonClicked()
	{

        SceneManager.LoadScene("block");
    }
	public void OnENDButtonClicked()
	{

        Application.Quit();
    }
    public void OnTitleButtonClicked()
    {

        SceneManager.LoadScene("Title");
    }
}
