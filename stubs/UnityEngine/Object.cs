// Stand-in for Unity's engine: Object, the base of everything the engine owns (lifetime, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base class of engine objects. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        internal static int s_nNextInstanceID = 0;

        private string m_name = "";
        internal int m_nInstanceID = ++s_nNextInstanceID;
        internal bool m_bDestroyed = false;

        public string name
        {
            get
            {
                Component c = this as Component;
                if (null != (object)c && null != (object)c.m_gameObject)
                {
                    return c.m_gameObject.name;
                }
                return m_name;
            }
            set
            {
                Component c = this as Component;
                if (null != (object)c && null != (object)c.m_gameObject)
                {
                    c.m_gameObject.name = value;
                    return;
                }
                m_name = value;
            }
        }

        public int GetInstanceID()
        {
            return m_nInstanceID;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (null == (object)o && null != other)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_bDestroyed;
        }

        /// <summary>
        /// The object itself if it is a GameObject, else the one the component is on (null for other assets).
        /// </summary>
        internal static GameObject GameObjectOf(Object obj)
        {
            Component c = obj as Component;
            return null != (object)c ? c.m_gameObject : obj as GameObject;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// The object goes at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            World.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = GameObjectOf(target);
            if (IsNull(go))
            {
                return;
            }
            if (null != (object)go.transform.parent)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_bDontDestroyOnLoad = true;
        }

        /// <summary>
        /// The components of type T on active objects; a Behaviour only when enabled.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            // The constraint above admits only component types. Unity's FindObjectsOfType<T>
            // accepts any Object type, so there it can also find things such as materials.
            List<T> result = new List<T>();
            foreach (GameObject go in World.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    T t = c as T;
                    Behaviour b = c as Behaviour;
                    if (null != (object)t && (null == (object)b || b.enabled))
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// Copies an object tree for Instantiate: objects, transforms and components, with references inside
    /// the tree pointing at the copies. Game components get the fields Unity would serialize (public or
    /// [SerializeField], not [NonSerialized]); their other fields keep the values their constructor gives.
    /// </summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (null == original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject srcGo = Object.GameObjectOf(original);
            // Assets are copied with MemberwiseClone, so their reference fields stay shared. A
            // Material cloned here keeps its original's colour table, and SetColor on either one
            // changes both. A material that Unity instantiates is independent of its original.
            if (null == (object)srcGo)
            {
                // assets such as clips and materials: a shallow copy
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.m_nInstanceID = ++Object.s_nNextInstanceID;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (null != (object)from && !(from is Transform))
                {
                    ((Component)pair.Value).CopyFrom(from, map);
                }
            }
            root.name = srcGo.name + "(Clone)";
            if (place)
            {
                root.transform.localPosition = position;
                root.transform.localRotation = rotation;
            }

            // the tree joins the scene only now, so Awake sees every copied field
            List<GameObject> objects = new List<GameObject>();
            root.Collect(objects);
            foreach (GameObject go in objects)
            {
                World.Register(go);
            }
            if (root.activeInHierarchy)
            {
                root.NotifyActivated();
            }
            return original is Component ? map[original] : root;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.m_bActiveSelf = src.m_bActiveSelf;
            go.m_nLayer = src.m_nLayer;
            go.m_strTag = src.m_strTag;
            map[src] = go;
            Transform st = src.transform;
            Transform t = go.transform;
            t.m_localPosition = st.m_localPosition;
            t.m_localRotation = st.m_localRotation;
            t.m_localScale = st.m_localScale;
            map[st] = t;
            foreach (Component c in src.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.AttachTo(t);
            }
            return go;
        }

        /// <summary>
        /// Copies the fields declared between the component's class and the engine's base classes.
        /// </summary>
        public static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !(IsSerialized(field) && IsSerializableType(field.FieldType)))
                    {
                        continue;
                    }
                    field.SetValue(to, CopyValue(field.GetValue(from), map, engineType));
                }
            }
            Behaviour fromBehaviour = from as Behaviour;
            if (null != (object)fromBehaviour)
            {
                ((Behaviour)to).m_bEnabled = fromBehaviour.m_bEnabled;
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsGenericType && type.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, bool engineType)
        {
            // A null value stays null in this stub. When Unity copies a script, it fills a null
            // field of a [Serializable] class with a new default instance.
            if (null == value)
            {
                return null;
            }
            Object obj = value as Object;
            if (null != (object)obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string || engineType)
            {
                return value;
            }
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    dst.SetValue(CopyValue(src.GetValue(i), map, false), i);
                }
                return dst;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    dst.Add(CopyValue(item, map, false));
                }
                return dst;
            }
            if (IsSerializableType(type) && !type.IsPrimitive)
            {
                // The copy is made with the value's runtime type. Unity serializes such a field by
                // its declared type, so an instance of a subclass comes back there as the base
                // class.
                object dst = Activator.CreateInstance(type, true);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (IsSerialized(field) && IsSerializableType(field.FieldType))
                    {
                        field.SetValue(dst, CopyValue(field.GetValue(value), map, false));
                    }
                }
                return dst;
            }
            return value;
        }
    }

    /// <summary>
    /// Marks a private field that Instantiate copies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
