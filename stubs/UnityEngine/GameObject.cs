// Stand-in for Unity's engine: GameObject, a named node that holds a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object in the scene (or an inactive prefab template loaded by Resources.Load).
    /// </summary>
    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_bActiveSelf = true;
        internal int m_nLayer = 0;
        internal string m_strTag = "Untagged";
        internal bool m_bDontDestroyOnLoad = false;
        // A prefab template is never active in the hierarchy; its activeSelf is what the prefab file says.
        internal bool m_bAsset = false;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (register)
            {
                World.Register(this);
            }
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public int layer
        {
            get { return m_nLayer; }
            // Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and
            // reports an error for any other value.
            set { m_nLayer = value; }
        }

        public string tag
        {
            get { return m_strTag; }
            // Any string is stored as the tag here, while Unity throws when the tag is not one
            // defined in the project's tag list, so this stub accepts tags that Unity would
            // reject.
            set { m_strTag = value; }
        }

        public bool CompareTag(string tag)
        {
            // An undefined tag just compares unequal and gives false here, while Unity also logs
            // an error saying the tag is not defined.
            return m_strTag == tag;
        }

        public bool activeSelf { get { return m_bActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_transform;
                for (; null != (object)t.m_parent; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_bActiveSelf)
                    {
                        return false;
                    }
                }
                return t.m_gameObject.m_bActiveSelf && !t.m_gameObject.m_bAsset;
            }
        }

        /// <summary>
        /// activeSelf of this object and all its parents (used by lookups, which also work on templates).
        /// </summary>
        internal bool ActiveChain()
        {
            for (Transform t = m_transform; null != (object)t; t = t.m_parent)
            {
                if (!t.m_gameObject.m_bActiveSelf)
                {
                    return false;
                }
            }
            return true;
        }

        internal bool IsAssetTree()
        {
            return m_transform.root.m_gameObject.m_bAsset;
        }

        public void SetActive(bool value)
        {
            if (m_bActiveSelf == value || m_bDestroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_bActiveSelf = value;
            NotifyActiveChange(wasActive);
        }

        /// <summary>
        /// After a change of activeSelf or parent: OnEnable or OnDisable down the tree if activeInHierarchy changed.
        /// </summary>
        internal void NotifyActiveChange(bool wasActive)
        {
            bool isActive = activeInHierarchy;
            if (wasActive && !isActive)
            {
                NotifyDeactivated();
            }
            else if (!wasActive && isActive)
            {
                NotifyActivated();
            }
        }

        /// <summary>
        /// Runs Awake and OnEnable down the active part of the tree, parents first.
        /// </summary>
        internal void NotifyActivated()
        {
            if (m_bDestroyed || !m_bActiveSelf)
            {
                return;
            }
            foreach (Component c in m_components.ToArray())
            {
                if (!c.m_bDestroyed && !m_bDestroyed && m_bActiveSelf && activeInHierarchy)
                {
                    c.OnActivated();
                }
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (activeInHierarchy)
                {
                    child.m_gameObject.NotifyActivated();
                }
            }
        }

        /// <summary>
        /// Runs OnDisable down the tree and stops its coroutines.
        /// </summary>
        internal void NotifyDeactivated()
        {
            foreach (Component c in m_components.ToArray())
            {
                c.OnDeactivated();
            }
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (child.m_gameObject.m_bActiveSelf)
                {
                    child.m_gameObject.NotifyDeactivated();
                }
            }
        }

        internal void Collect(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.Collect(into);
            }
        }

        /// <summary>
        /// The first active object of that name (no "a/b" paths: the game asks by name only).
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.AllObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy)
            {
                c.OnActivated();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return null == (object)c ? default(T) : (T)(object)c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_bDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_bDestroyed && (c.GetType().Name == type || c.GetType().FullName == type))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            AppendComponents(result);
            return result.ToArray();
        }

        private void AppendComponents<T>(List<T> into)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_bDestroyed && c is T)
                {
                    into.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            if (includeInactive || ActiveChain())
            {
                CollectInChildren(result, includeInactive);
            }
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> into, bool includeInactive)
        {
            AppendComponents(into);
            foreach (Transform child in m_transform.m_children)
            {
                if (includeInactive || child.m_gameObject.m_bActiveSelf)
                {
                    child.m_gameObject.CollectInChildren(into, includeInactive);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            Messages.Send(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.Send(this, methodName, value, true);
        }
    }
}
