// Stand-in for part of Unity (not Unity itself): UnityEvents, Canvas, the uGUI controls and the pointer events the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added from code; Instantiate clones an event with a copy of its listener list.</summary>
    public abstract class UnityEventBase : ICloneable
    {
        internal List<Delegate> calls = new List<Delegate>();
        internal void Add(Delegate call) { if (call != null) calls.Add(call); }
        /// <summary>Unity keeps the calls an editor's event list holds; the player wires none where the scripts call this.</summary>
        public void RemoveAllListeners() => calls.Clear();
        public object Clone() { var copy = (UnityEventBase)MemberwiseClone(); copy.calls = new List<Delegate>(calls); return copy; }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Graphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify) { if (m_IsOn == value) return; m_IsOn = value; if (notify) onValueChanged.Invoke(value); }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float m_Value, m_MinValue, m_MaxValue = 1;
        bool m_WholeNumbers;
        public float minValue { get => m_MinValue; set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value, true); } } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value, true); } } }
        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value, true); } } }
        public float value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);
        void Set(float input, bool notify)
        {
            float v = input < minValue ? minValue : input > maxValue ? maxValue : input;
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float m_Value, m_Size = 0.2f;
        public float value { get => m_Value; set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); } }
    }

    public class Dropdown : DropdownBase<Text> { internal override void SetText(Text label, string text) => label.text = text; }

    /// <summary>What Dropdown and TMP_Dropdown share (each gets its own OptionData and DropdownEvent, as in Unity),
    /// with the open list: the template copied, with one copy of its item per option.</summary>
    public abstract class DropdownBase<TLabel> : Selectable where TLabel : Component
    {
        public class OptionData
        {
            public string text { get; set; }
            public Sprite image { get; set; }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        public RectTransform template { get; set; }
        public TLabel captionText { get; set; }
        public Image captionImage { get; set; }
        public TLabel itemText { get; set; }
        public Image itemImage { get; set; }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;
        [NonSerialized] GameObject list;

        internal abstract void SetText(TLabel label, string text);
        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public int value { get => m_Value; set => Set(value, true); }
        public bool IsExpanded => list != null;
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
            if (captionText != null) SetText(captionText, data?.text ?? "");
            ShowImage(captionImage, data?.image);
        }
        public void AddOptions(List<OptionData> add) { options.AddRange(add); RefreshShownValue(); }
        public void AddOptions(List<string> add) => AddOptions(add.Select(s => new OptionData(s)).ToList());
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void Show() { if (list == null) list = Build(); }
        public void Hide() { if (list != null) Object.DestroyImmediate(list); list = null; }

        static void ShowImage(Image image, Sprite sprite)
        {
            if (image == null) return;
            image.sprite = sprite;
            image.enabled = sprite != null;
        }

        GameObject Build()
        {
            if (template == null || !isActiveAndEnabled || !interactable) return null;
            // The list opens with no Blocker object catching clicks outside it, unlike Unity,
            // which adds such a blocker so that a click elsewhere closes the list.
            GameObject list = Object.Instantiate(template.gameObject, transform);
            list.name = "Dropdown List";
            Toggle proto = list.GetComponentsInChildren<Toggle>(true).FirstOrDefault(t => t.gameObject != list);
            if (proto == null) { Debug.LogError("The dropdown template is not valid. The template must have a child GameObject with a Toggle component serving as the item."); Object.DestroyImmediate(list); return null; }
            string labelName = itemText != null ? itemText.name : "Item Label", imageName = itemImage != null ? itemImage.name : "Item Image";
            for (int i = 0; i < options.Count; i++)
            {
                GameObject item = Object.Instantiate(proto.gameObject, proto.transform.parent);
                item.name = "Item " + i + (options[i].text != null ? ": " + options[i].text : "");
                TLabel label = Named<TLabel>(item, labelName);
                if (label != null) SetText(label, options[i].text ?? "");
                ShowImage(Named<Image>(item, imageName), options[i].image);
                var toggle = item.GetComponent<Toggle>();
                toggle.SetIsOnWithoutNotify(i == m_Value);
                int index = i;
                toggle.onValueChanged.AddListener(on => { value = index; Hide(); });
            }
            Object.DestroyImmediate(proto.gameObject);
            list.SetActive(true);
            return list;
        }

        static T Named<T>(GameObject root, string name) where T : Component => root.GetComponentsInChildren<T>(true).FirstOrDefault(c => c.name == name);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class EventSystem : Behaviour
    {
        /// <summary>
        /// Nothing here makes an enabled EventSystem the current one, as Unity does; current stays
        /// null until something assigns it.
        /// </summary>
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, unlike Unity, which keeps it on the event data.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    /// <summary>The host's pointer: enters, leaves, clicks and sets UI controls as a user would.</summary>
    public static class PointerInput
    {
        static PointerEventData Data() => new PointerEventData(EventSystem.current) { position = Input.mousePosition };

        /// <summary>False when the object is inactive or under a disabled Canvas (not drawn, so not hit).</summary>
        static bool Shown(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            // A hit here ignores the pointer position, RectTransform bounds, raycastTarget and
            // anything drawn on top; only activity and disabled Canvases count, unlike the raycast
            // that Unity's EventSystem performs.
            for (Transform t = go.transform; t != null; t = t.parent) if (t.GetComponents<Canvas>().Any(c => !c.enabled)) return false;
            return true;
        }

        static void Send<T>(GameObject go, Action<T> call)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                // Only the nearest object with enabled handlers gets the event; in Unity, pointer
                // enter and exit reach each object from the target up its parents to the shared
                // root, so enclosing handlers also fire there.
                var handlers = t.GetComponents<T>().Where(h => ((Behaviour)(object)h).isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (T h in handlers) try { call(h); } catch (Exception e) { Debug.LogException(e); }
                return;
            }
        }

        /// <summary>OnPointerEnter on every enabled handler of the nearest object (the target or up its parents) that has any.</summary>
        public static void Enter(GameObject go) { if (Shown(go)) Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(Data())); }
        /// <summary>OnPointerExit likewise.</summary>
        public static void Exit(GameObject go) => Send<IPointerExitHandler>(go, h => h.OnPointerExit(Data()));

        /// <summary>The nearest enabled control of the given kinds on the object or up its parents.</summary>
        static Selectable Control(GameObject go, params Type[] kinds)
        {
            if (!Shown(go)) return null;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Selectable s = t.GetComponents<Selectable>().FirstOrDefault(c => c.isActiveAndEnabled && kinds.Any(k => k.IsInstanceOfType(c)));
                if (s != null) return s.interactable ? s : null;
            }
            return null;
        }

        /// <summary>Clicks a Button, Toggle or Dropdown (opens or closes its list); false when nothing clickable was hit.</summary>
        public static bool Click(GameObject go)
        {
            Selectable s = Control(go, typeof(Button), typeof(Toggle), typeof(Dropdown), typeof(TMPro.TMP_Dropdown));
            try
            {
                switch (s)
                {
                    case Button b: b.onClick.Invoke(); return true;
                    case Toggle t: t.isOn = !t.isOn; return true;
                    case Dropdown d: if (d.IsExpanded) d.Hide(); else d.Show(); return true;
                    case TMPro.TMP_Dropdown d: if (d.IsExpanded) d.Hide(); else d.Show(); return true;
                    default: return false;
                }
            }
            catch (Exception e) { Debug.LogException(e); return true; }
        }

        /// <summary>Sets a Slider or Scrollbar (number), Toggle (true/false/on/off/1/0) or Dropdown (index or option text, closing its list).</summary>
        public static bool Set(GameObject go, string value)
        {
            Selectable s = Control(go, typeof(Slider), typeof(Scrollbar), typeof(Toggle), typeof(Dropdown), typeof(TMPro.TMP_Dropdown));
            string v = value.Trim().ToLowerInvariant();
            Action apply;
            switch (s)
            {
                case Slider sl: float f = float.Parse(value, CultureInfo.InvariantCulture); apply = () => sl.value = f; break;
                case Scrollbar sb: float g = float.Parse(value, CultureInfo.InvariantCulture); apply = () => sb.value = g; break;
                case Toggle t:
                    bool on = v == "true" || v == "on" || v == "1";
                    if (!on && v != "false" && v != "off" && v != "0") throw new FormatException("Not a toggle value: " + value);
                    apply = () => t.isOn = on; break;
                case Dropdown d: apply = Pick(value, d.options.Select(o => o.text).ToList(), i => { d.value = i; d.Hide(); }); break;
                case TMPro.TMP_Dropdown d: apply = Pick(value, d.options.Select(o => o.text).ToList(), i => { d.value = i; d.Hide(); }); break;
                default: return false;
            }
            if (apply == null) return false;
            try { apply(); } catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        static Action Pick(string value, List<string> texts, Action<int> pick)
        {
            int i = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) && n >= 0 && n < texts.Count ? n : texts.IndexOf(value);
            return i < 0 ? null : (Action)(() => pick(i));
        }
    }
}
