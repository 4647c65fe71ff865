/*
 * Deactivates a hit effect once its lifetime has passed. OnEnable records the spawn time, and each
 * Update compares the elapsed time with m_fLifeTime, so a pool can reactivate the object later.
 * Awake caches the transform and game object for callers.
 */
using UnityEngine;

public class BulletEffectBehaviour : MonoBehaviour 
{
    public float m_fLifeTime = 0.2f;
    public float m_fDistance = 10000;

    private Transform                       m_transformCached;
    public Transform TransformCached
    {
        get { return m_transformCached; }
    }

    private GameObject                      m_gameObjectCached;
    public GameObject GameObjectCached
    {
        get { return m_gameObjectCached; }
    }

    private Vector3                         m_vec3Direction = Vector3.up;
    public Vector3 Direction
    {
        get { return m_vec3Direction; }
        set { m_vec3Direction = value.normalized; }
    }

    private float                           m_fSpawnTime = 0;

    void Awake()
    {
        m_transformCached = transform;
        m_gameObjectCached = gameObject;
    }

    void OnEnable()
    {
        // This is reset on every activation, so a reused effect gets a fresh lifetime.
        m_fSpawnTime = Time.time;
    }

    void Update()
    {
        if (Time.time - m_fSpawnTime >= m_fLifeTime)
        {
            gameObject.SetActive(false);
        }
    }
}
