// Stand-in for part of Unity (not Unity itself): the TextMeshPro text components, font asset, dropdown and input validator the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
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

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
            public Sprite image { get; set; }
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        public RectTransform template { get; set; }
        public TMP_Text captionText { get; set; }
        public Image captionImage { get; set; }
        public TMP_Text itemText { get; set; }
        public Image itemImage { get; set; }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;
        [NonSerialized] GameObject list;

        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public int value { get => m_Value; set => Set(value, true); }
        public bool IsExpanded => list != null;
        public void SetValueWithoutNotify(int input) => Set(input, false);
        void Set(int input, bool notify)
        {
            int v = Mathf.Clamp(input, 0, Math.Max(options.Count - 1, 0));
            if (v == m_Value) return;
            m_Value = v;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(v);
        }
        public void RefreshShownValue()
        {
            OptionData data = options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)] : null;
            if (captionText != null) captionText.text = data?.text ?? "";
            DropdownList.ShowImage(captionImage, data?.image);
        }
        public void AddOptions(List<OptionData> add) { options.AddRange(add); RefreshShownValue(); }
        public void AddOptions(List<string> add) => AddOptions(add.Select(s => new OptionData(s)).ToList());
        public void AddOptions(List<Sprite> add) => AddOptions(add.Select(s => new OptionData(s)).ToList());
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void Show()
        {
            if (list == null) list = DropdownList.Build<TMP_Text>(this, template, itemText, itemImage, options.Select(o => (o.text, o.image)).ToList(), m_Value,
                (label, s) => label.text = s, i => { value = i; Hide(); });
        }
        public void Hide() { if (list != null) UnityEngine.Object.DestroyImmediate(list); list = null; }
    }
}
