// Stand-in for Unity's engine, not Unity: Rigidbody (velocity, gravity, drag, forces, constraints), SpringJoint and the 2D body.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    /// <summary>
    /// Moved each fixed step unless kinematic: gravity (if useGravity) and the forces added since the last step change the velocity,
    /// drag damps it, frozen axes stay still, then the position moves by it. Its non-trigger colliders are pushed out of
    /// non-trigger colliders that have no moving body, losing their velocity along that axis.
    /// </summary>
    public class Rigidbody : Component
    {
        [NonSerialized] internal Vector3 m_Velocity;
        [NonSerialized] internal Vector3 m_AngularVelocity;
        [NonSerialized] internal Vector3 m_PendingVelocity;
        internal bool m_UseGravity = true;
        internal bool m_IsKinematic;
        internal float m_Mass = 1f;
        internal float m_Drag;
        internal float m_AngularDrag = 0.05f;
        internal RigidbodyConstraints m_Constraints;

        public Rigidbody()
        {
            Engine.s_Bodies.Add(this);
        }

        public Vector3 velocity
        {
            get => m_Velocity;
            set => m_Velocity = value;
        }

        /// <summary>Radians per second about each world axis.</summary>
        public Vector3 angularVelocity
        {
            get => m_AngularVelocity;
            set => m_AngularVelocity = value;
        }

        public bool useGravity
        {
            get => m_UseGravity;
            set => m_UseGravity = value;
        }

        public bool isKinematic
        {
            get => m_IsKinematic;
            set => m_IsKinematic = value;
        }

        public float mass
        {
            get => m_Mass;
            set => m_Mass = Math.Max(value, 1e-7f);
        }

        public float drag
        {
            get => m_Drag;
            set => m_Drag = Math.Max(value, 0f);
        }

        public float angularDrag
        {
            get => m_AngularDrag;
            set => m_AngularDrag = Math.Max(value, 0f);
        }

        public RigidbodyConstraints constraints
        {
            get => m_Constraints;
            set => m_Constraints = value;
        }

        /// <summary>Takes effect at the next fixed step (Force and Acceleration over one fixed step); ignored while kinematic.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force:
                    m_PendingVelocity += force * (dt / m_Mass);
                    break;
                case ForceMode.Acceleration:
                    m_PendingVelocity += force * dt;
                    break;
                case ForceMode.Impulse:
                    m_PendingVelocity += force / m_Mass;
                    break;
                default:
                    m_PendingVelocity += force;
                    break;
            }
        }

        internal bool Live => !m_Destroyed && !(m_GameObject is null) && !m_GameObject.IsAsset && m_GameObject.activeInHierarchy;

        internal bool Frozen(RigidbodyConstraints c) => (m_Constraints & c) != 0;

        /// <summary>One fixed step of the body's motion (not its contacts).</summary>
        internal void Integrate(float dt)
        {
            Vector3 v = m_Velocity + m_PendingVelocity;
            m_PendingVelocity = Vector3.zero;
            if (m_UseGravity)
            {
                v += Physics.s_Gravity * dt;
            }
            v *= 1f / (1f + m_Drag * dt);
            v = new Vector3(
                Frozen(RigidbodyConstraints.FreezePositionX) ? 0f : v.x,
                Frozen(RigidbodyConstraints.FreezePositionY) ? 0f : v.y,
                Frozen(RigidbodyConstraints.FreezePositionZ) ? 0f : v.z);
            m_Velocity = v;
            Vector3 w = m_AngularVelocity * (1f / (1f + m_AngularDrag * dt));
            w = new Vector3(
                Frozen(RigidbodyConstraints.FreezeRotationX) ? 0f : w.x,
                Frozen(RigidbodyConstraints.FreezeRotationY) ? 0f : w.y,
                Frozen(RigidbodyConstraints.FreezeRotationZ) ? 0f : w.z);
            m_AngularVelocity = w;
            Transform t = transform;
            if (v.sqrMagnitude > 0f)
            {
                t.position += v * dt;
            }
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f)
            {
                t.rotation = Quaternion.AngleAxis(angle, w) * t.rotation;
            }
        }
    }

    /// <summary>
    /// Pulls <see cref="connectedBody"/> towards the joint's anchor (in its own object's space) when farther than
    /// <see cref="maxDistance"/>, with force spring * stretch, less damper * the speed along the spring.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class SpringJoint : Component
    {
        internal Rigidbody m_ConnectedBody;
        internal Vector3 m_Anchor;
        internal float m_Spring = 10f;
        internal float m_Damper = 0.2f;
        internal float m_MaxDistance;

        public SpringJoint()
        {
            Engine.s_Springs.Add(this);
        }

        public Rigidbody connectedBody
        {
            get => m_ConnectedBody;
            set => m_ConnectedBody = value;
        }

        public Vector3 anchor
        {
            get => m_Anchor;
            set => m_Anchor = value;
        }

        public float spring
        {
            get => m_Spring;
            set => m_Spring = value;
        }

        public float damper
        {
            get => m_Damper;
            set => m_Damper = value;
        }

        public float maxDistance
        {
            get => m_MaxDistance;
            set => m_MaxDistance = value;
        }

        internal void Pull()
        {
            Rigidbody other = m_ConnectedBody;
            if (m_Destroyed || m_GameObject.IsAsset || !m_GameObject.activeInHierarchy || other == null || !other.Live)
            {
                return;
            }
            Vector3 d = transform.TransformPoint(m_Anchor) - other.transform.position;
            float distance = d.magnitude;
            float stretch = distance - m_MaxDistance;
            if (stretch <= 0f || distance < 1e-6f)
            {
                return;
            }
            Vector3 dir = d / distance;
            Rigidbody own = GetComponent<Rigidbody>();
            Vector3 relative = other.m_Velocity - (own is null ? Vector3.zero : own.m_Velocity);
            Vector3 force = dir * (m_Spring * stretch - m_Damper * Vector3.Dot(relative, dir));
            other.AddForce(force);
            if (!(own is null) && !own.m_IsKinematic)
            {
                own.AddForce(-force);
            }
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    /// <summary>Moves in the XY plane by gravity and forces; no 2D contacts are computed (nothing stops it).</summary>
    public class Rigidbody2D : Component
    {
        [NonSerialized] internal Vector2 m_Velocity;
        [NonSerialized] internal Vector2 m_Pending;

        public Rigidbody2D()
        {
            Engine.s_Bodies2D.Add(this);
        }

        public Vector2 velocity
        {
            get => m_Velocity;
            set => m_Velocity = value;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float k = mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f;
            m_Pending = new Vector2(m_Pending.x + force.x * k, m_Pending.y + force.y * k);
        }

        internal void Integrate(float dt)
        {
            if (m_Destroyed || m_GameObject.IsAsset || !m_GameObject.activeInHierarchy)
            {
                return;
            }
            Vector3 g = Physics.s_Gravity;
            m_Velocity = new Vector2(m_Velocity.x + m_Pending.x + g.x * dt, m_Velocity.y + m_Pending.y + g.y * dt);
            m_Pending = Vector2.zero;
            transform.position += new Vector3(m_Velocity.x * dt, m_Velocity.y * dt, 0f);
        }
    }

    /// <summary>Only the type the game names; 2D contacts are not computed.</summary>
    public class Collider2D : Behaviour
    {
    }
}
