using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// A sprite of the UI atlas, named by spriteName.
    /// </summary>
    public class XUISprite : XUIObjectBase, IXUISprite
    {
        public string spriteName = "";
        public float fillAmount = 1f;
        private Color m_color = Color.white;

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>
        /// The sprite's size in the atlas. Placeholder art has no atlas: a unit rect, so sizes taken
        /// from it leave scales at 1.
        /// </summary>
        public Rect outer
        {
            get { return new Rect(0f, 0f, 1f, 1f); }
        }

        public bool SetSprite(string strSpriteName)
        {
            spriteName = strSpriteName;
            return true;
        }

        public void SetFillAmount(float fValue)
        {
            fillAmount = fValue;
        }
    }
}
