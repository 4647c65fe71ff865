/*
 * Drives a dialog in which three buttons swap which of three player model prefabs is shown in a
 * render slot. An attack button then spawns an opponent model, slides the labels and buttons to
 * new spots, and plays timed animation clips on both models. OnShow and each selection button call
 * RemoveUserModel and then LoadUserModel, which record the current choice in m_userModelType and
 * the model's Animation in m_userAnimation. The attack path fills m_AIAnimation through
 * LoadAIModel and starts three coroutines on GameBehaviour.Instance. Those coroutines read both
 * Animation fields only when their delays run out, so they play on whichever models are loaded at
 * that moment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.UI.UICommon;
namespace Client.UI
{
	public class DlgStorePrizeDraw : DlgBase<DlgStorePrizeDraw, DlgStorePrizeDrawBehaviour>
	{
        /// <summary>
        /// Holds the selection last passed to LoadUserModel; the button handlers compare against it
        /// so they skip reloading the model already chosen.
        /// </summary>
        private UserModelType m_userModelType = UserModelType.Cloth;
        /// <summary>
        /// Animation found on the "Model" child of the current player instance; null until the
        /// first successful load, and kept from the previous load when a later load fails.
        /// </summary>
        private Animation m_userAnimation = null;
        /// <summary>
        /// Set only by LoadAIModel, so it stays null until the first attack, and the delay
        /// coroutines skip it until then.
        /// </summary>
        private Animation m_AIAnimation = null;
        public override string fileName
        {
            get
            {
                return "DlgStorePrizeDraw";
            }
        }

        public override int layer
        {
            get
            {
                return 0;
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
            uiBehaviour.m_Button_Cloth.RegisterClickEventHandler(Button_ClothHandler);
            uiBehaviour.m_Button_Clipper.RegisterClickEventHandler(Button_ClipperHandler);
            uiBehaviour.m_Button_Stone.RegisterClickEventHandler(Button_StoneHandler);
            uiBehaviour.m_Button_attack.RegisterClickEventHandler(Button_attackHandler);
        }


	  /// <summary>
	  /// Tilts both model render pictures 30 degrees about the z axis, then reloads the Cloth
	  /// model, so each show starts from the same selection whatever was picked before.
	  /// </summary>
	  protected override void OnShow()
	  {
		  base.OnShow();
          uiBehaviour.m_UserModelRender.CachedTransform.localRotation = Quaternion.Euler(0, 0, 30);
          uiBehaviour.m_AIModelRender.CachedTransform.localRotation = Quaternion.Euler(0, 0, 30);
          RemoveUserModel();
          LoadUserModel(UserModelType.Cloth);
	  }

      /// <summary>
      /// Each selection handler returns early when its type is already current, and otherwise swaps
      /// the model; all three return true in both cases.
      /// </summary>
      private bool Button_ClothHandler(IXUIObject uiobject)
      {
          if (m_userModelType == UserModelType.Cloth)
              return true;
          RemoveUserModel();
          LoadUserModel(UserModelType.Cloth);
          return true;
      }
      private bool Button_ClipperHandler(IXUIObject uiobject)
      {
          if (m_userModelType == UserModelType.Clipper)
              return true;
          RemoveUserModel();
          LoadUserModel(UserModelType.Clipper);

          return true;
      }
      private bool Button_StoneHandler(IXUIObject uiobject)
      {
          if (m_userModelType == UserModelType.Stone)
              return true;
          RemoveUserModel();
          LoadUserModel(UserModelType.Stone);
          return true;
      }
      private bool Button_attackHandler(IXUIObject uiobject)
      {
          uiBehaviour.m_Sprite_unknown.SetVisible(false);
          // The opponent always gets the clipper model, whatever the player picked. An earlier
          // attack's opponent is removed first, so one model stands under the render root.
          Transform aiModelRoot = GameBehaviour.Instance.RenderStoreAIModel.GetChild(0);
          // Object.Destroy takes effect at the end of the frame, so childCount does not shrink
          // during this loop and the forward index reaches every child; the model LoadAIModel adds
          // below is attached after the loop and is not touched.
          for (int i = 0; i < aiModelRoot.childCount; ++i)
          {
              UnityEngine.Object.Destroy(aiModelRoot.GetChild(i).gameObject);
          }
          LoadAIModel(AIModelType.Clipper);
          // Labels and buttons tween to new positions over 1 second; the first coroutine below
          // fires at 1.1 seconds, just after these moves end.
          UIManager.singleton.BeginTweenPosition(uiBehaviour.m_Label_attack.CachedGameObject, 1.0f,
              new Vector3(50f, 100, -0.5f));
          UIManager.singleton.BeginTweenPosition(uiBehaviour.m_Label_attackslogan.CachedGameObject, 1.0f,
              new Vector3(50f, 35, -0.5f));
          UIManager.singleton.BeginTweenPosition(uiBehaviour.m_Button_Cloth.CachedGameObject, 1.0f, 
              new Vector3(-77f, -68, -30f));
          UIManager.singleton.BeginTweenPosition(uiBehaviour.m_Button_Clipper.CachedGameObject, 1.0f, 
              new Vector3(-184.0f, -68f, -30f));
          UIManager.singleton.BeginTweenPosition(uiBehaviour.m_Button_Stone.CachedGameObject, 1.0f,
              new Vector3(-292f, -68f, -30f));
          UIManager.singleton.BeginTweenPosition(uiBehaviour.m_Button_attack.CachedGameObject, 1.0f,
              new Vector3(34.0f, -68f, -30f));
          // Timeline: the switch clip plays at 1.1 s, the skill clip at 2 s while the render
          // pictures slide for 0.467 s (ending near 2.467 s), and the result clips at 2.5 s. The
          // coroutines are hosted by GameBehaviour.Instance, and each press of attack starts a new
          // set.
          GameBehaviour.Instance.StartCoroutine(
                DelayPlaySwitchAnimation(1.1f));
          GameBehaviour.Instance.StartCoroutine(
                DelayPlaySkillAnimation(2f));
          GameBehaviour.Instance.StartCoroutine(
                DelayPlayResultAnimation(2.5f));
          return true;
      }


		/// <summary>
		/// GetComponentsInChildren returns the holder's own Transform plus its active descendants,
		/// and each one whose GameObject is not named "Model" is destroyed, so an object of that
		/// name survives. The array is collected before LoadUserModel adds the new model, so the
		/// new instance is not in it.
		/// </summary>
		private void RemoveUserModel()
		{
			Transform holder = GameBehaviour.Instance.RenderStoreUserModel.GetChild(0).transform;
			Transform[] trans = holder.GetComponentsInChildren<Transform>();

			if (trans != null && trans.Length > 0)
			{
				foreach (Transform tra in trans)
				{
					if (tra.gameObject.name != "Model")
						UnityEngine.Object.Destroy(tra.gameObject);
				}
			}
			else
			{
				Debug.Log("RemoveUserModel RenderModel1Childs.Length<1");
			}
		}
		/// <summary>
		/// The prefab needs a BoxCollider, a Rigidbody, at least two children and a child named
		/// "Model" with an Animation, or the calls below throw. The chosen button's background
		/// sprite is shown and the other two are hidden before the load is tried.
		/// </summary>
		private void LoadUserModel(UserModelType buttonType)
		{
			string path = "";
			switch (buttonType)
			{
                case UserModelType.Clipper:
					path = "Model/Player/jiandao";
                    uiBehaviour.m_Sprite_ClipperBg.SetVisible(true);
                    uiBehaviour.m_Sprite_ClothBg.SetVisible(false);
                    uiBehaviour.m_Sprite_StoneBg.SetVisible(false);
					break;
                case UserModelType.Cloth:
                    {
                         uiBehaviour.m_Sprite_ClipperBg.SetVisible(false);
                         uiBehaviour.m_Sprite_ClothBg.SetVisible(true);
                         uiBehaviour.m_Sprite_StoneBg.SetVisible(false);
                    }
					path = "Model/Player/bu";
					break;
                case UserModelType.Stone:
					{
                        uiBehaviour.m_Sprite_ClipperBg.SetVisible(false);
                        uiBehaviour.m_Sprite_ClothBg.SetVisible(false);
                        uiBehaviour.m_Sprite_StoneBg.SetVisible(true);
					}
					path = "Model/Player/shitou";
					break;
			}
            // Recorded before the load, so a failed load still counts as current, and pressing the
            // same button again returns early without retrying.
            m_userModelType = buttonType;
			GameObject target = Resources.Load(path) as GameObject;
			if (target == null)
			{
				Debug.Log("DlgStoreMode LoadUserModel null==obj");
				return;
			}

			var obj = UnityEngine.Object.Instantiate(target) as GameObject;
			obj.GetComponent<BoxCollider>().enabled = false;
			obj.GetComponent<Rigidbody>().useGravity = false;
			// Deactivated before the layer pass, so GetComponentsInChildren below skips this child
			// and its subtree, which keep their own layers.
			obj.transform.GetChild(1).gameObject.SetActive(false);
			obj.layer = 19;
			Transform[] trans = obj.GetComponentsInChildren<Transform>();
			foreach (var tra in trans)
			{
				tra.gameObject.layer = 19;
			}

			Transform root = obj.transform;
			// Parented under the same holder that RemoveUserModel clears. The world angles set
			// next are then replaced by a zero local rotation, so the model ends at the holder's
			// position and orientation at unit scale.
			root.parent = GameBehaviour.Instance.RenderStoreUserModel.GetChild(0).transform;
			root.localPosition = Vector3.zero;
			root.eulerAngles = new Vector3(10, 320, 0);
			root.localScale = Vector3.one;
			root.localEulerAngles = Vector3.zero;
			Transform tr = root.Find("Model");
			
			Animation anim = tr.GetComponent<Animation>();
            // Stopped so the model rests until the attack coroutines play clips on it.
            anim.Stop();
            m_userAnimation = anim;
		}

        /// <summary>
        /// Same setup as LoadUserModel, but under the first child of RenderStoreAIModel, with no
        /// background sprites and no type field; the attack handler always passes Clipper.
        /// </summary>
        private void LoadAIModel(AIModelType aiModelType)
        {
            string path = "";
            switch (aiModelType)
            {
                case AIModelType.Clipper:
                    path = "Model/Player/jiandao";
                    break;
                case AIModelType.Cloth:
                    path = "Model/Player/bu";
                    break;
                case AIModelType.Stone:
                    {
                        path = "Model/Player/shitou";
                    }
                    break;
            }
            GameObject target = Resources.Load(path) as GameObject;
            if (target == null)
            {
                Debug.Log("DlgStoreMode LoadAIModel null==obj");
                return;
            }

            var obj = UnityEngine.Object.Instantiate(target) as GameObject;
            obj.GetComponent<BoxCollider>().enabled = false;
            obj.GetComponent<Rigidbody>().useGravity = false;
            obj.transform.GetChild(1).gameObject.SetActive(false);
            obj.layer = 19;
            Transform[] trans = obj.GetComponentsInChildren<Transform>();
            foreach (var tra in trans)
            {
                tra.gameObject.layer = 19;
            }

            Transform root = obj.transform;
            root.parent = GameBehaviour.Instance.RenderStoreAIModel.GetChild(0).transform;
            root.localPosition = Vector3.zero;
            root.eulerAngles = new Vector3(10, 320, 0);
            root.localScale = Vector3.one;
            root.localEulerAngles = Vector3.zero;
            Transform tr = root.Find("Model");

            Animation anim = tr.GetComponent<Animation>();
            anim.Stop();
            // The opponent's Animation is kept for the attack's delayed clips.
            m_AIAnimation = anim;
        }


        /// <summary>
        /// Each delay coroutine waits its time, then reads each Animation field as it stands at
        /// that moment and skips a null one; clips are looked up by name on each model's Animation.
        /// </summary>
        private IEnumerator DelayPlaySwitchAnimation(float delay)
        {
            yield return new WaitForSeconds(delay);
            
            if (m_userAnimation != null)
            {
                m_userAnimation.Play("SWITCH");
             
            }
            if (m_AIAnimation != null)
            {
                m_AIAnimation.Play("SWITCH");
            }
        }

        private IEnumerator DelayPlaySkillAnimation(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The two render pictures cross over: the player's slides toward x 502 and the
            // opponent's toward x -475, both over 0.467 s.
            UIManager.singleton.BeginTweenPosition(uiBehaviour.m_UserModelRender.CachedGameObject, 0.467f,
                 new Vector3(502f, -86.0f, -23.48f));
            UIManager.singleton.BeginTweenPosition(uiBehaviour.m_AIModelRender.CachedGameObject, 0.467f,
                 new Vector3(-475f, -16, -20f));
            if (m_userAnimation != null)
            {
                m_userAnimation.Play("SKILL01");
            }
            if (m_AIAnimation != null)
            {
                m_AIAnimation.Play("SKILL01");
            }
        }
        /// <summary>
        /// The player's model plays SKILL02 while the opponent's plays DEATH, the same outcome
        /// whichever model the player selected.
        /// </summary>
        private IEnumerator DelayPlayResultAnimation(float delay)
        {
            yield return new WaitForSeconds(delay);
            if (m_userAnimation != null)
            {
                m_userAnimation.Play("SKILL02");

            }
            if (m_AIAnimation != null)
            {
                m_AIAnimation.Play("DEATH");
            }
        }
	}
}
