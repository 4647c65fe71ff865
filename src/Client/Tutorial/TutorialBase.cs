/*
 * Base tutorial step whose entry, leave, later-leave and per-frame hooks do nothing until a
 * subclass overrides them.
 */
using UnityEngine;
namespace Client.Tutorial
{
    class TutorialBase
    {
        public virtual void OnEnter()
        {
        }

        public virtual void OnLeave()
        {
        }

        public virtual void OnLaterLeave()
        {
        }
        public virtual void Update()
        {
 
        }


    }
}
