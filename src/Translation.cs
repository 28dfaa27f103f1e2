/*
 * Sets a TextMeshPro label's font and text from Localize's static table, using its serialized key.
 * Localize calls Set_Font and Set_Text on it. When no Localize is in the scene, Start applies the
 * stored font and language itself.
 */
using TMPro;
using UnityEngine;

public class Translation : MonoBehaviour
{
    TextMeshProUGUI textMesh;
    Localize localize;

    [SerializeField]
    string key;

    [SerializeField]
    bool Is_FontTransform = true;

    string Key
    {
        get { return key; }
        set { key = value; }
    }

    void Start()
    {
        localize = FindObjectOfType<Localize>();

        // When a Localize exists, its own Start sets this label, so the work is not done twice.
        if (localize == null)
        {
            Set_Font(Localize.FontAsset);
            Set_Text(Localize.langage);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// When Is_FontTransform is false, the label keeps its own font.
    /// </summary>
    public void Set_Font(TMP_FontAsset fontAsset)
    {
        if (!Is_FontTransform)
        {
            return;
        }

        textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.font = fontAsset;
    }

    public void Set_Text(Langage langage)
    {
        textMesh = GetComponent<TextMeshProUGUI>();

        // Only English and Japanese are handled; any other value leaves the text as it is.
        switch (langage)
        {
            case Langage.English:
                // For a missing key, the key is logged and the current text stays.
                if (Localize._localizeData.ContainsKey(Key))
                {
                    textMesh.text = Localize._localizeData[Key][Localize.Key_English];
                }
                else
                {
                    Debug.Log(Key + "が失敗");
                }
                break;
            case Langage.Japanese:
                if (Localize._localizeData.ContainsKey(Key))
                {
                    textMesh.text = Localize._localizeData[Key][Localize.Key_Japanese];
                }
                else
                {
                    Debug.Log(Key + "が失敗");
                }
                break;
        }
    }
}
