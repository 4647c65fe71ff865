/*
 * Each physics step moves a pet model toward a point two units behind its target, measured against
 * the target's reported facing, and turns it to look at the target. Awake caches the transform and
 * starts the child's run animation.
 */
using UnityEngine;

namespace Client.Pet
{
    class PetBehaviour : MonoBehaviour
    {
        Pet pet;
        public Pet Pet { get { return pet; } set { pet = value; } }

        private Vector3 targetPosition = Vector3.zero;
        private Vector3 targetDirectionVec3 = Vector3.zero;
        private Vector2 targetDirection = Vector2.zero;
        private Transform cachedTransform = null;
        private Animation anim = null;

        #region property accessors
        public Transform CacheTransform
        {
            get
            {
                return cachedTransform;
            }
        }

        #endregion

        void Awake()
        {
            cachedTransform = transform;

            anim = cachedTransform.GetComponentInChildren<Animation>();
            PlayAnim();
        }



        void FixedUpdate()
        {
            if (Pet == null)
            {
                return;
            }
            if (null == Pet.Target)
            {
                return;
            }

            targetDirection = Pet.Target.GetFaceDirection();
            targetDirectionVec3.x = targetDirection.x;
            targetDirectionVec3.y = 0;
            targetDirectionVec3.z = targetDirection.y;
            // A facing (x, y) maps to world (x, 0, z), so a target facing (0, 1) gets the point at
            // its position minus (0, 0, 2).
            targetPosition = Pet.Target.GetCurrentLocation() - 2.0f *targetDirectionVec3;

            float distance = (targetPosition - cachedTransform.position).magnitude;
            // The Lerp factor grows with distance: at 4 units it is 0.2, moving the pet 0.8 units
            // this step; at 20 units or more it clamps to 1 and the pet snaps into place.
            cachedTransform.position = Vector3.Lerp(cachedTransform.position, targetPosition, 0.05f * distance);
            cachedTransform.LookAt(Pet.Target.GetCurrentLocation());
        }


        void PlayAnim()
        {
            anim.Play("run");
        }
    }
}
