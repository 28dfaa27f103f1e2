// Stand-in for Unity's object model (not Unity itself): objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Models Unity's object model in memory: destroyed objects compare equal to null, each game
    /// object keeps a component list that starts with its transform, and each transform holds a
    /// parent link and a child list. World position, rotation and scale are worked out from that
    /// chain on every read. Creation, destruction, activation and adding components are passed to
    /// Host, which also supplies the scene objects that the Find methods search.
    /// </summary>
    public class Object
    {
        static int nextId = 1;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int id = nextId++;
        [NonSerialized] string objectName = "";

        public string name { get => objectName; set => objectName = value ?? ""; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Host.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.scene = Host.DontDestroyScene;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal Transform transformField;
        [NonSerialized] internal Scene sceneField;
        [NonSerialized] internal bool awoken;
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneField = Host.CreationScene;
            bool rect = components.Contains(typeof(RectTransform));
            transformField = rect ? new RectTransform() : new Transform();
            Attach(transformField);
            Host.Register(this);
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => transformField;
        public GameObject gameObject => this;
        public Scene scene { get => transform.parent != null ? transform.root.gameObject.sceneField : sceneField; internal set => sceneField = value; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Turning an object off only clears the flag and notifies nothing here, unlike Unity,
        /// which sends OnDisable to the enabled behaviours on it and below it.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Host.OnActivated(this);
        }

        internal void SetActiveQuiet(bool value) => active = value;

        internal void Attach(Component c)
        {
            c.gameObjectField = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// Asking for typeof(Transform) attaches a second Transform here, whereas Unity refuses to
        /// add one because every game object already has one.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transformField is RectTransform))
            {
                var rt = new RectTransform();
                transformField.MoveTo(rt);
                components[components.IndexOf(transformField)] = rt;
                rt.gameObjectField = this;
                transformField = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Host.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            // The object it is called on is always searched; its children only when active (or includeInactive).
            transform.Walk(t => { if (includeInactive || t == transform || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>()); return true; });
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Host.SceneObjects().Where(g => g.transform.parent == null && g.activeSelf))
            {
                if (name.Contains("/"))
                {
                    string rest = name.TrimStart('/');
                    int i = rest.IndexOf('/');
                    if (i < 0) { if (root.name == rest) return root; continue; }
                    if (root.name != rest.Substring(0, i)) continue;
                    Transform t = root.transform.Find(rest.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                GameObject hit = null;
                root.transform.Walk(t => { if (hit == null && t.gameObject.activeInHierarchy && t.name == name) hit = t.gameObject; return hit == null && t.gameObject.activeInHierarchy; });
                if (hit != null) return hit;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectField;
        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transform;
        public new string name { get => gameObjectField.name; set => gameObjectField.name = value; }
        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
        public override string ToString() => (gameObjectField != null ? gameObjectField.name : "") + " (" + GetType().Name + ")";
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            // Setting this to false only clears the flag here, unlike Unity, which also calls
            // OnDisable on the behaviour.
            set { if (isEnabled == value) return; isEnabled = value; if (value) Host.OnEnabled(this); }
        }
        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName, object value = null) => Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName, value));
        public void Invoke(string methodName, float time) => Host.AddTimer(this, methodName, time, -1);
    }

    public class ScriptableObject : Object
    {
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void MoveTo(Transform other)
        {
            other.localPosition = localPosition; other.localRotation = localRotation; other.localScale = localScale;
            other.parentField = parentField; other.children = children;
            foreach (Transform c in children) c.parentField = other;
            if (parentField != null) parentField.children[parentField.children.IndexOf(this)] = other;
        }

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentField?.children.Remove(this);
            parentField = p;
            if (p != null) { p.children.Add(this); gameObject.sceneField = p.root.gameObject.sceneField; }
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!wasActive && gameObject.activeInHierarchy) Host.OnActivated(gameObject);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Transform root { get { Transform t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetAsFirstSibling() { if (parentField == null) return; parentField.children.Remove(this); parentField.children.Insert(0, this); }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Depth-first walk; the visitor returns false to skip an object's children.</summary>
        internal void Walk(Func<Transform, bool> visit)
        {
            if (destroyed || gameObject.destroyed) return;
            if (!visit(this)) return;
            foreach (Transform c in children.ToList()) c.Walk(visit);
        }

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value, Vector3.up); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Only pivot gets a starting value, so anchorMin and anchorMax begin at (0, 0), unlike a
        /// new RectTransform in Unity, whose anchors both start at (0.5, 0.5).
        /// </summary>
        public Vector2 anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f);
    }
}
