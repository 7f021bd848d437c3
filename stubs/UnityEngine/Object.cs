// Plain stand-in for the Unity engine (not Unity's code): objects, game objects, components and
// transforms, with only the members that the game's scripts call. UnityPlayer.cs drives them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        internal virtual bool IsGone => destroyed;

        internal static bool IsNull(Object o) => o is null || o.IsGone;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>
        /// This stub compares references only, so a destroyed object does not Equal null; Unity's
        /// Equals gives the same answer as ==.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        /// <summary>
        /// This stub gives the name alone; Unity's ToString adds the type in brackets after the
        /// name.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f) => UnityPlayer.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            // For a child object, this stub marks its root; Unity's DontDestroyOnLoad works only
            // on root objects and warns for others.
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go is null) return;
            while (!(go.transform.parent is null)) go = go.transform.parent.gameObject;
            go.persistent = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        bool m_Active = true;
        internal List<Component> components = new List<Component>();
        Transform m_Transform;
        [NonSerialized] internal bool persistent;
        [NonSerialized] internal bool asset;

        internal GameObject(bool forClone) { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub; Unity's constructor gives a plain
            // Transform.
            m_Transform = new RectTransform();
            m_Transform.go = this;
            components.Add(m_Transform);
            UnityPlayer.Register(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal override bool IsGone => destroyed;

        internal GameObject Root
        {
            get
            {
                Transform t = transform;
                while (!(t.parent is null)) t = t.parent;
                return t.gameObject;
            }
        }

        internal bool InScene => !Root.asset;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            if (value) UnityPlayer.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) UnityPlayer.Register(mb);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            if (!activeInHierarchy) return null;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list) where T : class
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }

        /// <summary>Calls the method of that name, private ones too, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    UnityPlayer.Call(mb, methodName, value);
        }

        /// <summary>
        /// This stub matches the bare name only; Unity's Find also takes a path through the
        /// hierarchy, such as a/b.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in UnityPlayer.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        internal override bool IsGone => destroyed || go is null || go.destroyed;

        public T GetComponent<T>() where T : class => go.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class Transform : Component
    {
        Transform m_Parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent => m_Parent;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal void ClearParent() => m_Parent = null;

        /// <summary>World scale: the product of the scales up the hierarchy.</summary>
        internal Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        /// <summary>World position; angles are kept, not applied to children.</summary>
        public Vector3 position
        {
            get { return m_Parent is null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set { localPosition = m_Parent is null ? value : Vector3.Divide(value - m_Parent.position, m_Parent.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            // This stub adds parent and child angles axis by axis; Unity composes the rotations,
            // which agrees only when all of them turn about one axis.
            get { return m_Parent is null ? localEulerAngles : m_Parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = m_Parent is null ? value : value - m_Parent.eulerAngles; }
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPos = position, worldScale = lossyScale;
            if (!(m_Parent is null)) m_Parent.children.Remove(this);
            m_Parent = newParent;
            if (!(newParent is null)) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                localScale = newParent is null ? worldScale : Vector3.Divide(worldScale, newParent.lossyScale);
            }
            if (gameObject.activeInHierarchy) UnityPlayer.AwakeTree(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        /// <summary>
        /// This stub makes it equal to localPosition; in Unity it is measured from the anchors'
        /// reference point.
        /// </summary>
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }
}
