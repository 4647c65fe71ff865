// Stand-in for Unity's engine: colliders, contacts, gravity and raycasts without a solver, and the layer table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace UnityEngine
{
    /// <summary>
    /// Base of the colliders.
    /// </summary>
    public class Collider : Component
    {
        internal bool m_bEnabled = true;
        private bool m_bIsTrigger = false;

        public bool enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }

        public bool isTrigger
        {
            get { return m_bIsTrigger; }
            set { m_bIsTrigger = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; null != (object)t; t = t.m_parent)
                {
                    Rigidbody body = t.m_gameObject.GetComponent<Rigidbody>();
                    if (null != (object)body)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// A box collider. Its world box is axis-aligned around the turned box.
    /// </summary>
    public class BoxCollider : Collider
    {
        private Vector3 m_center = Vector3.zero;
        private Vector3 m_size = Vector3.one;

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        internal void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(m_center);
            Vector3 s = t.lossyScale;
            Vector3 h = new Vector3(Math.Abs(m_size.x * s.x), Math.Abs(m_size.y * s.y), Math.Abs(m_size.z * s.z)) * 0.5f;
            Quaternion q = t.rotation;
            Vector3 r = q * Vector3.right;
            Vector3 u = q * Vector3.up;
            Vector3 f = q * Vector3.forward;
            Vector3 e = new Vector3(
                Math.Abs(r.x) * h.x + Math.Abs(u.x) * h.y + Math.Abs(f.x) * h.z,
                Math.Abs(r.y) * h.x + Math.Abs(u.y) * h.y + Math.Abs(f.y) * h.z,
                Math.Abs(r.z) * h.x + Math.Abs(u.z) * h.y + Math.Abs(f.z) * h.z);
            min = c - e;
            max = c + e;
        }
    }

    /// <summary>
    /// Placeholder: takes part in no contact.
    /// </summary>
    public class CharacterController : Collider
    {
    }

    /// <summary>
    /// Falls under gravity unless kinematic or useGravity is off; there is no other solver.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
    }

    /// <summary>
    /// Placeholder navigation agent: records the destination.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }

    /// <summary>
    /// What OnCollisionEnter receives: the other side of the contact.
    /// </summary>
    public class Collision
    {
        internal Collider m_collider;

        public Collider collider { get { return m_collider; } }
        public GameObject gameObject { get { return m_collider.gameObject; } }
        public Transform transform { get { return m_collider.transform; } }
    }

    /// <summary>
    /// What a raycast hit.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider m_collider;
        internal Vector3 m_point;

        public Collider collider { get { return m_collider; } }
        public Vector3 point { get { return m_point; } }
    }

    /// <summary>
    /// Layer names and numbers, from ProjectSettings/ProjectSettings.xml beside the program.
    /// </summary>
    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            int layer;
            return LayerSettings.Names.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    /// <summary>
    /// Reads the layer table and the layer pairs that do not collide, once.
    /// </summary>
    internal static class LayerSettings
    {
        private static Dictionary<string, int> s_names;
        private static HashSet<int> s_ignored;

        public static Dictionary<string, int> Names
        {
            get
            {
                Load();
                return s_names;
            }
        }

        public static bool Collide(int a, int b)
        {
            Load();
            return !s_ignored.Contains(PairKey(a, b));
        }

        private static int PairKey(int a, int b)
        {
            return Math.Min(a, b) * 32 + Math.Max(a, b);
        }

        private static void Load()
        {
            if (null != s_names)
            {
                return;
            }
            s_names = new Dictionary<string, int>();
            s_ignored = new HashSet<int>();
            string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "ProjectSettings.xml");
            if (!File.Exists(path))
            {
                Debug.LogError("No layer table at " + path);
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlElement e in doc.GetElementsByTagName("Layer"))
            {
                s_names[e.GetAttribute("name")] = int.Parse(e.GetAttribute("index"));
            }
            foreach (XmlElement e in doc.GetElementsByTagName("IgnoreCollision"))
            {
                s_ignored.Add(PairKey(s_names[e.GetAttribute("a")], s_names[e.GetAttribute("b")]));
            }
        }
    }

    /// <summary>
    /// Gravity and contacts between BoxColliders each fixed step, and raycasts against their boxes.
    /// </summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        private const float Gravity = -9.81f;

        /// <summary>
        /// A pair of colliders now touching, and whether their contact is a trigger one.
        /// </summary>
        private class Contact
        {
            public BoxCollider a;
            public BoxCollider b;
            public bool trigger;
        }

        private static Dictionary<long, Contact> s_contacts = new Dictionary<long, Contact>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>
        /// Hits the nearest box the ray enters within maxDistance; a box holding the origin is not hit, as in Unity.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
            {
                return false;
            }
            bool hit = false;
            float best = maxDistance;
            foreach (BoxCollider box in ActiveBoxes())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min;
                Vector3 max;
                box.GetWorldBox(out min, out max);
                float enter;
                if (RayBox(origin, dir, min, max, out enter) && enter <= best)
                {
                    best = enter;
                    hit = true;
                    hitInfo.m_collider = box;
                    hitInfo.m_point = origin + dir * enter;
                }
            }
            return hit;
        }

        private static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter)
        {
            enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            if (!Slab(o.x, d.x, min.x, max.x, ref enter, ref exit) || !Slab(o.y, d.y, min.y, max.y, ref enter, ref exit)
                || !Slab(o.z, d.z, min.z, max.z, ref enter, ref exit))
            {
                return false;
            }
            return enter >= 0f;
        }

        /// <summary>
        /// Narrows the ray's span inside the box to one axis' slab; false when the span is empty.
        /// </summary>
        private static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1E-12f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            if (t1 > t2)
            {
                float tmp = t1;
                t1 = t2;
                t2 = tmp;
            }
            if (t1 > enter)
            {
                enter = t1;
            }
            exit = Math.Min(exit, t2);
            return enter <= exit;
        }

        private static BoxCollider[] ActiveBoxes()
        {
            return Array.FindAll(Object.FindObjectsOfType<BoxCollider>(), box => box.m_bEnabled && !box.m_bDestroyed);
        }

        /// <summary>
        /// Gravity for one fixed step: a falling body gains speed downwards and moves by it; when its own solid box
        /// comes down onto another object's solid box, it rests on that box's top.
        /// </summary>
        private static void Fall(BoxCollider[] boxes)
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.m_bDestroyed || body.isKinematic || !body.useGravity)
                {
                    continue;
                }
                Vector3 velocity = body.velocity;
                velocity.y += Gravity * dt;
                float drop = velocity.y * dt;
                BoxCollider own = body.GetComponent<BoxCollider>();
                if (null != (object)own && own.m_bEnabled && !own.isTrigger)
                {
                    Vector3 min;
                    Vector3 max;
                    own.GetWorldBox(out min, out max);
                    foreach (BoxCollider box in boxes)
                    {
                        if (box.isTrigger || ReferenceEquals(box.attachedRigidbody, body) || !LayerSettings.Collide(own.gameObject.layer, box.gameObject.layer))
                        {
                            continue;
                        }
                        Vector3 boxMin;
                        Vector3 boxMax;
                        box.GetWorldBox(out boxMin, out boxMax);
                        // the highest top that the box's bottom reaches or passes this step holds it
                        if (min.x < boxMax.x && max.x > boxMin.x && min.z < boxMax.z && max.z > boxMin.z
                            && boxMax.y <= min.y + 0.001f && boxMax.y >= min.y + drop)
                        {
                            drop = boxMax.y - min.y;
                            velocity.y = 0f;
                        }
                    }
                }
                body.velocity = velocity;
                body.transform.position += new Vector3(0f, drop, 0f);
            }
        }

        /// <summary>
        /// One fixed step: gravity, then enter messages for pairs that start to overlap, exit messages for pairs that part.
        /// A pair whose collider went away (disabled, inactive, destroyed) is dropped silently, as in Unity 5.
        /// </summary>
        internal static void Step()
        {
            BoxCollider[] boxes = ActiveBoxes();
            Fall(boxes);
            Vector3[] mins = new Vector3[boxes.Length];
            Vector3[] maxs = new Vector3[boxes.Length];
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].GetWorldBox(out mins[i], out maxs[i]);
            }
            // in order of the boxes' left edges, a box only meets the boxes that start before its right edge
            int[] order = new int[boxes.Length];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = i;
            }
            Array.Sort(order, (x, y) => mins[x].x.CompareTo(mins[y].x));
            HashSet<BoxCollider> alive = new HashSet<BoxCollider>(boxes);
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            List<Contact> entered = new List<Contact>();
            for (int oi = 0; oi < order.Length; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < order.Length && mins[order[oj]].x < maxs[i].x; oj++)
                {
                    int j = order[oj];
                    BoxCollider a = boxes[i];
                    BoxCollider b = boxes[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !Overlap(mins[i], maxs[i], mins[j], maxs[j])
                        || !LayerSettings.Collide(a.gameObject.layer, b.gameObject.layer))
                    {
                        continue;
                    }
                    long key = Key(a, b);
                    Contact contact;
                    if (!s_contacts.TryGetValue(key, out contact))
                    {
                        contact = new Contact();
                        contact.a = a;
                        contact.b = b;
                        contact.trigger = a.isTrigger || b.isTrigger;
                        entered.Add(contact);
                    }
                    now[key] = contact;
                }
            }
            List<Contact> parted = new List<Contact>();
            foreach (KeyValuePair<long, Contact> pair in s_contacts)
            {
                if (!now.ContainsKey(pair.Key) && alive.Contains(pair.Value.a) && alive.Contains(pair.Value.b))
                {
                    parted.Add(pair.Value);
                }
            }
            s_contacts = now;
            SendContacts(entered, "OnTriggerEnter", "OnCollisionEnter");
            SendContacts(parted, "OnTriggerExit", "OnCollisionExit");
        }

        /// <summary>
        /// Trigger contacts send triggerMessage with the other collider, others (when a side has a Rigidbody)
        /// collisionMessage with a Collision, to both sides in turn.
        /// </summary>
        private static void SendContacts(List<Contact> contacts, string triggerMessage, string collisionMessage)
        {
            foreach (Contact c in contacts)
            {
                if (c.trigger)
                {
                    SendAll(c.a.gameObject, triggerMessage, c.b);
                    SendAll(c.b.gameObject, triggerMessage, c.a);
                }
                else if (null != (object)c.a.attachedRigidbody || null != (object)c.b.attachedRigidbody)
                {
                    SendAll(c.a.gameObject, collisionMessage, new Collision { m_collider = c.b });
                    SendAll(c.b.gameObject, collisionMessage, new Collision { m_collider = c.a });
                }
            }
        }

        /// <summary>
        /// Contact messages reach disabled scripts too, as in Unity, but not a destroyed object.
        /// </summary>
        private static void SendAll(GameObject go, string message, object arg)
        {
            if (!go.m_bDestroyed)
            {
                Messages.Send(go, message, arg, true);
            }
        }

        private static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
        {
            return minA.x < maxB.x && maxA.x > minB.x && minA.y < maxB.y && maxA.y > minB.y && minA.z < maxB.z && maxA.z > minB.z;
        }

        private static long Key(Component a, Component b)
        {
            long ia = (uint)a.GetInstanceID();
            long ib = (uint)b.GetInstanceID();
            return ia < ib ? (ia << 32) | ib : (ib << 32) | ia;
        }

        internal static void Reset()
        {
            s_contacts.Clear();
        }
    }
}
