using UnityEngine;
using UnityEngine.UI;

public class GE_ToggleFullScreenUI : MonoBehaviour
{
    #region private member
    int m_DefWidth;
    int m_DefHeight;
    #endregion

    #region MonoBehaviour function
    // Use this for initialization
    void Start()
    {
        //  get screen display resolution setting
        m_DefWidth = Screen.width;
        m_DefHeight = Screen.height;

        if (!Application.isEditor)
        {
            if ((Application.platform == RuntimePlatform.WebGLPlayer)
                || (Application.platform == RuntimePlatform.WindowsPlayer)
                || (Application.platform == RuntimePlatform.OSXPlayer)
                || (Application.platform == RuntimePlatform.LinuxPlayer)
              )
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region UI response function
    /// <summary>
    /// toggle full screen mode on & off.
    /// </summary>
    public void OnButton_ToggleFullScreen()
    {
        //  Editor only.
        if (Application.isEditor)
        {
            if (gameObject.activeSelf)
            {
                //  disable toggle button
                gameObject.GetComponent<Button>().interactable = false;
                //  enable other UI element in scene
                foreach (Transform trans in transform)
                {
                    trans.gameObject.SetActive(true);
                }
            }
            return;
        }

        //　フルスクリーンフラグを反転
        Screen.fullScreen = !Screen.fullScreen;

        if (!Screen.fullScreen)
        {
            //  back to current screen resolution
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else
        {
            //  use default resolution setting
            Screen.SetResolution(m_DefWidth, m_DefHeight, false);
        }
    }
    #endregion
}
