/*
 * Loading screen that sets its caption from language entry 57 when shown. Every frame it copies
 * the scene manager's loading progress into a bar and into a whole-number percent label.
 */
using Client;
using Client.Data;
using Client.GameMain;
using Client.Scene;
using Client.UI;
using Client.UI.UICommon;
using Common;
using Config;
using UnityEngine;

namespace Client.UI
{
    public class DlgLoading : DlgBase<DlgLoading, DlgLoadingBehaviour>
    {
        public override string fileName
        {
            get { return "DlgLoading"; }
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

        protected override void OnShow()
        {
            base.OnShow();


            uiBehaviour.m_Label_loading.SetText(LanguageManager.singleton.GetLabelById(57));
        }

        public override void Update()
        {
            uiBehaviour.m_Progress_loading.value = GameSceneManager.singleton.GetLoadingProgress();
            // The progress fraction is scaled by 100 and truncated, so 0.456 shows as "45 %".
            uiBehaviour.m_Label_loadingProgress.SetText(((int)(GameSceneManager.singleton.GetLoadingProgress() * 100.0f)).ToString() + " %");
        }
    }
}
