// Stand-in for the Unity engine: objects, game objects, components and transforms, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here; Unity adds the named component when the script is added.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    /// <summary>
    /// A destroyed object compares equal to null and converts to false, as in the engine.
    /// </summary>
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_Destroyed;
            bool bNull = b is null || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Unity appends the type name in parentheses; here only the name is returned.
            return name;
        }

        /// <summary>
        /// Destroyed at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.s_ToDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.m_Keep = true;
        }

        /// <summary>
        /// Clones a game object with its children and components; the clone is live and wakes.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Only a game object can be cloned here, and a component or other asset fails this
            // cast; Unity accepts any object.
            GameObject clone = Clone((GameObject)original, null);
            clone.name = original.name + "(Clone)";
            if (clone.activeInHierarchy)
            {
                Engine.Activate(clone);
            }
            return clone;
        }

        private static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject go = new GameObject(source.name);
            go.m_Active = source.m_Active;
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_Components.Clear();
            foreach (Component c in source.m_Components)
            {
                // A shallow copy, so reference fields still point where the original's did; Unity
                // redirects references to objects inside the cloned hierarchy.
                Component copy = (Component)c.MemberwiseClone();
                copy.Adopt(go);
                go.m_Components.Add(copy);
                if (copy is Transform t)
                {
                    go.transform = t;
                }
            }
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (Transform child in source.transform.m_Children)
            {
                Clone(child.gameObject, go.transform);
            }
            return go;
        }

        /// <summary>
        /// The components of type T on live, active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.IsLive && go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_Keep;
        internal bool m_Prefab;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            m_Components.Add(transform);
            Engine.s_Objects.Add(this);
        }

        public Transform transform { get; internal set; }

        /// <summary>
        /// In the world: not destroyed and not part of a prefab.
        /// </summary>
        internal bool IsLive
        {
            get
            {
                Transform root = transform;
                while (root.m_Parent != null)
                {
                    root = root.m_Parent;
                }
                return !m_Destroyed && !root.gameObject.m_Prefab;
            }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            if (!IsLive)
            {
                return;
            }
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (was && !activeInHierarchy)
            {
                Engine.StopCoroutinesUnder(this);
            }
        }

        public bool CompareTag(string other)
        {
            return tag == other;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain transform.
                Transform old = transform;
                t.m_Parent = old.m_Parent;
                t.m_Children = old.m_Children;
                t.localPosition = old.localPosition;
                t.localRotation = old.localRotation;
                t.localScale = old.localScale;
                foreach (Transform child in t.m_Children)
                {
                    child.m_Parent = t;
                }
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
                }
                m_Components[m_Components.IndexOf(old)] = t;
                transform = t;
                return c;
            }
            m_Components.Add(c);
            if (c is MonoBehaviour b && IsLive && activeInHierarchy)
            {
                Engine.Wake(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found && !c.m_Destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Calls the named method, of any access, on each behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            // Behaviours on inactive objects still receive the call here; Unity sends no message
            // to an inactive object.
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                if (Engine.Find(b.GetType(), methodName) != null)
                {
                    received = true;
                    Engine.Call(b, methodName);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// The first active object of that name in the world.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Only an exact name matches; Unity's Find also takes a path with slashes.
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.name == name && go.IsLive && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string other)
        {
            return gameObject.CompareTag(other);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, options);
        }

        /// <summary>
        /// Makes a cloned component belong to its new object.
        /// </summary>
        internal virtual void Adopt(GameObject go)
        {
            gameObject = go;
            m_Destroyed = false;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        internal override void Adopt(GameObject go)
        {
            base.Adopt(go);
            m_Awoken = false;
            m_Started = false;
        }

        /// <summary>
        /// Runs the routine to its first yield at once.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            Engine.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.m_Done = true;
            Engine.s_Coroutines.Remove(routine);
        }

        /// <summary>
        /// Calls the named method after that many seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.s_Invokes.Add(new Engine.Timer(this, methodName, Time.s_Time + time));
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal override void Adopt(GameObject go)
        {
            base.Adopt(go);
            m_Parent = null;
            m_Children = new List<Transform>();
        }

        /// <summary>
        /// Keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.m_Children.Add(this);
            }
            // Only position and rotation are restored; Unity also adjusts the local scale to keep
            // the world scale.
            position = pos;
            rotation = rot;
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>
        /// Rotates in local space.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z);
        }

        /// <summary>
        /// The direct child of that name.
        /// </summary>
        public Transform FindChild(string name)
        {
            return m_Children.Find(c => c.name == name);
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 sizeDelta { get; set; }
    }
}
