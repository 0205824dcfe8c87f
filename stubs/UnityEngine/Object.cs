// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, ScriptableObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return !Alive(b);
            if ((object)b == null) return !Alive(a);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Engine.MarkDestroy(obj); }
        public static void DestroyObject(Object obj) { Engine.MarkDestroy(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }

        public static Object FindObjectOfType(Type type)
        {
            // Only components of live, active objects are searched, so asking for GameObject
            // itself gives null here, whereas Unity can return a GameObject.
            foreach (GameObject g in Engine.objects)
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.comps)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, asset;
        internal SceneData scene;
        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag is set that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            asset = Engine.building > 0;
            scene = Engine.NewObjectScene();
            transform = new Transform();
            transform.gameObject = this;
            comps.Add(transform);
            if (!asset) Engine.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            List<GameObject> before = was ? Engine.ActiveTree(this) : null;
            active = value;
            if (value) Engine.Activate(this);
            else if (was) Engine.Deactivate(before);
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            comps.Add(c);
            if (c is Behaviour b) Engine.Wake(b);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (GameObject g in Engine.Tree(this))
                if (includeInactive || g.activeInHierarchy) list.AddRange(g.comps.OfType<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName)
        {
            bool found = false;
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour m && Engine.CallByName(m, methodName, null)) found = true;
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // A leading slash is simply dropped, so "/A" is matched against every listed object,
            // children included, whereas in Unity a leading slash limits the search to root
            // objects.
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject g in Engine.objects)
            {
                if (g.destroyed || !g.activeInHierarchy || g.name != parts[0]) continue;
                if (parts.Length == 1) return g;
                Transform t = g.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentT; }
            // The local position, scale and rotation stay as they were, whereas Unity's parent
            // setter changes them so that the world placement stays the same.
            set
            {
                if (parentT == value) return;
                GameObject g = gameObject;
                bool was = g.activeInHierarchy;
                List<GameObject> before = was ? Engine.ActiveTree(g) : null;
                if (parentT != null) parentT.children.Remove(this);
                parentT = value;
                if (value != null)
                {
                    value.children.Add(this);
                    foreach (GameObject x in Engine.Tree(g)) x.scene = value.gameObject.scene;
                }
                bool now = g.activeInHierarchy;
                if (now && !was) Engine.Activate(g);
                else if (was && !now) Engine.Deactivate(before);
            }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        Vector3 WorldScale() { return parentT == null ? localScale : Vector3.Scale(parentT.WorldScale(), localScale); }
        public Vector3 position
        {
            // Only parent scale is applied and rotation is ignored, whereas Unity's world position
            // also turns with parent rotations; this stub also gives no setter.
            get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.WorldScale(), localPosition); }
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }
}
