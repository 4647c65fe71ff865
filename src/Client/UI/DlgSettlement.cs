/*
 * Runs the end-of-match settlement screen. It scores the local player's match, turns that score
 * into a coin reward with a random multiplier, and animates the result before the player can
 * collect it. OnShow works out rank, score, basic coin and multiplier, then starts
 * ShowCoinAndBonus. That coroutine counts up the basic coins, sets isShow so Update spins the two
 * bonus labels like a slot reel, and then counts up the total. Update and ShowCoinAndBonus share
 * m_coroutine, so a tap while the total is counting stops it and shows the buttons at once.
 */
#region using

using System.Collections;
using Client.Data.User;
using Client.GameMain;
using Client.Player;
using Client.UI.UICommon;
using Common;
using Game;
using norleTia.Platform;
using UILib.Export;
using UnityEngine;
using Utility;
using Object = System.Object;

#endregion

namespace Client.UI
{
    public class DlgSettlement : DlgBase<DlgSettlement, DlgSettlementBehaviour>
    {
        /// <summary>
        /// Remaining wraps of m_Label_Bonus before the reel stops; OnShow resets it to 8 and Update
        /// decrements it once per wrap.
        /// </summary>
        private int totalRound = 8;
        /// <summary>
        /// Upward scroll speed of the bonus labels in units per second; OnShow sets it to 300 each
        /// time, and Update lowers it once fewer than three rounds remain.
        /// </summary>
        private float speed = 800f;
        private uint m_score;
        private int m_rank;
        private uint m_basicCoin;
        private int m_bonusMultiple;
        /// <summary>
        /// Reward that the Gain button adds to the balance: basic coin times multiplier, doubled by
        /// each accepted ad reward.
        /// </summary>
        private int m_totalCoin;
        /// <summary>
        /// Holds the total count-up only while a tap may skip it; null means there is nothing for
        /// Update to stop.
        /// </summary>
        private IEnumerator m_coroutine;

        public override string fileName
        {
            get { return "DlgSettlement"; }
        }

        public override uint Type
        {
            get { return (uint)EnumDlgType.eDlgType_GameMain; }
        }

        public override void Init()
        {
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Gates the reel animation in Update; ShowCoinAndBonus sets it after the basic coin
        /// count-up has finished.
        /// </summary>
        bool isShow = false;
        protected override void OnShow()
        {
            base.OnShow();
            totalRound = 8;
            isShow = false;
            speed = 300f;
            PlayerManager.singleton.RemoveAllPlayerObj();
            DlgJoyStick.singleton.Init();
            DlgKillShow.singleton.SetVisible(false);
            DlgContinue.singleton.SetVisible(false);

            uiBehaviour.m_Label_Result.SetText(LanguageManager.singleton.GetLabelById(75));
            uiBehaviour.m_Label_Gain.SetText(LanguageManager.singleton.GetLabelById(78));
            uiBehaviour.m_Label_Rank.SetText(LanguageManager.singleton.GetLabelById(9));
            uiBehaviour.m_Label_Score.SetText(LanguageManager.singleton.GetLabelById(13));
            uiBehaviour.m_Label_Kill.SetText(LanguageManager.singleton.GetLabelById(54));
            uiBehaviour.m_Label_ScoreValue.SetText(PlayerRole.singleton.Point.ToString());
            uiBehaviour.m_Label_KillValue.SetText(PlayerRole.singleton.KillCount.ToString());
            // Fills m_rank before GetScore runs, because the score gives a bonus for ranks 1 to 3.
            PlayerManager.singleton.GetTopPointPlayer(1, ref m_rank);
            uiBehaviour.m_Label_RankValue.SetText(m_rank.ToString());
            m_score = GetScore();
            Debug.Log("Score:" + m_score);
            int rank;
            // If any step below throws, the exception is only logged and ShowCoinAndBonus is not
            // started, so neither the coin count-up nor the buttons appear.
            try
            {
                m_basicCoin = DataBonusManager.Instance.GetBasicBonus(m_score, out rank);
                Debug.Log("Basic Coin:" + m_basicCoin);
                // Random.Range with int bounds excludes the upper one, so the roll passed in lies
                // between 1 and 100.
                m_bonusMultiple = DataBonusManager.Instance.GetRandomMultiple(rank, UnityEngine.Random.Range(1, 101));
                Debug.Log("Multiple:" + m_bonusMultiple);
                // Example: a basic coin of 15 with a multiplier of 3 gives a total of 45.
                m_totalCoin = (int)m_basicCoin * m_bonusMultiple;
                uiBehaviour.m_Sprite_Rank.SetSprite(DataBonusManager.Instance.GetRankName(rank));
                uiBehaviour.m_Sprite_Rank.CachedGameObject.GetComponent<Animation>().Play();
                GameBehaviour.Instance.StartCoroutine(ShowCoinAndBonus());
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
        protected override void OnRefresh()
        {
            base.OnRefresh();
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Gain.RegisterClickEventHandler(OnButtonGainClicked);
            uiBehaviour.m_Button_AD.RegisterClickEventHandler(OnButtonADClicked);
        }

        private bool OnButtonADClicked(IXUIObject uiobject)
        {
            // GetADreward runs when the plugin reports a finished reward video; the AD button is
            // hidden and Gain is moved to x = 0 to fill the gap.
            PluginToolWrapper.singleton.RegisterHeyzapSDKWatchRewardVideoAdSuccessCallBack(GetADreward);
            PluginToolWrapper.singleton.HeyzapSDK_ShowRewardVideoAd();
            uiBehaviour.m_Button_AD.SetVisible(false);
            uiBehaviour.m_Button_Gain.CachedTransform.localPosition = new Vector3(0, uiBehaviour.m_Button_Gain.CachedTransform.localPosition.y, uiBehaviour.m_Button_Gain.CachedTransform.localPosition.z);
            return true;
        }

        float lastADTime;
        private void GetADreward()
        {
            // A lastADTime of 0 means no reward has been granted yet; after one, any callback
            // within five seconds of it is ignored, so a repeated callback does not double the
            // total again.
            if (lastADTime != 0)
            {
                if (Time.time - lastADTime < 5f)
                    return;
            }
            // The old total is where the count-up starts, e.g. 45 doubles to 90 and the label
            // counts 46 to 90 at 0.02 s per step; this coroutine is not stored in m_coroutine, so
            // a tap does not skip it.
            int temp = m_totalCoin;
            m_totalCoin *= 2;
            lastADTime = Time.time;
            GameBehaviour.Instance.StartCoroutine(ShowTotalCoin(temp));
        }

        private bool OnButtonGainClicked(IXUIObject uiobject)
        {
            // Adds the reward to the saved balance and persists it before the dialog is hidden and
            // unloaded.
            UserDataCenter.singleton.BaseData.coin += m_totalCoin;
            UserDataCenter.singleton.Save();
            SetVisible(false);
            DlgGameEnd.singleton.SetVisible(true);
            UnLoad();
            return true;
        }

        /// <summary>
        /// Adds fixed points for each condition met, e.g. rank 2, a triple kill and 6 kills give 5
        /// + 2 + 1 = 8; ten or more kills pass both kill checks for 6 points, and all conditions
        /// together give 25.
        /// </summary>
        private uint GetScore()
        {
            uint score = 0;
            if (m_rank <= 3)
                score += 5;
            if (PlayerRole.singleton.PlayerBase.Islegend)
                score += 5;
            if (PlayerRole.singleton.PlayerBase.IsTriplekill)
                score += 2;
            if (PlayerRole.singleton.PlayerBase.IsQuadrakill)
                score += 3;
            if (PlayerRole.singleton.PlayerBase.IsPentakill)
                score += 4;
            if (PlayerRole.singleton.KillCount >= 5)
                score += 1;
            if (PlayerRole.singleton.KillCount >= 10)
                score += 5;
            return score;
        }

        private IEnumerator ShowCoinAndBonus()
        {
            yield return new WaitForSeconds(.5f);
            // Counts the coin label up by one every 0.02 s, so 50 basic coins take one second; a
            // basic coin of 0 leaves the label unchanged.
            for (int j = 0; j < m_basicCoin; ++j)
            {
                uiBehaviour.m_Label_Coin.SetText((j + 1).ToString());
                yield return new WaitForSeconds(.02f);
            }
            yield return new WaitForSeconds(.5f);
            isShow = true;
            yield return new WaitForSeconds(3.5f);
            // Stored so Update can stop the count-up on a tap; the null check afterward keeps
            // ShowButton from running again when Update has already stopped it and shown the
            // buttons.
            m_coroutine = ShowTotalCoin(0);
            yield return GameBehaviour.Instance.StartCoroutine(m_coroutine);
            if (m_coroutine != null)
            {
                ShowButton();
                m_coroutine = null;
            }
        }

        /// <summary>
        /// Both buttons start at half size and tween to full size in 0.1 s; without a ready ad only
        /// Gain is shown, centred, and an ad load is requested.
        /// </summary>
        private void ShowButton()
        {
            uiBehaviour.m_Button_Gain.CachedTransform.localScale = Vector3.one * .5f;
            uiBehaviour.m_Button_AD.CachedTransform.localScale = Vector3.one * .5f;
            uiBehaviour.m_Button_Gain.SetVisible(true);
            if (PluginToolWrapper.singleton.HeyzapSDK_IsRewardVideoAdReady())
            {
                uiBehaviour.m_Button_AD.SetVisible(true);
                UIManager.singleton.BeginTweenScale(uiBehaviour.m_Button_AD.CachedGameObject, .1f, new Vector3(1, 1, 1));
            }
            else
            {
                uiBehaviour.m_Button_Gain.CachedTransform.localPosition = new Vector3(0, uiBehaviour.m_Button_Gain.CachedTransform.localPosition.y, uiBehaviour.m_Button_Gain.CachedTransform.localPosition.z);
                PluginToolWrapper.singleton.HeyzapSDK_LoadRewardVideoAd();
            }
            UIManager.singleton.BeginTweenScale(uiBehaviour.m_Button_Gain.CachedGameObject, .1f, new Vector3(1, 1, 1));
        }

        /// <summary>
        /// Counts the total label up by one per 0.02 s from tempCoin to m_totalCoin; if tempCoin
        /// already reaches the total, the loop does not run.
        /// </summary>
        private IEnumerator ShowTotalCoin(int tempCoin)
        {
            while (tempCoin < m_totalCoin)
            {
                tempCoin++;
                uiBehaviour.m_Label_TotalCoin.SetText(tempCoin.ToString());
                yield return new WaitForSeconds(.02f);
            }
        }

        public override void Update()
        {
            // GetMouseButton is true for as long as the button is held, so any press during the
            // total count-up jumps the label to the final value and shows the buttons.
            if (Input.GetMouseButton(0))
            {
                if (m_coroutine != null)
                {
                    GameBehaviour.Instance.StopCoroutine(m_coroutine);
                    m_coroutine = null;
                    uiBehaviour.m_Label_TotalCoin.SetText(m_totalCoin.ToString());
                    ShowButton();
                }
            }
            if (!isShow)
                return;
            // Both labels rise together, and each wrap from y 45 back to -50 gives a new digit
            // from 1 to 9; only m_Label_Bonus wraps count totalRound down.
            if (totalRound > 0)
            {
                uiBehaviour.m_Label_Bonus.CachedTransform.localPosition += Vector3.up * Time.deltaTime * speed;
                uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition += Vector3.up * Time.deltaTime * speed;
                if (uiBehaviour.m_Label_Bonus.CachedTransform.localPosition.y >= 45)
                {
                    uiBehaviour.m_Label_Bonus.CachedTransform.localPosition = Vector3.up * -50;
                    uiBehaviour.m_Label_Bonus.SetText(UnityEngine.Random.Range(1, 10).ToString());
                    totalRound--;
                }
                if (uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition.y >= 45)
                {
                    uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition = Vector3.up * -50;
                    // Any wrap of m_Label_Bonus1 while one round remains shows the real multiplier
                    // instead of a random digit.
                    if (totalRound == 1)
                        uiBehaviour.m_Label_Bonus1.SetText(m_bonusMultiple.ToString());
                    else
                        uiBehaviour.m_Label_Bonus1.SetText(UnityEngine.Random.Range(1, 10).ToString());
                }
                // During the last rounds the reel slows by 250 units per second each second until
                // the speed drops to 100 or below.
                if (totalRound < 3)
                {
                    if (speed > 100f)
                        speed -= 250f * Time.deltaTime;
                }
            }
            else
            {
                // After the last round, m_Label_Bonus1 eases toward y = -5 at 20 units per second;
                // Min keeps it from overshooting, e.g. at y = -4.9 with a 0.02 s frame the step is
                // min(0.4, 0.1) = 0.1 and it lands on -5.
                if (uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition.y != -5f)
                {
                    float d = Mathf.Min(Time.deltaTime * 20f, Mathf.Abs(-5f - uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition.y));
                    if (uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition.y > -5f)
                        uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition -= Vector3.up * d;
                    else if (uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition.y < -5f)
                        uiBehaviour.m_Label_Bonus1.CachedTransform.localPosition += Vector3.up * d;
                }
            }
        }
    }
}
