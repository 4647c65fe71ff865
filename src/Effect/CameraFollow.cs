using UnityEngine;

namespace Effect
{
    /// <summary>
    /// Keeps the camera at distance behind (along -z) and height above its target, looking at it.
    /// The view does not turn with the target.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        public float distance = 10.0f;
        public float height = 15.0f;

        private Transform m_target = null;
        private bool m_bIsUpdatePosition = true;

        private static CameraFollow s_instance = null;
        public static CameraFollow instace
        {
            get { return s_instance; }
        }

        public bool IsUpdatePosition
        {
            get { return m_bIsUpdatePosition; }
            set { m_bIsUpdatePosition = value; }
        }

        void Awake()
        {
            s_instance = this;
        }

        public void SetTarget(Transform target)
        {
            m_target = target;
        }

        void Update()
        {
            if (!m_bIsUpdatePosition || null == m_target)
            {
                return;
            }
            transform.position = m_target.position + new Vector3(0, height, -distance);
            transform.LookAt(m_target);
        }
    }
}
