/*
 * Stand-in for UnityEngine's object model: Object (with Unity's null for destroyed objects), GameObject,
 * Component, Behaviour, MonoBehaviour (messages found by name, private ones too), Transform and
 * RectTransform. Only the members that src/ calls, and what example/ needs to play the Unity player.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // Unity's null: a destroyed object compares equal to null and converts to false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        // The scripts instantiate GameObjects only.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject clone = Copy(source, null);
            clone.name = source.name + "(Clone)";
            clone.m_Asset = false;
            Host.Sync(clone);
            return clone as T;
        }

        // Builds the copy as an asset, so that no message runs before the whole hierarchy stands.
        private static GameObject Copy(GameObject source, GameObject parent)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            if (parent == null) copy.m_Asset = true;
            else copy.transform.SetParent(parent.transform);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            CopyFields(source.transform, copy.transform);
            for (int i = 1; i < source.m_Components.Count; i++)
                CopyFields(source.m_Components[i], copy.AddComponent(source.m_Components[i].GetType()));
            foreach (GameObject child in source.m_Children) Copy(child, copy);
            return copy;
        }

        // Engine components keep all their state; scripts keep their public and [SerializeField] fields.
        private static void CopyFields(Component from, Component to)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == typeof(Object).Assembly || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))))
                        f.SetValue(to, f.GetValue(from));
                }
            }
        }

        /// <summary>
        /// Runs at once and ignores anything but a GameObject; Unity's Destroy also takes a
        /// component and carries out the destruction after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null) return;
            if (go.m_Parent != null) go.m_Parent.m_Children.Remove(go);
            go.m_Parent = null;
            Kill(go);
        }

        private static void Kill(GameObject go)
        {
            foreach (GameObject child in go.m_Children.ToArray()) Kill(child);
            foreach (Component c in go.m_Components)
            {
                if (c.m_Live) { c.m_Live = false; c.OnLive(false); }
                if (c.m_Awoken) c.Send("OnDestroy");
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            Host.s_Objects.Remove(go);
        }

        /// <summary>
        /// Throws for a component, whereas Unity also accepts a component and keeps its game
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).m_Keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.s_Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal List<GameObject> m_Children = new List<GameObject>();
        internal GameObject m_Parent;
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        internal bool m_Keep;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            Host.s_Objects.Add(this);
            foreach (Type type in components)
                if (type != typeof(RectTransform)) AddComponent(type);
        }

        public Transform transform { get { return (Transform)m_Components[0]; } }

        public bool activeSelf { get { return m_ActiveSelf; } }

        // An asset (a prefab) is never active in the scene: it gets no messages and is not found.
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Asset && !m_Destroyed && (m_Parent == null || m_Parent.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_ActiveSelf = value;
            Host.Sync(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_Components)
                if (c is T) return (T)c;
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            return AddComponent(typeof(Object).Assembly.GetType("UnityEngine." + className));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            c.Sync();
            return c;
        }

        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_Live;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject.transform; } }

        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

        internal virtual bool Enabled { get { return true; } }

        // Awake the first time the object is active in the hierarchy, then OnEnable/OnDisable as it
        // goes live (active and enabled) or not.
        internal void Sync()
        {
            bool active = !m_Destroyed && m_GameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                Send("Awake");
                active = !m_Destroyed && m_GameObject.activeInHierarchy;
            }
            bool live = active && Enabled;
            if (live != m_Live)
            {
                m_Live = live;
                OnLive(live);
            }
        }

        internal virtual void Send(string message) { }

        internal virtual void OnLive(bool live) { }

        internal virtual void Tick(float deltaTime) { }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; Sync(); } }

        internal override bool Enabled { get { return m_Enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        private static Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        // The message is looked up by name on the most derived type first, private methods too.
        internal override void Send(string message)
        {
            Type type = GetType();
            MethodInfo method;
            if (!s_Messages.TryGetValue((type, message), out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception thrown by a message and goes on with the frame.
                Debug.LogError(e.InnerException);
            }
        }

        internal override void OnLive(bool live) { Send(live ? "OnEnable" : "OnDisable"); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get { return m_GameObject.m_Parent == null ? null : m_GameObject.m_Parent.transform; } }

        /// <summary>
        /// Adds only the parents' positions, whereas Unity's world position also applies the
        /// parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Matches only a direct child's exact name; Unity's Transform.Find also takes a path such
        /// as a/b.
        /// </summary>
        public Transform FindChild(string name)
        {
            foreach (GameObject child in m_GameObject.m_Children)
                if (child.name == name) return child.transform;
            return null;
        }

        // Keeps the world position, as Unity's SetParent(parent) does.
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            GameObject go = m_GameObject;
            if (go.m_Parent != null) go.m_Parent.m_Children.Remove(go);
            go.m_Parent = p == null ? null : p.m_GameObject;
            if (go.m_Parent != null) go.m_Parent.m_Children.Add(go);
            position = world;
            Host.Sync(go);
        }

        /// <summary>
        /// Adds the angles to localEulerAngles, whereas Unity composes the turn as a rotation in
        /// the object's own space.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles = localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// The same as localPosition here; in Unity the anchored position is measured from the
        /// anchors' reference point, so it depends on the anchors and the pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }
    }
}
