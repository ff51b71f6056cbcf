// Stand-in for the Unity engine's object model: Object (with Unity's fake null), GameObject,
// Component, Behaviour, MonoBehaviour and Transform. The loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool m_destroyed;
        string m_name = string.Empty;
        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static void Destroy(Object obj) { if (obj) Engine.s_toDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.m_keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Engine.State m_state;
        internal bool m_active = true, m_keep;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            m_state = Engine.s_newState;
            Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            if (m_state == Engine.State.Live) Engine.s_roots.Add(this);
            if (m_state == Engine.State.Loading) Engine.Made(this);
            foreach (var t in components) if (t != typeof(RectTransform)) AddComponent(t);
        }

        internal Component Add(Component c) { c.gameObject = this; m_components.Add(c); return c; }
        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            var c = Add((Component)Activator.CreateInstance(t, true));
            Engine.Refresh(this);
            return c;
        }
        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.m_components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        internal virtual void OnEngineEnable() { }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        [NonSerialized] internal bool m_awoken, m_on, m_started;
        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled != value) { m_enabled = value; Engine.Refresh(gameObject); } }
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal MonoBehaviour m_owner;
        internal object m_wait;
        internal bool m_done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { m_owner = this };
            co.m_stack.Push(routine);
            Engine.s_coroutines.Add(co);
            Engine.Step(co);
            return co;
        }
        public void StopAllCoroutines() { Engine.s_coroutines.RemoveAll(c => c.m_owner == this); }
        public void Invoke(string methodName, float time) { Engine.s_invokes.Add(new Engine.Invocation { m_owner = this, m_method = methodName, m_time = Time.time + time }); }
        public void CancelInvoke(string methodName) { Engine.s_invokes.RemoveAll(i => i.m_owner == this && i.m_method == methodName); }
        public void CancelInvoke() { Engine.s_invokes.RemoveAll(i => i.m_owner == this); }
    }

    /// <summary>
    /// Parent and children with local position, z rotation and scale; world values are composed
    /// through the parents.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        float m_localZ;

        public Transform parent { get { return m_parent; } set { SetParent(value); } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int i) { return m_children[i]; }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return gameObject;
            foreach (var c in m_children.ToList())
                foreach (var g in c.Subtree()) yield return g;
        }

        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }
        float WorldZ { get { return (m_parent == null ? 0 : m_parent.WorldZ) + m_localZ; } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        Vector3 InverseTransformPoint(Vector3 world)
        {
            var v = Quaternion.Euler(0, 0, -WorldZ) * (world - position);
            var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? v.z : v.z / s.z);
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Norm(WorldZ)); }
            set { m_localZ = Norm(value.z - (m_parent == null ? 0 : m_parent.WorldZ)); }
        }
        public Quaternion rotation { get { return Quaternion.Euler(0, 0, eulerAngles.z); } set { eulerAngles = value.eulerAngles; } }
        static float Norm(float a) { a %= 360; return a < 0 ? a + 360 : a; }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            float z = WorldZ;
            var go = gameObject;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else Engine.s_roots.Remove(go);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else if (go.m_state == Engine.State.Live) Engine.s_roots.Add(go);
            if (worldPositionStays && p != null)
            {
                var ps = p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
                m_localZ = Norm(z - p.WorldZ);
                position = pos;
            }
            Engine.Refresh(go);
        }

        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Translate(Vector3 v, Space space) { position += space == Space.World ? v : rotation * v; }
        public void Rotate(Vector3 eulers, Space space = Space.Self) { m_localZ = Norm(m_localZ + eulers.z); }
        public void Rotate(Vector3 axis, float angle, Space space = Space.Self) { Rotate(axis.normalized * angle, space); }

        internal void CopyLocal(Transform t) { localPosition = t.localPosition; localScale = t.localScale; m_localZ = t.m_localZ; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }
}
