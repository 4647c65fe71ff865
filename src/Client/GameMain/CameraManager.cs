/*
 * Controls the scene's main camera through a singleton. It caches the camera transform on first
 * use and attaches a CameraShake to it in Init. It also moves the camera, sets the orthographic
 * size, and passes target, follow toggle and distance/height to a CameraFollow. Shake stays null
 * until Init runs.
 */
using UnityEngine;
using Utility.Export;

using CameraShake = Effect.CameraShake;
using CameraFollow = Effect.CameraFollow;
namespace Client.GameMain
{
    public class CameraManager : global::Common.Singleton<CameraManager>
    {
        public CameraShake Shake
        {
            get
            {
                return m_shake;
            }
        }
        Transform m_tranMainCamera = null;
        private CameraShake m_shake;

        public void Init()
        {
            if (null == m_tranMainCamera)
            {
                m_tranMainCamera = Camera.main.transform;
            }

            // Each call adds another CameraShake component and points Shake at the newest one.
            m_shake = m_tranMainCamera.gameObject.AddComponent<CameraShake>();
        }

        public void UpdatePosition(Vector2 pos)
        {
            if (null == m_tranMainCamera)
            {
                m_tranMainCamera = Camera.main.transform;
            }
            // The z coordinate is forced to 0, so a position of (3, 4) places the camera at (3, 4,
            // 0) in its parent's space.
            m_tranMainCamera.localPosition = new Vector3(pos.x,pos.y,0);
        }


        public void SetSize(int size)
        {
            Camera.main.orthographicSize = size;

        }

        public void SetTarget(Transform target)
        {
            CameraFollow camera = Camera.main.GetComponent<CameraFollow>();
            if (camera != null)
                camera.SetTarget(target);
        }

        public void SetUpdatePosition(bool isUpdatePosition)
        {
            CameraFollow camera = Camera.main.GetComponent<CameraFollow>();
            if (camera != null)
                camera.IsUpdatePosition = isUpdatePosition;
        }

        public void SetVisionFiled(float distance, float height)
        {
            // Writes through the static CameraFollow.instace rather than the main camera's own
            // component, unlike SetTarget and SetUpdatePosition.
            CameraFollow.instace.distance = distance;
            CameraFollow.instace.height = height;
        }
    }
}
