/*
 * Loads the game's tuning values from an XML file into one ConfigData object and exposes each
 * value through a getter. Init reads config/config.xml, passes every Config element under the Root
 * element to ConfigData.Load, then asks ItemManager to load the item configuration. LoadXml logs
 * and returns on an empty path, a missing Root or any exception, so ConfigData keeps whatever
 * values it already had. The getters only return fields, so they can be called before Init and
 * then give ConfigData's initial values.
 */
using System;
using Utility;
using Config;
using Common;
using UnityEngine;
using System.Xml;
using UnityAssetEx.Export;
using Client.Data;

namespace Config
{
  internal class ConfigManager : Common.Singleton<ConfigManager>
  {
        /// <summary>
        /// Created together with the manager and never replaced, so getters never see null; LoadXml
        /// fills this same instance.
        /// </summary>
        private ConfigData m_ConfigData = new ConfigData();            // 配置表实例
        private Utility.Export.IXLog m_log = XLog.GetLog<ConfigManager>();

        // 配置表属性访问接口属性，用于获取配置数据
        public ConfigData MyConfigData
        {
            get
            {
                // Returns the live instance, so changes made through it show up in every getter
                // below.
                return m_ConfigData;
            }
        }

        // 初始化
        public void Init()
        {
            string strConfigXmlPath = "config/config.xml";
            // LoadXml only logs its errors, so the item configuration below still loads when this
            // file fails.
            LoadXml(strConfigXmlPath); 

            //读取道具配置
            Common.Singleton<Client.Item.ItemManager>.singleton.LoadConfig();
        }

        // 加载本地配置文件
        public void LoadXml(string strConfigFile)
        {
            if (string.IsNullOrEmpty(strConfigFile))
            {
                m_log.Error("LoadXml:string.IsNullOrEmpty(strConfigFile) == true");
                return;
            }

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // The full path is resolved twice, once for this log line and once to open the
                // file.
                m_log.Debug(UnityAssetEx.Export.ResourceManager.GetFullPath(strConfigFile, false));
                using (System.IO.Stream stream = CustomFileReader.OpenFile(UnityAssetEx.Export.ResourceManager.GetFullPath(strConfigFile, false)))
                {
                    // The stream is closed as soon as the document is parsed, and the node walk
                    // below works on the in-memory copy.
                    xmlDoc.Load(stream);
                }
                // The XPath "Root" matches only a top-level element of that name; a file whose
                // root element has another name is logged and ignored.
                XmlNode root = xmlDoc.SelectSingleNode("Root");
                if (null == root)
                {
                    m_log.Error("null == root");
                    return;
                }
                // Only direct children of Root named Config are read. Each one is loaded, in
                // document order, into the same ConfigData.
                XmlNodeList nodeList = root.SelectNodes("Config");
                if (null == nodeList)
                {
                    m_log.Error("null == nodeList");
                    return;
                }
                foreach (XmlNode node in nodeList)
                {
                    m_ConfigData.Load(node);
                }
            }
            catch (Exception ex)
            {
                // Parse and read errors end here, and any Config elements loaded before the error
                // stay applied.
                m_log.Error(ex.ToString());
            }
        }

        // 获取总玩家数量
        public uint GetTotalCount()
        {
            // Reads PlayerAICount; the single-player total comes from the separate
            // SimplePlayerAICount field below.
            return m_ConfigData.PlayerAICount;
        }

        // 获得单机模式的总玩家数
        public uint SimplePlayerAICount() 
        {
            // Both player counts are uint, so they can never be negative.
            return m_ConfigData.SimplePlayerAICount;
        }
 
        // 获取游戏语言
        public uint GetLanguage()
        {
            return m_ConfigData.Language;
        }

        // 获取道具速度
        public float GetItemSpeed()
        {
            return m_ConfigData.ItemSpeed;
        }

        // 获取道具耐久度（过期时间）
        public int GetItemHP()
        {
            // Returns the ItemHP field as an int; the comment above ties it to item expiry.
            return m_ConfigData.ItemHP;
        }

        // 获取游戏时间
        public int GetGameTime()
        {
            return m_ConfigData.GameTime;
        }

        // 获取游魂移动速度
        public int GetJungleSpeed()
        {
            return m_ConfigData.JungleSpeed;
        }


        // 获取随机道具生成起始轮数
        public int GetRandomItemStartIndex()
        {
            return m_ConfigData.RandomItemStartIndex;
        }

        // 玩家初始化生成金币的初始半径
        public int GetInitRadius()
        {
            return m_ConfigData.InitRadius;
        }

        // 获得金币道具数量（固定的）
        public int GetCoinItemCount() 
        {
            return m_ConfigData.CoinItemCount;
        }

        // 获得移动金币道具数量（会变）
        public int GetMoveCoinItemCount()
        {
            return m_ConfigData.MoveCoinItemCount;
        }

        // 获得移动金币道具的速度
        public float GetMoveCoinSpeed()
        {
            return m_ConfigData.MoveCoinItemSpeed;
        }

        // 获得随机道具数量
        public int GetRandomItemCount() 
        {
            return m_ConfigData.RandomItemCount;
        }

        // 获取death范围
        public int GetDeadRange()
        {
            return m_ConfigData.DeadRange;
        }

        // 电脑玩家搜寻范围
        public int GetSearchRange() 
        {
            return m_ConfigData.SearchRange;
        }

        // 电脑玩家搜寻的时长
        public int GetSearchDuration() 
        {
            return m_ConfigData.SearchDuration;
        }

        // 角色攻击保护时长
        public float GetProtectTime() 
        {
            return m_ConfigData.ProtectTime;
        }

        // 角色动作整体加速倍数
        public float GetAnimSpeedFactor() 
        {
            return m_ConfigData.AnimSpeedFactor;
        }

        // 加速功能增加的数值(增加权重还是增加大小)
        public int GetSpeedSkillValue() 
        {
            // The speed skill has three separate int fields: value, duration and cooldown.
            return m_ConfigData.SpeedSkillValue;
        }

        // 加速功能持续时间 
        public int GetSpeedSkillDuration()
        {
            return m_ConfigData.SpeedSkillDuration;
        }

        // 加速功能的冷却时间
        public int GetSpeedSkillCooldown() 
        {
            return m_ConfigData.SpeedSkillCooldown;
        }

        //生成道具后被引导范围
        public int GetAIWarningRange()
        {
            return m_ConfigData.AIWarningRange;  
        }

        //被引导后跑向道具的时长
        public float GetAIWarningDuration()
        {
            return m_ConfigData.AIWarningDuration;
        }

           /// <summary>
        /// 获取飞行距离
        /// </summary>
        public float GetFlyDistance()
        {
            return m_ConfigData.FlyDistance;
        }

        /// <summary>
        /// 获取飞行时间
        /// </summary>
        public float GetFlyDuration()
        {
            return m_ConfigData.FlyDuration;
        }

        /// <summary>
        /// 获取后效时间
        /// </summary>
        public float GetAfterFlyDuration()
        {
            return m_ConfigData.AfterFlyDuration;
        }

        /// <summary>
        /// 获取硬直时间
        /// </summary>
        public float GetStiffDuration()
        {
            return m_ConfigData.StiffDuration;
        }

        /// <summary>
        /// 获取转身时间
        /// </summary>
        public float GetTurnDuration()
        {
            return m_ConfigData.TurnDuration;
        }

        /// <summary>
        /// 获取攻击转身时间
        /// </summary>
        public float GetAttackTurnDuration()
        {
            return m_ConfigData.AttackTurnDuration;
        }

        /// <summary>
        /// 获取控制台检测角色范围
        /// </summary>
        public int GetControllerRange()
        {
            return m_ConfigData.ControllerRange;
        }

        /// <summary>
        /// 获取最大能量
        /// </summary>
        public float GetMaxEnergyValue()
        {
            // The energy and speed values in this group are floats, read straight from ConfigData
            // with no clamping or validation here.
            return m_ConfigData.MaxEnergyValue;
        }

        /// <summary>
        /// 被攻击后每秒扣除的加速能量(绝对值)
        /// </summary>
        public float GetAddSpeedConsume()
        {
            return m_ConfigData.AddSpeedConsume;
        }

        /// <summary>
        /// 初始的加速
        /// </summary>
        public float GetInitAddedSpeed()
        {
            return m_ConfigData.InitAddedSpeed;
        }

        /// <summary>
        /// 基础加速追加值
        /// </summary>
        public float GetAddedSpeed()
        {
            return m_ConfigData.AddedSpeed;
        }

        /// <summary>
        /// 攻击恢复的能量
        /// </summary>
        public float GetRecoverAddSpeedValue()
        {
            return m_ConfigData.RecoverAddSpeedValue;
        }

        //额外奖励的持续时间
        public float GetDoubleKillDuration() 
        {
            // The double, triple and multi-kill durations are separate fields, one for each streak
            // size.
            return m_ConfigData.DoubleKillDuration;
        }
        //额外奖励的持续时间
        public float GetTripleKillDuration()
        {
            return m_ConfigData.TripleKillDuration;
        }
        //额外奖励的持续时间
        public float GetMutilKillDuration() 
        {
            return m_ConfigData.MutilKillDuration;
        }

        #region 结算界面
        /// <summary>
        /// 顶榜玩家名称颜色
        /// </summary>
        public string GetWinNameColor()
        {
            // Colors come back as the raw strings stored in ConfigData; no parsing happens here.
            return m_ConfigData.winNameColor;
        }

        /// <summary>
        /// 出局玩家名称颜色
        /// </summary>
        public string GetDeathNameColor()
        {
            return m_ConfigData.deathNameColor;
        }
        #endregion
        #region Map
        //获得自己的图标大小
        public float GetSelfMapIconSize() 
        {
            // Self, other-player and enemy icon sizes are three independent floats.
            return m_ConfigData.SelfMapIconSize;
        }

        //获得其他玩家在地图上的图标大小
        public float GetOtherMapIconSize() 
        {
            return m_ConfigData.OtherMapIconSize;
        }

        //获得敌对阵营在地图上的图标大小
        public float GetEnemyMapIconSize() 
        {
            return m_ConfigData.EnemyMapIconSize;
        }
        #endregion
        #region 视角
        /// <summary>
        /// 获取角色转身的距离
        /// </summary>
        public float GetRotatingDistance() 
        {
            return m_ConfigData.RotatingDistance;
        }
        #endregion

        #region 金币生成概率
        /// <summary>
        /// Returns DropGoldRatio as a float; the region title describes it as the gold spawn
        /// chance.
        /// </summary>
        public float GetDropGoldRatio()
        {
            return m_ConfigData.DropGoldRatio; 
        }
        //金币抛出的范围半径
        public float GetDropGoldRange()
        {
            return m_ConfigData.DropGoldRange; 
        }
        //抛出移动金币的速度
        public float GetDropGoldSpeed()
        {
            return m_ConfigData.DropGoldSpeed; 
        }
        //抛出移动金币的高度
        public float GetDropGoldHigh()
        {
            return m_ConfigData.DropGoldHigh; 
        }
        //掉落金比例（分母）
        public int GetDropGolddenominator()
        {
            // The only int in the gold drop group; the other drop values are floats.
            return m_ConfigData.DropGolddenominator;
        }
     
        //抛出移动金币的最小尺寸
        public float GetDropGoldMinScale()
        {
            return m_ConfigData.DropGoldMinScale; 
        }
        //抛出移动金币的最大尺寸
        public float GetDropGoldMaxScale()
        {
            return m_ConfigData.DropGoldMaxScale; 
        }

        /// <summary>
        /// ADCoin sits in the gold drop region but is read the same way, straight from ConfigData.
        /// </summary>
        public int GetADCoin()
        {
            return m_ConfigData.ADCoin;
        }
        #endregion
    }
  }
