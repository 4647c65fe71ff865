namespace Client.Act
{
    /// <summary>
    /// One piece of work run by ActWorkManager: Start when added, Update each frame until
    /// IsFinished, then End once. A derived work sets m_bIsFinished when it is done; the base has
    /// nothing to do and finishes on its first Update.
    /// </summary>
    public class ActWork
    {
        protected bool m_bIsFinished = false;

        public bool IsFinished
        {
            get { return m_bIsFinished; }
        }

        public virtual void Start()
        {
            m_bIsFinished = false;
        }

        public virtual void Update()
        {
            m_bIsFinished = true;
        }

        public virtual void End()
        {
        }
    }
}
