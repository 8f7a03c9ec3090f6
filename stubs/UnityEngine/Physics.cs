// Stand-in for Unity's physics (UnityEngine): rigidbodies moved by their velocity, sphere triggers and sphere raycasts; no solver, no gravity, no collisions.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>
    /// A body that Physics.Simulate moves by its velocity each fixed step. Forces change the
    /// velocity only; there is no gravity, drag or collision response.
    /// </summary>
    public class Rigidbody : Component
    {
        private Vector3 m_velocity;

        public Vector3 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Mass 1: a force and an acceleration change the velocity alike.
            m_velocity += mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime;
        }

        /// <summary>The force is given in local space and turned by transform.rotation.</summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.rotation * force, mode);
        }
    }

    public class Rigidbody2D : Component
    {
        private Vector2 m_velocity;

        public Vector2 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }
    }

    public class Collider : Component
    {
        private bool m_enabled = true;
        private bool m_isTrigger;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_isTrigger; }
            set { m_isTrigger = value; }
        }
    }

    public class SphereCollider : Collider
    {
        private float m_radius = 0.5f;

        public float radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        /// <summary>
        /// The radius in world units: radius times the largest component of the lossy scale.
        /// </summary>
        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    /// <summary>
    /// What OnCollisionStay/OnCollisionExit receive. The stand-in detects no collisions: the host
    /// builds a Collision for the object touched and sends the message itself.
    /// </summary>
    public class Collision
    {
        private readonly GameObject m_gameObject;

        public Collision(GameObject other)
        {
            m_gameObject = other;
        }

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }
    }

    public struct Ray
    {
        private Vector3 m_origin;
        private Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_origin; }
        }

        public Vector3 direction
        {
            get { return m_direction; }
        }
    }

    public struct RaycastHit
    {
        private Vector3 m_point;
        private float m_distance;
        private Collider m_collider;

        public Vector3 point
        {
            get { return m_point; }
            internal set { m_point = value; }
        }

        public float distance
        {
            get { return m_distance; }
            set { m_distance = value; }
        }

        public Collider collider
        {
            get { return m_collider; }
            internal set { m_collider = value; }
        }
    }

    public static class Physics
    {
        // Trigger pairs (trigger sphere, other collider) found touching in the last step, in the
        // order they were found.
        private static List<TouchPair> s_touching = new List<TouchPair>();

        /// <summary>
        /// Nearest enabled SphereCollider on an active object hit by the ray (triggers included, as
        /// with Unity's default "queries hit triggers"). A sphere the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            foreach (SphereCollider sphere in Host.FindActive<SphereCollider>())
            {
                if (!sphere.enabled)
                {
                    continue;
                }
                float r = sphere.worldRadius;
                Vector3 l = o - sphere.transform.position;
                float b = Vector3.Dot(d, l);
                float c = Vector3.Dot(l, l) - r * r;
                if (c <= 0f)
                {
                    continue;
                }
                float disc = b * b - c;
                if (disc < 0f)
                {
                    continue;
                }
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > best)
                {
                    continue;
                }
                best = t;
                found = true;
                hitInfo.point = o + d * t;
                hitInfo.distance = t;
                hitInfo.collider = sphere;
            }
            return found;
        }

        /// <summary>
        /// One fixed step, called by the core: moves rigidbodies by velocity * dt, then sends the
        /// trigger messages of every enabled trigger SphereCollider on an active object, to that
        /// sphere's object only: OnTriggerEnter on the first step another enabled collider's
        /// object position is inside the sphere, OnTriggerStay on the later steps,
        /// OnTriggerExit when it leaves or its collider is disabled, inactive or destroyed.
        /// A sphere that is itself disabled, inactive or destroyed forgets its pairs silently.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in new List<Rigidbody>(Host.FindActive<Rigidbody>()))
            {
                if (body)
                {
                    body.transform.position += body.velocity * dt;
                }
            }
            foreach (Rigidbody2D body in new List<Rigidbody2D>(Host.FindActive<Rigidbody2D>()))
            {
                if (body)
                {
                    Vector2 v = body.velocity;
                    body.transform.position += new Vector3(v.x * dt, v.y * dt, 0f);
                }
            }

            List<SphereCollider> triggers = new List<SphereCollider>();
            foreach (SphereCollider sphere in Host.FindActive<SphereCollider>())
            {
                if (sphere.enabled && sphere.isTrigger)
                {
                    triggers.Add(sphere);
                }
            }
            List<Collider> colliders = new List<Collider>();
            foreach (Collider collider in Host.FindActive<Collider>())
            {
                if (collider.enabled)
                {
                    colliders.Add(collider);
                }
            }

            List<TouchPair> now = new List<TouchPair>();
            HashSet<TouchPair> nowSet = new HashSet<TouchPair>();
            foreach (SphereCollider sphere in triggers)
            {
                Vector3 centre = sphere.transform.position;
                float r = sphere.worldRadius;
                foreach (Collider other in colliders)
                {
                    if (object.ReferenceEquals(other.gameObject, sphere.gameObject))
                    {
                        continue;
                    }
                    if (Vector3.Distance(other.transform.position, centre) <= r)
                    {
                        TouchPair pair = new TouchPair(sphere, other);
                        now.Add(pair);
                        nowSet.Add(pair);
                    }
                }
            }

            HashSet<TouchPair> before = new HashSet<TouchPair>(s_touching);
            HashSet<SphereCollider> liveTriggers = new HashSet<SphereCollider>(triggers, ReferenceEqualityComparer.Instance);
            List<TouchPair> exits = new List<TouchPair>();
            foreach (TouchPair pair in s_touching)
            {
                if (!nowSet.Contains(pair) && liveTriggers.Contains(pair.trigger))
                {
                    exits.Add(pair);
                }
            }
            s_touching = now;

            foreach (TouchPair pair in now)
            {
                string message = before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(pair, message);
            }
            foreach (TouchPair pair in exits)
            {
                Send(pair, "OnTriggerExit");
            }
        }

        /// <summary>Forgets the touching pairs (called by Host.Reset).</summary>
        internal static void Reset()
        {
            s_touching = new List<TouchPair>();
        }

        private static void Send(TouchPair pair, string message)
        {
            GameObject target = pair.trigger.gameObject;
            if (target)
            {
                target.SendMessage(message, pair.other);
            }
        }

        private struct TouchPair : IEquatable<TouchPair>
        {
            public readonly SphereCollider trigger;
            public readonly Collider other;

            public TouchPair(SphereCollider trigger, Collider other)
            {
                this.trigger = trigger;
                this.other = other;
            }

            public bool Equals(TouchPair o)
            {
                return object.ReferenceEquals(trigger, o.trigger) && object.ReferenceEquals(other, o.other);
            }

            public override bool Equals(object obj)
            {
                return obj is TouchPair && Equals((TouchPair)obj);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(trigger) * 397 ^ RuntimeHelpers.GetHashCode(other);
            }
        }
    }
}
