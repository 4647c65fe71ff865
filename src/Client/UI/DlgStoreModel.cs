/*
 * Shows a 3D preview of the item currently selected in DlgStore and lets the player buy or equip
 * it. Init replaces any earlier preview by destroying the cached model and instantiating the
 * item's prefab under the store render anchor. OnShow fills the name and tip labels and calls
 * SetButtonStatus, which lays out the action area from the item's btnstate. While an arrow is
 * held, the press handlers set m_isRotate and m_isLeft, which Update reads each frame to spin the
 * model. Button_ModelHandler spends coins or equips through UserDataCenter, saves, then redraws
 * this dialog and the store list.
 */
using UnityEngine;
using Client.UI.UICommon;
using Client.GameMain;
using Client.Data.User;
using UILib.Export;

namespace Client.UI
{
    public class DlgStoreModel : DlgBase<DlgStoreModel, DlgStoreModelBehaviour>
    {
        public override string fileName
        {
            get { return "DlgStoreModel"; }
        }

        public override int layer
        {
            get { return 1; }
        }

        /// <summary>
        /// Destroying first means a repeated Init replaces the previous preview instead of stacking
        /// a second copy under the render anchor.
        /// </summary>
        public override void Init()
        {
            RemoveModel();
            LoadModel();
        }

        public override void Reset()
        {

        }

        /// <summary>
        /// Both arrows share one press-down and one press-up handler; OnRotateButtonPressed tells
        /// them apart by GameObject name.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Quit.RegisterClickEventHandler(Button_QuitHandler);
            uiBehaviour.m_Button_Model.RegisterClickEventHandler(Button_ModelHandler);
            uiBehaviour.m_Button_ArrowLeft.RegisterPressDownEventHandler(OnRotateButtonPressed);
            uiBehaviour.m_Button_ArrowRight.RegisterPressDownEventHandler(OnRotateButtonPressed);
            uiBehaviour.m_Button_ArrowLeft.RegisterPressUpEventHandler(OnRotateButtonUp);
            uiBehaviour.m_Button_ArrowRight.RegisterPressUpEventHandler(OnRotateButtonUp);
            uiBehaviour.m_Button_Return.RegisterClickEventHandler(OnButtonReturnClicked);
        }

        /// <summary>
        /// Only an object named exactly "Button_ArrowLeft" sets the left direction; any other
        /// sender, including the right arrow, turns the model the other way.
        /// </summary>
        bool OnRotateButtonPressed(IXUIObject xuiobject)
        {
            m_isRotate = true;
            if (xuiobject.CachedGameObject.name == "Button_ArrowLeft")
            {
                m_isLeft = true;
            }
            else
            {
                m_isLeft = false;
            }
            return true;
        }

        /// <summary>
        /// Releasing either arrow stops rotation, whichever one was pressed.
        /// </summary>
        bool OnRotateButtonUp(IXUIObject xuiobject)
        {
            m_isRotate = false;
            return true;
        }

        /// <summary>
        /// Clearing m_isRotate stops a press left over from an earlier showing from keeping the
        /// model spinning. The name is looked up by the key "Skin" plus the item id, so id 7 gives
        /// "Skin7".
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            m_isRotate = false;

            DlgStoreItem item = DlgStore.singleton.CurrentItem;
            uiBehaviour.m_Label_Name.SetText(LanguageManager.singleton.GetLabelByDesc("Skin" + item.id));
            uiBehaviour.m_Label_Tips.SetText(LanguageManager.singleton.GetLabelById(95));
            SetButtonStatus();
        }

        /// <summary>
        /// State 1 shows the button with either the price and coin icon or a fixed label. State 2
        /// shows it with another label and background. State 3 hides it and shows the equipped
        /// sprite. Any other value changes nothing except making the background visible.
        /// </summary>
        void SetButtonStatus()
        {
            IXUISprite sprite = uiBehaviour.m_Sprite_btnbg;
            if (sprite == null)
            {
                return;
            }
            sprite.SetVisible(true);
            switch (DlgStore.singleton.CurrentItem.btnstate) {
                case 1:
                    {
                        uiBehaviour.m_Button_Model.SetVisible(true);
                        uiBehaviour.m_Sprite_Equiped.SetVisible(false);

                        // A nonzero price shows the amount beside the coin icon, with the label
                        // shifted to x = 20 to make room. A price of zero shows label text 82,
                        // centred at x = 0 with the icon hidden.
                        if (DlgStore.singleton.CurrentItem.useamount != 0)
                        {
                            uiBehaviour.m_Label_ModelBtn.SetText(DlgStore.singleton.CurrentItem.useamount.ToString());
                            uiBehaviour.m_Sprite_Icon.SetVisible(true);
                            uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition = new Vector3(20, uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition.y, uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition.z);
                        }
                        else
                        {
                            uiBehaviour.m_Label_ModelBtn.SetText(LanguageManager.singleton.GetLabelById(82));
                            uiBehaviour.m_Sprite_Icon.SetVisible(false);
                            uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition = new Vector3(0, uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition.y, uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition.z);
                        }

                        sprite.SetSprite("jixuanniu");
                        sprite.Color = Color.white;
                        break;

                    }
                case 2:
                    {
                        uiBehaviour.m_Button_Model.SetVisible(true);
                        uiBehaviour.m_Sprite_Equiped.SetVisible(false);
                        uiBehaviour.m_Sprite_Icon.SetVisible(false);
                        uiBehaviour.m_Label_ModelBtn.SetText(LanguageManager.singleton.GetLabelById(94));
                        sprite.SetSprite("lanseanniu");
                        // Resets x to 0 in case an earlier state-1 layout shifted the label to 20.
                        uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition = new Vector3(0, uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition.y, uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition.z);
                        sprite.Color = Color.white;
                        break;

                    }
                case 3:
                    {
                        uiBehaviour.m_Button_Model.SetVisible(false);
                        uiBehaviour.m_Sprite_Equiped.SetVisible(true);
                        uiBehaviour.m_Sprite_Icon.SetVisible(false);
                        uiBehaviour.m_Label_ModelBtn.SetText(LanguageManager.singleton.GetLabelById(84));
                        uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition = new Vector3(0, uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition.y, uiBehaviour.m_Label_ModelBtn.CachedTransform.localPosition.z);

                        // Only this state recolours the label; states 1 and 2 set the background
                        // sprite's colour instead.
                        uiBehaviour.m_Label_ModelBtn.Color = colorBlue;
                        break;

                    }
            }

        }

        /// <summary>
        /// About (60, 159, 200) on a 0–255 scale; applied to the button label in state 3.
        /// </summary>
        private Color colorBlue = new Color(0.235f, 0.624f, 0.784f);

        //对象旋转
        private GameObject m_cachedModel;
        /// <summary>
        /// True only between an arrow's press-down and press-up; m_isLeft picks the direction.
        /// </summary>
        private bool m_isRotate;
        private bool m_isLeft;
        /// <summary>
        /// Tips panel found on a successful purchase; it is assigned only in Button_ModelHandler's
        /// buy branch, and OnButtonReturnClicked plays its Animation.
        /// </summary>
        private GameObject tips;
        /// <summary>
        /// Turns the model about its local up axis at 90 degrees per second, scaled by
        /// Time.deltaTime so the speed doesn't depend on frame rate. At 30 fps each frame turns
        /// about 90 × 0.033 ≈ 3 degrees. Left turns positively, right negatively.
        /// </summary>
        public override void Update()
        {

            if (m_isRotate && null != m_cachedModel)
            {
                if (m_isLeft)
                    m_cachedModel.transform.Rotate(Vector3.up * Time.deltaTime * 90);
                else
                    m_cachedModel.transform.Rotate(-Vector3.up * Time.deltaTime * 90);  
            }
        }

        #region 事件处理
        /// <summary>
        /// The preview is destroyed before hiding and unloading, so the instance under the render
        /// anchor doesn't outlive the dialog.
        /// </summary>
        bool Button_QuitHandler(IXUIObject xuiobject)
        {
            RemoveModel();
            SetVisible(false);
            UnLoad();
            return true;
        }

        /// <summary>
        /// Plays the animation on the Tips object stored by the last purchase and hides the Return
        /// button.
        /// </summary>
        bool OnButtonReturnClicked(IXUIObject xuiobject)
        {
            tips.GetComponent<Animation>().Play();
            uiBehaviour.m_Button_Return.SetVisible(false);
            return true;
        }

        /// <summary>
        /// Acts on the selected item by btnstate: state 1 buys if affordable, state 2 equips, state
        /// 3 only logs. Every path then re-reads btnstate to redraw this dialog and refreshes the
        /// store list.
        /// </summary>
        bool Button_ModelHandler(IXUIObject xuiobject)
        {
            DlgStoreItem item = DlgStore.singleton.CurrentItem;

            switch (item.btnstate) 
            {
                case 1:     //可购买
                    {  
                        // Spending down to exactly zero is allowed: with 50 coins and a price of
                        // 50 the balance becomes 0. With 49 coins, DlgTips opens and nothing
                        // changes.
                        if (UserDataCenter.singleton.BaseData.coin >= item.useamount)
                        {
                            UserDataCenter.singleton.BaseData.coin -= item.useamount;
                            UserDataCenter.singleton.StoreData.AddItem(item);
                            // One Save follows both the coin deduction and AddItem, so it covers
                            // both changes.
                            UserDataCenter.singleton.Save();
                            DlgStore.singleton.RefreshCoins();

                            GameObject fx = uiBehaviour.CachedTransform.FindChild("Anchor_Center/FX").gameObject;
                            fx.SetActive(true);

                            // The panel starts at half scale and is tweened up to scale 1; the
                            // stored reference lets OnButtonReturnClicked animate it later.
                            tips = uiBehaviour.CachedTransform.FindChild("Anchor_Center/Tips").gameObject;
                            tips.SetActive(true);
                            tips.transform.localScale = Vector3.one * 0.5f;
                            UIManager.singleton.BeginTweenScale(tips.gameObject, 0.3f, new Vector3(1f, 1f, 1f));
                        }
                        else
                        {
                            DlgTips.singleton.SetVisible(true);
                        }
                        break;
                    }
                case 2:         //可使用
                    {

                        UserDataCenter.singleton.StoreData.EquipItem(item);
                        UserDataCenter.singleton.Save();

                        break;

                    }
                case 3:         //已使用
                    {
                        Debug.Log("无效");
                        //无需处理
                        break;

                    }
            }
            SetButtonStatus();
            
            //改变列表里的按钮状态
            DlgStore.singleton.RefreshItemStatus();
            return true;
        }

        /// <summary>
        /// Destroys the cached preview if there is one; does nothing when none was loaded.
        /// </summary>
        private void RemoveModel()
        {
            if (m_cachedModel != null)
                UnityEngine.GameObject.Destroy(m_cachedModel);
        }

        /// <summary>
        /// The prefab path is "Model/Player/" plus the item's model name, so model "Hero01" loads
        /// "Model/Player/Hero01" from Resources. If it isn't found, the method logs and returns
        /// without creating a preview.
        /// </summary>
        private void LoadModel()
        {
            string resPath = "Model/Player/" + DlgStore.singleton.CurrentItem.model;
            GameObject obj = Resources.Load(resPath) as GameObject;
            if (null == obj)
            {
                Debug.Log("DlgStoreMode LoadModel null==obj");
                return;
            }
            m_cachedModel = GameObject.Instantiate(obj) as GameObject;
            // The prefab must carry a BoxCollider and a Rigidbody; both are switched off so the
            // preview neither collides nor falls.
            m_cachedModel.GetComponent<BoxCollider>().enabled = false;
            m_cachedModel.GetComponent<Rigidbody>().useGravity = false;

            // Models without a Shadow child (the minions) have none to hide.
            Transform shadow = m_cachedModel.transform.Find("Shadow");
            if (null != shadow)
                shadow.gameObject.SetActive(false);

            // Children don't inherit a layer, so the root and every descendant are set to 19 one
            // by one.
            m_cachedModel.layer = 19;
           
            Transform[] trans = m_cachedModel.GetComponentsInChildren<Transform>();
            foreach (Transform t in trans)
            {
                t.gameObject.layer = 19;
            }

            Transform root = m_cachedModel.transform;
            // Parented under the first child of RenderStoreModel, with local position, scale and
            // rotation reset so each load starts facing the same way.
            root.parent = GameBehaviour.Instance.RenderStoreModel.GetChild(0).transform;
            root.localPosition = Vector3.zero;
            root.localScale = Vector3.one;
            root.localEulerAngles = Vector3.zero;

            // Expects a child named "Model" that carries an Animation with an "IDLE01" clip.
            Transform model = root.Find("Model");
            Animation animation = model.GetComponent<Animation>();
            animation.Play("IDLE01");
        }
        #endregion
    }
}
