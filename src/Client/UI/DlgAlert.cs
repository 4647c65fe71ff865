/*
 * A dialog that is reported as persistent and is bound to the "DlgAlert" UI file. Its own Init,
 * Reset and RegisterEvent are empty, so all of its setup happens in DlgAlertBehaviour. That
 * behaviour looks up a crown sprite and an info label by name.
 */
using Client.UI;
using Client.UI.UICommon;
using UnityEngine;

namespace Client.UI
{
    public class DlgAlert : DlgBase<DlgAlert, DlgAlertBehaviour>
    {
        /// <summary>
        /// Returns true unconditionally; the base dialog type decides what this flag does.
        /// </summary>
        public override bool IsPersist
        {
            get
            {
                return true;
            }
        }
        public override string fileName
        {
            get
            {
                return "DlgAlert";
            }
        }

        public override void Init()
        {

        }

        public override void Reset()
        {

        }

        public override void RegisterEvent()
        {

        }
    }
}

public class DlgAlertBehaviour : DlgBehaviourBase
{
   
    public  IXUISprite m_Sprite_Crown = null;
    public  IXUILabel m_Label_Info = null;
    /// <summary>
    /// Each lookup that fails is logged and replaced by a factory-made widget, so the fields are
    /// non-null after Init.
    /// </summary>
    public override void Init()
    {
        base.Init();
        this.m_Sprite_Crown = (GetUIObject("Sprite_Crown") as IXUISprite);
        if (null == this.m_Sprite_Crown)
        {
            Debug.Log("Sprite_Crown is null!");
            this.m_Sprite_Crown = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_Label_Info = (GetUIObject("Label_Info") as IXUILabel);
        if (null == this.m_Label_Info)
        {
            Debug.Log("Label_Info is null!");
            this.m_Label_Info = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
