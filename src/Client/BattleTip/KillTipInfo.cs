/*
 * Holds one queued kill tip: a title, a content line and the Time.time value at which
 * BattleTipInfoManager created it, passed in as the start time.
 */
namespace Client.BattleTip
{
    public class KillTipInfo
    {
        public string titleContent = string.Empty; //标题内容
        public string tipContent = string.Empty;   //提示内容

        private float m_startTime;                          //开始显示的时间
        public float StartTime
        {
            get { return m_startTime; }
            set { m_startTime = value; }
        }

        public KillTipInfo()
        { }

        public KillTipInfo(string titleContent, string tipContent, float startTime)
        {
            this.titleContent = titleContent;
            this.tipContent = tipContent;
            this.StartTime = startTime;
        }
    }
}
