/*
 * Holds the store dialog's current model name and model button state as static values shared
 * across the UI.
 */
using UnityEngine;

namespace Client.UI
{
    class DlgStoreModelData
    {
        private static string m_modelname = "";

        private static int m_btnstate = (int)ModelBtnState.Buy;
        public static int btnState
        {
            get { 
                return DlgStoreModelData.m_btnstate; }
            // Only Buy, Shared and Used are stored; any other value is ignored and the previous
            // state stays, which is Buy by default.
            set
            {
                if (value == (int)ModelBtnState.Buy || value == (int)ModelBtnState.Shared || value == (int)ModelBtnState.Used)
                { DlgStoreModelData.m_btnstate = value; }
                
            }
        }
        

        public static string modelName
        {
            get { return DlgStoreModelData.m_modelname;  }
            set
            {
                DlgStoreModelData.m_modelname = value;
            }
        }


    }
}
