/*
 * A scene step that spawns one AI player. Load reads the enemy type id from a 'typeid' child and
 * the spawn point from a 'pos' child. Start then creates the AI through PlayerManager, activates
 * it and places it at that point.
 */
using Utility.Export;
using System;
using System.Xml;
using UnityEngine;

namespace Client.Scene
{
    class SceneStepEnemyBorn : SceneStepBase
    {

        /// <summary>
        /// 敌人默认出生坐标
        /// </summary>
        private Vector2 m_vec2Pos = Vector2.zero;
        private int enemyTypeId;

        public int EnemyTypeId
        {
            get { return enemyTypeId; }
            set { enemyTypeId = value; }
        }
        private IXLog m_log = XLog.GetLog<SceneStepEnemyBorn>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public SceneStepEnemyBorn()
        {
            m_eSceneStepType = EnumSceneStepType.eSceneStepType_EnemyBorn;
        }

        /// <summary>
        /// 读取步骤
        /// </summary>
        /// <param name="nodeStep"></param>
        /// <returns></returns>
        public override bool Load(XmlNode nodeStep)
        {
            if (null == nodeStep)
            {
                return false;
            }

            XmlNode node = nodeStep.SelectSingleNode("typeid");
            if (null == node)
            {
                return false;
            }
            // A non-numeric typeid throws here; CreateSceneStep catches it and drops the step.
            this.EnemyTypeId = Convert.ToInt32(node.InnerText);

            // The 'pos' child is required like 'typeid', and Load returns false when either is
            // missing.
            XmlNode elementStartPoint = nodeStep.SelectSingleNode("pos");
            if (null == elementStartPoint)
            {
                return false;
            }

            this.m_vec2Pos = UnityTools.String2Vector2(elementStartPoint.InnerText);

            return true;
        }




        /// <summary>
        /// 开始指定步骤
        /// </summary>
        /// <returns></returns>
        public override void Start()
        {
            // The base Start runs first, so the step's timer runs and the step can finish even
            // when creating the enemy fails below.
            base.Start();

            Player.PlayerBase enemy = global::Common.Singleton<Player.PlayerManager>.singleton.CreatePlayerAI(this.EnemyTypeId, 0);
            if (null == enemy)
            {
                m_log.Error("null == enemy:"+EnemyTypeId);
                return;
            }

            // The AI is activated before it is moved to the spawn position.
            enemy.SetActive(true);
            enemy.SetPosition(m_vec2Pos);
        }
    }
}
