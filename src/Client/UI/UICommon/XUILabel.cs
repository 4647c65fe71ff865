using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// A text label.
    /// </summary>
    public class XUILabel : XUIObjectBase, IXUILabel
    {
        // Placeholder font metrics in UI pixels, for RelativeSize.
        private const float CHAR_WIDTH = 10f;
        private const float LINE_HEIGHT = 20f;

        public string text = "";
        private Color m_color = Color.white;

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>
        /// The printed size in UI pixels.
        /// </summary>
        public Vector2 RelativeSize
        {
            get { return new Vector2(null == text ? 0f : text.Length * CHAR_WIDTH, LINE_HEIGHT); }
        }

        public void SetText(string strText)
        {
            text = strText;
        }

        public string GetText()
        {
            return text;
        }
    }
}
