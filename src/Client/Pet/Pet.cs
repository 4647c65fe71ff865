/*
 * Represents one pet and what it follows. The constructor loads the model through
 * PetManager.LoadPet and gives the behaviour a back reference. ChangeTarget stores the player's
 * real follow target and registers the pet with the player. The location and facing methods read
 * the behaviour's transform, and since Pet implements IFollowTarget, a pet can itself serve as a
 * follow target.
 */
namespace Client.Pet
{
    using Client.Player;
    using UnityEngine;
    using Common;
    using Client.GameMain;

    public class Pet : IFollowTarget
    {
        uint uid = 0;
        int typeID = 0;
        PetBehaviour petBehaviour = null;
        IFollowTarget followTarget = null;
        PlayerBase target = null;
        public IFollowTarget Target
        {
            get { return followTarget; }
            set { followTarget = value; }
        }
        public Pet ( uint id, int typeID)
        {
            uid = id;
            this.typeID = typeID;
            petBehaviour = PetManager.singleton.LoadPet(typeID);

            petBehaviour.Pet = this;
        }

        // 切换宠物跟随目标
        public void ChangeTarget ( PlayerBase player)
        {
            var target = player.GetRealFollowTarget();
            ChangeFollowTarget( target);
            player.AddFollowPet(this);
        }

        // 切换跟随目标
        private void ChangeFollowTarget ( IFollowTarget target)
        {
            followTarget = target;
        }

        public void SetPosition ( Vector3 pos)
        {
            petBehaviour.CacheTransform.position = pos;
        }

        public void Update ()
        {

        }

        public Vector2 GetFaceDirection()
        {
            // A follow target must be set first; the vector points from the pet toward that
            // target.
            var dir = followTarget.GetCurrentLocation() - GetCurrentLocation();
            // The direction is flattened to the XZ plane, and if the pet stands exactly on its
            // target the result is zero.
            return new Vector2(dir.x, dir.z).normalized ;
        }

        public Vector3 GetCurrentLocation()
        {
            return petBehaviour.CacheTransform.position;
        }
    }
}
