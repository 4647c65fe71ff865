/*
 * Base of the scene-script steps that Scene runs in order, plus the factory that turns a step XML
 * node into the right subclass. CreateSceneStep picks a class from the 'type' attribute, attaches
 * the owning Scene, reads an optional 'time' attribute and lets the subclass Load its own
 * children. At run time, Start records the start time and Update finishes the step once Time
 * seconds have passed. Finish marks the step done and calls the Scene's Update so the next step
 * begins straight away.
 */
using Utility.Export;
using System;
using System.Xml;
using UnityEngine;

namespace Client.Scene
{
    class SceneStepBase : IDisposable
    {
        /// <summary>
        /// 步骤类型
        /// </summary>
        public EnumSceneStepType StepType
        {
            get { return m_eSceneStepType; }
        }

        private Scene scene;
        /// <summary>
        /// 场景
        /// </summary>
        public Scene Scene
        {
            get { return m_scene; }
            set { m_scene = value; }
        }

        private float time;
        /// <summary>
        /// 等待时间
        /// </summary>
        public float Time
        {
            get { return time; }
            set { time = value; }
        }


        public bool IsFinished
        {
            get { return m_bFinished; }
        }

        public bool IsStarted
        {
            get { return m_bStarted; }
        }

        /// <summary>
        /// 通过XMLElement创建引导步骤
        /// </summary>
        public static SceneStepBase CreateSceneStep(XmlNode node, Scene scene)
        {
            SceneStepBase newStep = null;

            try
            {
                // The cast throws when the node is not an element; the catch below then logs the
                // error and returns null.
                XmlElement elementStep = (XmlElement)node;
                string strType = elementStep.GetAttribute("type");
                // Matching ignores case, so 'EnemyBorn' and 'enemyborn' both create a
                // SceneStepEnemyBorn. 'waittip' is accepted but creates no object, so it yields
                // null like an unknown type, except that an unknown type also logs an error.
                switch (strType.ToLower())
                {
                    case "enemyborn":
                        newStep = new SceneStepEnemyBorn();
                        break;

                    case "waittip":
                        break;

                    default:
                        XLog.GetLog<SceneStepBase>().Error(string.Format("Can't Match Type:elementStep={0},{1}", strType, elementStep.OuterXml));
                        break;
                }

                if (null != newStep)
                {
                    newStep.Scene = scene;

                    if (elementStep.HasAttribute("time"))
                    {
                        // The invariant culture makes '1.5' mean one and a half seconds whatever
                        // the device locale; a malformed value throws into the catch below.
                        newStep.Time = (float)Convert.ToDouble(elementStep.GetAttribute("time"), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // A step whose Load returns false is logged and dropped, even though its Scene
                    // and Time were already set.
                    bool bResult = newStep.Load(elementStep);
                    if (!bResult)
                    {
                        XLog.GetLog<SceneStepBase>().Error(string.Format("tutorialStep.Load(elementStep):elementStep={0}", elementStep.OuterXml));
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                XLog.GetLog<SceneStepBase>().Fatal(ex.ToString());
                return null;
            }

            return newStep;
        }

        protected EnumSceneStepType m_eSceneStepType = EnumSceneStepType.eSceneStepType_Undefined;

        private Scene m_scene = null;

        private bool m_bFinished = false;

        private bool m_bStarted = false;

        private float m_fStartTime = 0.0f;

        private bool m_bDisposed = false;

        private IXLog m_log = XLog.GetLog<SceneStepBase>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public SceneStepBase()
        {
            this.m_eSceneStepType = EnumSceneStepType.eSceneStepType_Undefined;
        }

        /// <summary>
        /// 开始指定步骤
        /// </summary>
        /// <returns></returns>
        public virtual void Start()
        {
            // Update measures the step's timer from this time.
            m_fStartTime = UnityEngine.Time.time;

            m_bStarted = true;

            m_log.Debug(string.Format("{0}: Start", StepType.ToString()));
        }

        /// <summary>
        ///更新指定步骤
        /// </summary>
        public virtual void Update()
        {
            // With Time 2 and a start at 10 s, the first Update after 12 s calls Finish; with the
            // default Time 0, the first Update with any elapsed time finishes the step.
            if (Time >= 0f)
            {
                if (UnityEngine.Time.time - m_fStartTime > Time)
                {
                    Finish(null);
                }
            }
        }


        /// <summary>
        /// 重置
        /// </summary>
        public virtual void Reset()
        {
            // Clears the timer and both flags so the step can be started again; Time and Scene
            // keep their values.
            m_fStartTime = 0;
            m_bStarted = false;
            m_bFinished = false;
        }

        /// <summary>
        /// 脚本自动完成下一步
        /// </summary>
        public virtual bool Finish(System.Object customObj)
        {
            // Calling the Scene's Update here re-enters the scene runner, which sees this step
            // finished and starts the next one within this same call.
            m_bFinished = true;
            if (null != m_scene)
            {
                m_scene.Update();
            }

            return true;
        }

        /// <summary>
        /// 读取步骤
        /// </summary>
        /// <param name="nodeStep"></param>
        /// <returns></returns>
        public virtual bool Load(XmlNode nodeStep)
        {
            return true;
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <returns></returns>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.m_bDisposed)
            {
                return;
            }

            if (disposing)
            {

            }

            this.m_bDisposed = true;
        }
    }
}
