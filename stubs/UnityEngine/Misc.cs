// Stand-in for Unity's engine: renderers, materials, particle systems, gizmos and WWW, which hold values only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colour values by property name; "_Color" is color.
    /// </summary>
    public class Material : Object
    {
        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_colors = new Dictionary<string, Color>(source.m_colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color color)
        {
            m_colors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }
    }

    /// <summary>
    /// Draws nothing; holds enabled and its own material.
    /// </summary>
    public class Renderer : Component
    {
        private bool m_bEnabled = true;
        private Material m_material;

        public bool enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        public Material material
        {
            get
            {
                if (null == m_material)
                {
                    m_material = new Material();
                }
                return m_material;
            }
            set { m_material = value; }
        }

        internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
        {
            Renderer from = (Renderer)original;
            m_bEnabled = from.m_bEnabled;
            m_material = null == (object)from.m_material ? null : new Material(from.m_material);
        }
    }

    /// <summary>
    /// A mesh renderer (values only).
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Emits nothing; holds its start values.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public float startRotation { get; set; }
    }

    /// <summary>
    /// Editor drawing; does nothing here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>
    /// Marks a script that runs in the editor; no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// A web request. These machines have no internet: it is done at once with an error.
    /// </summary>
    public sealed class WWW
    {
        public WWW(string url)
        {
        }

        public bool isDone { get { return true; } }
        public string error { get { return "Cannot resolve destination host"; } }
        public string text { get { return ""; } }
    }
}
