// Stand-in for part of Unity (not Unity itself): the TextMeshPro text components, font asset, dropdown and input validator the scripts use.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject { }

    public abstract class TMP_Text : Graphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public TMP_FontAsset font { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_Dropdown : DropdownBase<TMP_Text> { internal override void SetText(TMP_Text label, string text) => label.text = text; }
}
