using System.Collections;
using Common;
using UnityEngine;

namespace Client.Item
{
    /// <summary>
    /// Places a dropped item: it stays hidden for a delay, then flies along a Bezier arc to its
    /// landing point and settles with a random yaw and scale.
    /// </summary>
    class ItemCastBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The coroutine runs on GameBehaviour.Instance, not on this component, so disabling this
        /// behaviour does not stop it.
        /// </summary>
        public void PlayCast(float fTime, Vector3 endPosition)
        {
            GameBehaviour.Instance.StartCoroutine(CastCoroutine(fTime, endPosition));
        }

        IEnumerator CastCoroutine(float fTime, Vector3 endPosition)
        {
            // The extra 0.001 s makes the wait non-zero even when fTime is 0.
            yield return new WaitForSeconds(fTime + 0.001f);
            gameObject.GetComponent<ItemBehaviour>().SetMeshVisible(true);

            float tSpeed = Singleton<Config.ConfigManager>.singleton.GetDropGoldSpeed();
            float high = Singleton<Config.ConfigManager>.singleton.GetDropGoldHigh();
            Vector3 startPos = transform.position;

            for (int i = 0; ; ++i)
            {
                // Each frame moves the curve parameter by 1/tSpeed. With tSpeed 30 the arc takes
                // about 30 frames. curTime stops at 1, the landing point, so the distance check
                // below ends the loop even when a step jumps past its window.
                float curTime = Mathf.Min(i / tSpeed, 1f);
                // The curve gets one control point at the midpoint raised by the configured
                // height, so the path arcs up and lands on endPosition.
                transform.position = Effect.BezierUtil.CalculateCubicBezierPoint(
                    curTime, startPos, (startPos + endPosition)/2 + new Vector3(0, high, 0), endPosition);

                // The loop ends on nearness to the target, within 0.1, rather than on the curve
                // parameter reaching 1.
                if (Vector3.Distance(endPosition, transform.position) < 0.1f)
                {
                    float scale = UnityEngine.Random.Range(Config.ConfigManager.singleton.GetDropGoldMinScale(), Config.ConfigManager.singleton.GetDropGoldMaxScale());
                    gameObject.transform.eulerAngles = new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0);
                    gameObject.transform.localScale = new Vector3(scale, scale, scale);
            
                    yield break;
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }
}
