/*
 * Holds settings for an item spot. Start picks one entry of typeID at random, or 0 when the array
 * is empty, and selecting the object in the editor draws radius as a yellow sphere.
 */
using UnityEngine;

namespace Client.Item
{
    class ItemPredefineBehaviour : MonoBehaviour
    {
        public uint[] typeID;
        public float duration = 5.0f;
        public float radius = 2.0f;

        float m_fUpdateWarningRangeTime = 0.0f;
        uint nextTypeID;

        void Start()
        {
            nextTypeID = GetNextTypeID();
        }

        uint GetNextTypeID()
        {
            if (typeID.Length > 0)
            {
                // The integer overload excludes its upper bound, so index stays inside the array.
                int index = Random.Range(0, typeID.Length);

                return typeID[index];
            }
            else
                return 0;
        }


        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(transform.position, radius);
        }
    }
}
