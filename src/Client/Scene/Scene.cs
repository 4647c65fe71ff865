/*
 * Plays a scene script as an ordered list of steps read from XML. OnLoadFinished builds the list
 * from scene/steps/step nodes through SceneStepBase.CreateSceneStep. Once m_bStarted is set,
 * Update starts the current step, ticks it while it runs, moves on when it reports finished, and
 * calls Finish after the last step. A step's own Finish calls back into Update, so the scene can
 * advance inside a step's Update call. Dispose releases every step and empties the list.
 */
using Utility.Export;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Client.Scene
{
    class Scene : IDisposable
    {
        /// <summary>
        /// 场景Id
        /// </summary>
        public int Id
        {
            get { return m_nId; }
        }

        /// <summary>
        /// 当前步骤索引
        /// </summary>
        protected int m_nCurrentStepIndex = 0;

        protected bool m_bStarted = false;

        protected bool m_bFinished = false;

        /// <summary>
        /// 场景步骤列表
        /// </summary>
        private List<SceneStepBase> m_listStep = new List<SceneStepBase>();

        private int m_nId = 0;

        private bool m_bDisposed = false;

        private IXLog m_log = XLog.GetLog<Scene>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public Scene(int nId)
        {
            this.m_nId = nId;

            
        }

        //加载
        public bool Init()
        {
            return true;
        }

        //加载,开启
        public void Update()
        {
            // Nothing happens until m_bStarted is true.
            if (!m_bStarted) return;

            // 得到当前步骤
            if (0 <= m_nCurrentStepIndex &&
                m_nCurrentStepIndex < m_listStep.Count)
            {
                SceneStepBase sceneStep = m_listStep[m_nCurrentStepIndex];

                //结束
                if (sceneStep.IsFinished)
                {
                    m_nCurrentStepIndex++;
                    if (m_nCurrentStepIndex < m_listStep.Count)
                    {
                        sceneStep = m_listStep[m_nCurrentStepIndex];
                        sceneStep.Start();
                    }
                    else
                    {
                        Finish();
                    }
                }
                else
                {
                    // A step that has not started gets Start on this call and its first Update on
                    // the next call.
                    if (sceneStep.IsStarted)
                    {
                        sceneStep.Update();
                    }
                    else
                    {
                        sceneStep.Start();
                    }
                }
            }
        }

        /// <summary>
        /// 脚本自动完成
        /// </summary>
        public void Finish()
        {
        }

        private bool LoadXML(string strFilePath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null XmlResolver stops the parser from fetching external resources such as DTDs or
            // entities during the load.
            xmlDoc.XmlResolver = null;

            xmlDoc.Load(strFilePath);
            return OnLoadFinished(xmlDoc);
        }

        /// <summary>
        /// 加载回调
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private bool OnLoadFinished(XmlDocument doc)
        {
            if (null == doc) return false;

            try
            {
                XmlNode root = doc.SelectSingleNode("scene");
                if (null == root)
                {
                    m_log.Error("null == root");
                    return false;
                }

                XmlNode nodeSteps = root.SelectSingleNode("steps");
                if (null == nodeSteps)
                {
                    m_log.Error("null == nodeSteps");
                    return false;
                }

                XmlNodeList nodeList = nodeSteps.SelectNodes("step");
                if (null == nodeList)
                {
                    m_log.Error("null == nodeList");
                    return false;
                }

                // The factory returns null for a 'waittip' step or a step whose Load fails, and
                // those are skipped, so list positions can differ from the order of step nodes in
                // the file.
                foreach (XmlNode elementStep in nodeList)
                {
                    SceneStepBase sceneStep = SceneStepBase.CreateSceneStep(elementStep, this);
                    if (null == sceneStep)
                    {
                        continue;
                    }

                    m_listStep.Add(sceneStep);
                }
            }
            catch (Exception ex)
            {
                // Any exception logs a fatal error and returns false, but steps already added stay
                // in m_listStep.
                m_log.Fatal(ex.ToString());
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (this.m_bDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Each step is disposed before the list is cleared.
                for (int i = 0; i < this.m_listStep.Count; i++)
                {
                    SceneStepBase step = this.m_listStep[i];
                    step.Dispose();
                }
                this.m_listStep.Clear();

            }

            this.m_bDisposed = true;
        }
    }
}
