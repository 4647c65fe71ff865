// Stand-in for Unity's engine: Resources, reading placeholder prefabs from Assets/Resources beside the program.
//
// Prefab placeholder format (Assets/Resources/<path>.prefab), plain XML:
//
//   <GameObject name="Root" layer="Player" active="true" tag="Untagged" position="0,0,0" rotation="0,90,0" scale="1,1,1">
//     <BoxCollider center="0,1,0" size="1,2,1" isTrigger="false"/>
//     <Rigidbody/>
//     <Animation clips="IDLE01,MOVE01"/>
//     <GameObject name="Model"> ... </GameObject>
//   </GameObject>
//
// - A <GameObject> element is an object; its child <GameObject> elements are its children, in order.
//   name (default: the element's place), layer (a number or a layer name from ProjectSettings.xml, default 0),
//   active (true/false, default true), tag (default Untagged), and the local position, rotation (Euler
//   degrees) and scale, each "x,y,z".
// - Any other element is a component, named by its class name (or full name), looked up in UnityEngine and
//   then in the other loaded assemblies (the game assembly "Game"). Components are added in file order.
// - A component's attributes set its fields or properties of the same name (public ones; engine components
//   also their internal ones, e.g. Animation's clips). Values: numbers, true/false (or 1/0), enum names or
//   numbers, strings, "x,y,z" Vector3, "x,y" Vector2, "r,g,b,a" (or "r,g,b") Color, and comma lists for
//   arrays and List<T> of those simple types.
//
// Resources.Load returns a template that is never active in the scene (no Awake, no Update); its activeSelf is
// the file's root `active`, which Instantiate gives the copy. Templates are cached per path.
// Resources.Load<T> for other assets (e.g. AudioClip) returns a named placeholder when a file of that
// name, with any extension, is in the folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path under Assets/Resources.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string root = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
            string file = Path.Combine(root, path + ".prefab");
            bool wantsPrefab = typeof(T) == typeof(Object) || typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T));
            Object asset;
            string key = wantsPrefab ? path : typeof(T).Name + ":" + path;
            if (!s_cache.TryGetValue(key, out asset))
            {
                if (wantsPrefab)
                {
                    if (!File.Exists(file))
                    {
                        return null;
                    }
                    asset = PrefabLoader.Load(file);
                }
                else
                {
                    string dir = Path.GetDirectoryName(Path.Combine(root, path));
                    string name = Path.GetFileName(path);
                    if (!Directory.Exists(dir) || Directory.GetFiles(dir, name + ".*").Length == 0)
                    {
                        return null;
                    }
                    asset = (Object)Activator.CreateInstance(typeof(T), true);
                    asset.name = name;
                }
                s_cache[key] = asset;
            }
            GameObject template = asset as GameObject;
            if (typeof(Component).IsAssignableFrom(typeof(T)) && null != (object)template)
            {
                return template.GetComponent<T>();
            }
            return asset as T;
        }

        /// <summary>
        /// Templates stay cached, as their files do not change while the game runs; done at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.m_bDone = true;
            return op;
        }
    }

    /// <summary>
    /// Reads one placeholder prefab file into an inactive template (format at the top of this file).
    /// </summary>
    internal static class PrefabLoader
    {
        private static Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        public static GameObject Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return Build(doc.DocumentElement, file);
        }

        private static GameObject Build(XmlElement e, string file)
        {
            if (e.Name != "GameObject")
            {
                throw new FormatException(file + ": expected <GameObject>, found <" + e.Name + ">");
            }
            GameObject go = new GameObject(e.HasAttribute("name") ? e.GetAttribute("name") : "GameObject", false);
            go.m_bAsset = true;
            if (e.HasAttribute("active"))
            {
                go.m_bActiveSelf = ParseBool(e.GetAttribute("active"));
            }
            if (e.HasAttribute("tag"))
            {
                go.m_strTag = e.GetAttribute("tag");
            }
            if (e.HasAttribute("layer"))
            {
                string layer = e.GetAttribute("layer");
                int number;
                go.m_nLayer = int.TryParse(layer, out number) ? number : LayerMask.NameToLayer(layer);
            }
            Transform t = go.transform;
            if (e.HasAttribute("position"))
            {
                t.m_localPosition = (Vector3)Parse(typeof(Vector3), e.GetAttribute("position"));
            }
            if (e.HasAttribute("rotation"))
            {
                t.m_localRotation = Quaternion.Euler((Vector3)Parse(typeof(Vector3), e.GetAttribute("rotation")));
            }
            if (e.HasAttribute("scale"))
            {
                t.m_localScale = (Vector3)Parse(typeof(Vector3), e.GetAttribute("scale"));
            }
            foreach (XmlNode node in e.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (null == child)
                {
                    continue;
                }
                if (child.Name == "GameObject")
                {
                    GameObject childGo = Build(child, file);
                    childGo.m_bAsset = false;
                    childGo.transform.AttachTo(t);
                    continue;
                }
                Type type = FindType(child.Name);
                if (null == type)
                {
                    throw new FormatException(file + ": no component class named " + child.Name);
                }
                Component c = go.AddComponent(type);
                foreach (XmlAttribute attr in child.Attributes)
                {
                    SetMember(c, attr.Name, attr.Value, file);
                }
            }
            return go;
        }

        private static Type FindType(string name)
        {
            Type found;
            if (s_types.TryGetValue(name, out found))
            {
                return found;
            }
            List<Assembly> assemblies = new List<Assembly>();
            assemblies.Add(typeof(Object).Assembly);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != typeof(Object).Assembly && !a.IsDynamic)
                {
                    assemblies.Add(a);
                }
            }
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types;
                }
                foreach (Type type in types)
                {
                    if (null != type && (type.Name == name || type.FullName == name) && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        found = type;
                        break;
                    }
                }
                if (null != found)
                {
                    break;
                }
            }
            if (null != found)
            {
                s_types[name] = found;
            }
            return found;
        }

        private static void SetMember(Component c, string name, string value, string file)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            if (c.GetType().Assembly == typeof(Object).Assembly)
            {
                flags |= BindingFlags.NonPublic;
            }
            for (Type type = c.GetType(); null != type; type = type.BaseType)
            {
                PropertyInfo p = type.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (null != p && p.CanWrite)
                {
                    p.SetValue(c, Parse(p.PropertyType, value), null);
                    return;
                }
                FieldInfo f = type.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (null != f)
                {
                    f.SetValue(c, Parse(f.FieldType, value));
                    return;
                }
            }
            throw new FormatException(file + ": " + c.GetType().Name + " has no field or property " + name);
        }

        private static bool ParseBool(string value)
        {
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        private static float[] Floats(string value)
        {
            string[] parts = value.Split(',');
            float[] result = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
            }
            return result;
        }

        private static object Parse(Type type, string value)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type == typeof(bool))
            {
                return ParseBool(value);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            if (type == typeof(Vector3))
            {
                float[] v = Floats(value);
                return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
            }
            if (type == typeof(Vector2))
            {
                float[] v = Floats(value);
                return new Vector2(v[0], v[1]);
            }
            if (type == typeof(Color))
            {
                float[] v = Floats(value);
                return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
            }
            if (type.IsArray)
            {
                string[] parts = value.Length == 0 ? new string[0] : value.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                {
                    array.SetValue(Parse(type.GetElementType(), parts[i].Trim()), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (string part in value.Length == 0 ? new string[0] : value.Split(','))
                {
                    list.Add(Parse(type.GetGenericArguments()[0], part.Trim()));
                }
                return list;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
