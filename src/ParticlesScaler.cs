/*
 * Scales every tracked child particle system's start size, speed and rotation by Scale. Callers
 * set Scale directly, or it follows the x of TargetTF's local scale; the component also runs in
 * the editor.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class ParticlesScaler : MonoBehaviour
{
    public Transform TargetTF;

    public class PItem
    {
        public ParticleSystem ps;
        public float oldstartSize;
        public float oldstartSpeed;
        public float oldstartRotation;
    }
    List<PItem> PItemList = null;
    public bool FollowLocalScale = false;
    public float Scale = 1;
    float oldScale = 1;
    void Awake()
    {
        // Base values are read once here, so later Scale changes multiply these originals rather
        // than compounding. Only particle systems active at Awake are tracked.
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
        if (ps != null && ps.Length > 0)
        {
            PItemList = new List<PItem>();
            for (int i = 0; i < ps.Length; i++)
            {
                PItem item = new PItem();
                item.ps = ps[i];
                item.oldstartSize = ps[i].startSize;
                item.oldstartSpeed = ps[i].startSpeed;
                item.oldstartRotation = ps[i].startRotation;
                PItemList.Add(item);
            }
        }
    }
    void Update()
    {
        if (FollowLocalScale)
        {
            Scale = TargetTF.localScale.x;
        }
        // Values are rewritten only when Scale changes: a base size of 2 with Scale 1.5 gives 3,
        // and returning to 1 restores 2.
        if (PItemList != null && Scale != oldScale)
        {
            for (int i = 0; i < PItemList.Count; i++)
            {
                PItem item = PItemList[i];
                item.ps.startSize = item.oldstartSize * Scale;
                item.ps.startSpeed = item.oldstartSpeed * Scale;
                item.ps.startRotation = item.oldstartRotation * Scale;
            }
            oldScale = Scale;
        }
    }
}
