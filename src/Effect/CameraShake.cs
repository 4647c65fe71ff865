/*
 * Shakes the camera in place. DoShake records the current pose and resets intensity and decay from
 * the two public tuning fields. Update then jitters position and rotation around that pose, with
 * the intensity falling by the decay each frame.
 */
using UnityEngine;

namespace Effect
{
    public class CameraShake : MonoBehaviour
    {
        public float shake_decay_debug = 0.003f;
        public float shake_intensity_debug = 0.05f;

        float shake_decay = 0.003f;
        float shake_intensity = 0.05f;

        bool isShake = false;

        Vector3 originPosition;
        Quaternion originRotation;


        void Update()
        {
            if (isShake == false) return;

            if (shake_intensity > 0)
            {
                transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
                transform.rotation = new Quaternion(
                    originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
                // With the defaults 0.05 and 0.003, intensity stays positive for 17 frames, after
                // which the transform keeps its last jittered pose.
                shake_intensity -= shake_decay;
            }
        }

        public void DoShake()
        {
            isShake = true;
            originPosition = transform.position;
            originRotation = transform.rotation;

            shake_decay = shake_decay_debug;
            shake_intensity = shake_intensity_debug;
        }
    }
}
