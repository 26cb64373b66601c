// Stand-in for Unity's engine, not Unity: Physics queries (raycasts, overlaps), layers, LayerMask, RaycastHit and the fixed physics step with its contact messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider => m_Collider;

        public Rigidbody rigidbody => m_Collider?.attachedRigidbody;

        /// <summary>The hit Rigidbody's transform, or the collider's if it has none.</summary>
        public Transform transform => m_Collider is null ? null : rigidbody?.transform ?? m_Collider.transform;
    }

    /// <summary>A set of layers as bits (bit n for layer n).</summary>
    [Serializable]
    public struct LayerMask
    {
        internal static readonly string[] s_Names = Builtins();

        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>Layer names: Unity's built-ins (0 Default, 1 TransparentFX, 2 Ignore Raycast, 4 Water, 5 UI) and those given by Engine.SetLayerName.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        private static string[] Builtins()
        {
            var names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }

        internal static void ResetNames()
        {
            Builtins().CopyTo(s_Names, 0);
        }
    }

    /// <summary>Queries against the colliders that are enabled on active scene objects; triggers are hit too (as Unity's default).</summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        internal static readonly Vector3 s_DefaultGravity = new Vector3(0f, -9.81f, 0f);
        internal static Vector3 s_Gravity = s_DefaultGravity;

        public static Vector3 gravity
        {
            get => s_Gravity;
            set => s_Gravity = value;
        }

        /// <summary>The nearest collider the ray enters within maxDistance; one the ray starts inside is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (RaycastHit hit in Engine.RayHits(ray, maxDistance, layerMask))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>Every collider the ray enters within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Engine.RayHits(ray, maxDistance, layerMask);
            // The hits are sorted nearest first here, while Unity's RaycastAll returns them in no
            // set order, so code that relies on this order only works with this stub.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>The colliders touching or inside the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Engine.Overlapping(Shape.MakeSphere(position, radius), layerMask, false).ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Engine.Overlapping(Shape.MakeSphere(position, radius), layerMask, true).Count > 0;
        }

        /// <summary>Whether any collider touches the box (a rotated box is taken as the axis-aligned box around it).</summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layermask = DefaultRaycastLayers)
        {
            Vector3 e = Shape.Abs(halfExtents);
            if (orientation.x != 0f || orientation.y != 0f || orientation.z != 0f)
            {
                // Unity tests the rotated box itself, while this stub tests the larger
                // axis-aligned box around it, so it can report a hit where Unity reports none. For
                // example, half extents (1, 1, 1) turned 45 degrees about y become (1.414, 1,
                // 1.414).
                e = Shape.Abs(orientation * Vector3.right) * e.x + Shape.Abs(orientation * Vector3.up) * e.y + Shape.Abs(orientation * Vector3.forward) * e.z;
            }
            return Engine.Overlapping(Shape.MakeBox(center, e), layermask, true).Count > 0;
        }
    }

    public static partial class Engine
    {
        /// <summary>Touching counts as a contact for collisions up to this gap (Unity's default contact offset).</summary>
        private const float ContactOffset = 0.01f;

        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
        internal static readonly List<SpringJoint> s_Springs = new List<SpringJoint>();
        internal static readonly List<Rigidbody2D> s_Bodies2D = new List<Rigidbody2D>();
        private static Dictionary<(int, int, bool), (Collider A, Collider B)> s_Contacts = new Dictionary<(int, int, bool), (Collider, Collider)>();

        /// <summary>Names a layer for LayerMask.NameToLayer/LayerToName/GetMask (layers 0-31).</summary>
        public static void SetLayerName(int layer, string name)
        {
            if (layer < 0 || layer > 31)
            {
                throw new ArgumentOutOfRangeException(nameof(layer), "Layers are 0 to 31.");
            }
            LayerMask.s_Names[layer] = name;
        }

        private static void ResetPhysicsAndInput()
        {
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Springs.Clear();
            s_Bodies2D.Clear();
            s_Contacts.Clear();
            Physics.s_Gravity = Physics.s_DefaultGravity;
            LayerMask.ResetNames();
            Input.Reset();
            Screen.Reset();
            s_MouseTarget = null;
            s_Pointer = null;
        }

        /// <summary>The live colliders (pruning destroyed ones from the registry).</summary>
        internal static List<Collider> LiveColliders(int layerMask)
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            return s_Colliders.FindAll(c => c.Live && (layerMask & (1 << c.m_GameObject.layer)) != 0);
        }

        internal static List<RaycastHit> RayHits(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = ray.direction;
            if (dir.sqrMagnitude < 1e-12f)
            {
                return hits;
            }
            foreach (Collider c in LiveColliders(layerMask))
            {
                if (c.WorldShape().Raycast(ray.origin, dir, out float d, out Vector3 n) && d <= maxDistance)
                {
                    hits.Add(new RaycastHit { m_Collider = c, point = ray.origin + dir * d, normal = n, distance = d });
                }
            }
            return hits;
        }

        internal static List<Collider> Overlapping(Shape shape, int layerMask, bool firstOnly)
        {
            var found = new List<Collider>();
            foreach (Collider c in LiveColliders(layerMask))
            {
                if (Shape.Separation(shape, c.WorldShape()) <= 0f)
                {
                    found.Add(c);
                    if (firstOnly)
                    {
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>After the FixedUpdates: springs pull, bodies move and are pushed out of static colliders, then contacts begin, stay and end.</summary>
        private static void StepPhysics(float dt)
        {
            s_Springs.RemoveAll(s => s.m_Destroyed);
            foreach (SpringJoint s in s_Springs.ToArray())
            {
                s.Pull();
            }
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            List<Collider> solids = null;
            foreach (Rigidbody body in s_Bodies.ToArray())
            {
                if (!body.Live)
                {
                    continue;
                }
                if (body.m_IsKinematic)
                {
                    body.m_PendingVelocity = Vector3.zero;
                    continue;
                }
                body.Integrate(dt);
                solids ??= LiveColliders(Physics.AllLayers).FindAll(c => !c.m_IsTrigger);
                Resolve(body, solids);
            }
            s_Bodies2D.RemoveAll(b => b.m_Destroyed);
            foreach (Rigidbody2D body in s_Bodies2D.ToArray())
            {
                body.Integrate(dt);
            }
            UpdateContacts();
        }

        private static bool Moving(Rigidbody body) => !(body is null) && !body.m_IsKinematic;

        /// <summary>Pushes the body's solid colliders out of solid colliders without a moving body, along the axis of least overlap.</summary>
        private static void Resolve(Rigidbody body, List<Collider> solids)
        {
            List<Collider> own = solids.FindAll(c => ReferenceEquals(c.attachedRigidbody, body));
            if (own.Count == 0)
            {
                return;
            }
            foreach (Collider other in solids)
            {
                // Colliders of other moving bodies are skipped, so two non-kinematic bodies pass
                // through each other here; Unity's solver pushes them apart.
                if (Moving(other.attachedRigidbody))
                {
                    continue;
                }
                Shape b = other.WorldShape();
                foreach (Collider mine in own)
                {
                    Shape a = mine.WorldShape();
                    if (Shape.Separation(a, b) >= -1e-5f)
                    {
                        continue;
                    }
                    Vector3 push = Shape.PushOut(a, b);
                    if (push.sqrMagnitude <= 0f)
                    {
                        continue;
                    }
                    body.transform.position += push;
                    Vector3 n = push.normalized;
                    float into = Vector3.Dot(body.m_Velocity, n);
                    if (into < 0f)
                    {
                        body.m_Velocity -= n * into;
                    }
                }
            }
        }

        /// <summary>
        /// Pairs of live colliders touching, at least one with a Rigidbody (not the same one): a trigger pair if either is a
        /// trigger, else a collision pair, which needs a non-kinematic body. New pairs get Enter, kept ones Stay, ended ones
        /// Exit (not sent when a side was destroyed, disabled or deactivated, as in Unity).
        /// </summary>
        private static void UpdateContacts()
        {
            List<Collider> all = LiveColliders(Physics.AllLayers);
            var shapes = new Shape[all.Count];
            var bodies = new Rigidbody[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                shapes[i] = all[i].WorldShape();
                bodies[i] = all[i].attachedRigidbody;
            }
            var now = new Dictionary<(int, int, bool), (Collider A, Collider B)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody bi = bodies[i];
                    Rigidbody bj = bodies[j];
                    if ((bi is null && bj is null) || ReferenceEquals(bi, bj))
                    {
                        continue;
                    }
                    bool trigger = all[i].m_IsTrigger || all[j].m_IsTrigger;
                    if (!trigger && !Moving(bi) && !Moving(bj))
                    {
                        continue;
                    }
                    if (Shape.Separation(shapes[i], shapes[j]) > (trigger ? 0f : ContactOffset))
                    {
                        continue;
                    }
                    Collider a = all[i];
                    Collider b = all[j];
                    if (a.m_InstanceId > b.m_InstanceId)
                    {
                        (a, b) = (b, a);
                    }
                    now[(a.m_InstanceId, b.m_InstanceId, trigger)] = (a, b);
                }
            }
            Dictionary<(int, int, bool), (Collider A, Collider B)> before = s_Contacts;
            s_Contacts = now;
            foreach (KeyValuePair<(int, int, bool), (Collider A, Collider B)> pair in before)
            {
                if (!now.ContainsKey(pair.Key) && pair.Value.A.Live && pair.Value.B.Live)
                {
                    SendContact(pair.Value.A, pair.Value.B, pair.Key.Item3, "Exit");
                }
            }
            foreach (KeyValuePair<(int, int, bool), (Collider A, Collider B)> pair in now)
            {
                SendContact(pair.Value.A, pair.Value.B, pair.Key.Item3, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            }
        }

        /// <summary>OnTrigger{phase}(Collider other) or OnCollision{phase}(Collision) to the objects of both colliders and of their bodies.</summary>
        private static void SendContact(Collider a, Collider b, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            SendContactSide(a, b, trigger, message);
            SendContactSide(b, a, trigger, message);
        }

        private static void SendContactSide(Collider self, Collider other, bool trigger, string message)
        {
            if (self.m_Destroyed || other.m_Destroyed)
            {
                return;
            }
            object arg = trigger ? other : (object)new Collision(other);
            GameObject own = self.m_GameObject;
            SendToObject(own, message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (!(body is null) && !ReferenceEquals(body.m_GameObject, own))
            {
                SendToObject(body.m_GameObject, message, arg);
            }
        }
    }
}
