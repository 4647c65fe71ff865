/*
 * Fills the avatar list from DataAvatarManager's data, selects an entry and loads that avatar's
 * model for display. OnShow calls Refresh. OnRefresh reuses existing list rows or appends new
 * ones, then selects either the row chosen last time or the item with id 1. The same
 * OnListAvatarSelect handler is registered for list clicks and is also called directly after each
 * refresh. It records the index it receives in m_nIndexSelected, so a later refresh restores that
 * choice.
 */
using Client.Avatar;
using Client.UI.UICommon;
using Game;
using System;
using Client.UI;using Utility.Export;


namespace Client.UI
{
    public class DlgAvatarSelect : DlgBase<DlgAvatarSelect, DlgAvatarSelectBehaviour>
    {
        #region Path
        string strAvatarPath = "Model/Player/{0}";
        #endregion

        #region 业务逻辑成员
        /// <summary>
        /// -1 means nothing has been picked yet; OnRefresh then falls back to the item whose id is
        /// 1.
        /// </summary>
        private int m_nIndexSelected = -1;
        #endregion

        private IXLog m_log = XLog.GetLog<DlgAvatarSelect>();

        public override string fileName
        {
            get
            {
                return "DlgAvatarSelect";
            }
        }

        public override uint Type
        {
            get
            {
                return (uint)EnumDlgType.eDlgType_Login;
            }
        }
        public override void Init()
        {

        }
        public override void Reset()
        {

        }

        protected override void OnShow()
        {
            base.OnShow();

            Refresh();
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();

            for (int i = 0; i < DataAvatarManager.Instance.DataList.Count; i++)
            {
                DataAvatar dataAvatar = DataAvatarManager.Instance.DataList[i];
                IXUIListItem uiListItem = null;

                // Rows are reused by index, and a new row is appended only when the list is
                // shorter than the data, so repeated refreshes do not grow the list.
                if (i < uiBehaviour.m_List_Avatars.Count)
                {
                    uiListItem = uiBehaviour.m_List_Avatars.GetItemByIndex(i);
                }
                else
                {
                    uiListItem = uiBehaviour.m_List_Avatars.AddListItem();
                }

                // The list item id carries the avatar Id; OnListAvatarSelect casts it back to int
                // to look the data up again.
                uiListItem.id = (uint)dataAvatar.Id;
                // Fixed to true, so the lock sprite is hidden on every row.
                bool avatarUnlocked = true;
                uiListItem.SetVisible("Sprite_Lock", !avatarUnlocked);
                uiListItem.SetText("Label_Level", dataAvatar.Name);
            }

            // 默认选中上次时间选中的对象或者Id为1的对象
            if (m_nIndexSelected == -1)
            {
                uint defaultId = 1;
                IXUIListItem uiItem = uiBehaviour.m_List_Avatars.GetItemById(defaultId);
                // Selects by id rather than by index, so the default is the avatar whose Id is 1
                // wherever its row sits.
                uiBehaviour.m_List_Avatars.SetSelectedItemById(1);
            }
            else
            {
                uiBehaviour.m_List_Avatars.SetSelectedIndex(m_nIndexSelected);
            }
            int test = uiBehaviour.m_List_Avatars.GetSelectedIndex();
            // Called directly so the model of whichever row ends up selected is loaded on every
            // refresh; a null selection makes the handler return false without loading anything.
            OnListAvatarSelect(uiBehaviour.m_List_Avatars.GetSelectedItem());
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_List_Avatars.RegisterListSelectEventHandler(OnListAvatarSelect);
        }

        #region Event Handle

        private bool OnListAvatarSelect(IXUIListItem uiListItem)
        {
            if (null == uiListItem)
            {
                return false;
            }
            // Remembered so that the next OnRefresh reselects this row instead of the id-1
            // default.
            m_nIndexSelected = uiListItem.Index;

            DataAvatar dataAvatar = DataAvatarManager.Instance.GetDataById((int)uiListItem.id);

            // This path is used when ModelFile is null or empty; otherwise the file name goes into
            // strAvatarPath, e.g. "knight" becomes "Model/Player/knight".
            string avatarFile = "Model/Player/bu";
            if (!string.IsNullOrEmpty(dataAvatar.ModelFile))
            {
                avatarFile = string.Format(strAvatarPath, dataAvatar.ModelFile);
            }
            AvatarDisplayBehaviour.Instance.LoadAvatar(avatarFile);

            return true;
        }
        #endregion
    }
}
