/*
 * Sets up a dialog that starts with its crown and skiller sprites hidden; reset, event
 * registration and update add nothing beyond the base dialog.
 */
using Client.GameMain;
using Common;
using norleTia.Platform;
using UnityEngine;

namespace Client.UI
{
    public class DlgSign : UICommon.DlgBase<DlgSign, DlgSignBehaviour>
    {
        #region override methods

        public override string fileName
        {
            get { return @"DlgSign"; }
        }

        public override void Init()
        {
            uiBehaviour.m_Sprite_Crown.SetVisible(false);
            uiBehaviour.m_Sprite_Skiller.SetVisible(false);
        }

        public override void Reset()
        {

        }

        public override void RegisterEvent()
        { 

        }

        public override void Update()
        {
            base.Update();

        }

        #endregion
    }
}
