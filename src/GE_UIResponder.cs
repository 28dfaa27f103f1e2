using UnityEngine;
using UnityEngine.UI;

public class GE_UIResponder : MonoBehaviour
{
    #region property
    public string m_PackageTitle = "-";     //  package title
    public string m_TargetURL = "www.unity3d.com";      //  target URL
    #endregion
    
    #region MonoBehaviour function
    // Use this for initialization
    void Start()
    {
        //  find text object name 'Text Package Title' in scene
        GameObject l_goText = GameObject.Find("Text Package Title");
        if (l_goText != null)
        {
            //  set text to current package title
            l_goText.GetComponent<Text>().text = m_PackageTitle;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region UI response function
    /// <summary>
    /// Asset URL(object name response.)
    /// </summary>
    public void OnButton_AssetName()
    {
        //  Open target URL (in default Web Browser)
        Application.OpenURL(m_TargetURL);
    }
    #endregion
}
