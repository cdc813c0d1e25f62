// Stand-in for Unity's physics, plainly: colliders are their simple shapes (box, sphere, capsule as its
// bounds), casts test the enabled ones against a layer mask, and the ground is the plane y = 0.
// Contacts are not computed: the host sends OnTriggerEnter and the other messages.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The local box the shape fills; a sphere also has its own cast.</summary>
        internal virtual (Vector3 center, Vector3 size) Shape() => (Vector3.zero, Vector3.one);

        /// <summary>Whether the shape may lie within reach of a point: a quick test before a cast.</summary>
        internal bool Near(Vector3 point, float reach)
        {
            (Vector3 center, Vector3 size) = Shape();
            Vector3 s = transform.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return (transform.TransformPoint(center) - point).magnitude <= reach + size.magnitude * 0.5f * scale;
        }

        /// <summary>The world-space box around the shape.</summary>
        internal (Vector3 min, Vector3 max) Box()
        {
            (Vector3 center, Vector3 size) = Shape();
            Vector3 min = Vector3.positiveInfinity, max = -Vector3.positiveInfinity;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return (min, max);
        }

        /// <summary>Where a ray from outside the shape, grown by radius, first meets it; false from inside.</summary>
        internal virtual bool Cast(Vector3 origin, Vector3 direction, float radius, out float distance)
        {
            (Vector3 min, Vector3 max) = Box();
            // A rotated box, a capsule or a character controller is tested as the world-axis box
            // that encloses it, so a ray can hit its corners. Unity tests the exact oriented shape
            // and would miss there.
            Vector3 grow = Vector3.one * radius;
            min -= grow;
            max += grow;
            distance = 0f;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near > 0f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 center, Vector3 size) Shape() => (center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override (Vector3 center, Vector3 size) Shape() => (center, Vector3.one * radius * 2f);

        internal override bool Cast(Vector3 origin, Vector3 direction, float castRadius, out float distance)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) + castRadius;
            Vector3 toCenter = transform.TransformPoint(center) - origin;
            float along = Vector3.Dot(toCenter, direction);
            float off = toCenter.sqrMagnitude - along * along;
            distance = along - (float)Math.Sqrt(Math.Max(0f, r * r - off));
            return toCenter.sqrMagnitude > r * r && off <= r * r && along > 0f;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override (Vector3 center, Vector3 size) Shape() =>
            (center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f));
    }

    /// <summary>
    /// Here this collider is the default unit cube at the object's origin, scaled by its transform,
    /// whatever mesh is set. Unity tests the mesh's own triangles.
    /// </summary>
    public class MeshCollider : Collider
    {
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Below = 4
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        /// <summary>Whether the last Move ended on the ground.</summary>
        public bool isGrounded { get; private set; }

        /// <summary>Moves by motion, stopped by the ground plane y = 0.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return CollisionFlags.None;
            // Only the plane y = 0 stops the motion here, and other colliders are passed through.
            // Unity's controller stops or slides at any non-trigger collider in its path.
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0f;
            if (isGrounded)
                p.y = 0f;
            transform.position = p;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }

        internal override (Vector3 center, Vector3 size) Shape() =>
            (center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f));
    }

    /// <summary>A contact, as the host delivers it with OnCollisionEnter.</summary>
    public class Collision
    {
        public Collision(Collider other) => collider = other;

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        public Vector3 linearVelocity;
        public Vector3 angularVelocity;

        /// <summary>The fixed step: gravity, then the move by the velocity, stopped by the ground.</summary>
        internal void Step(float deltaTime)
        {
            // Constraints, freezeRotation and angularVelocity are ignored, so FreezePositionY does
            // not hold y as it does in Unity. No collider but the ground plane stops the body.
            if (isKinematic)
                return;
            // Gravity is fixed at -9.81 on y, whereas Unity uses the adjustable Physics.gravity.
            if (useGravity)
                linearVelocity += new Vector3(0f, -9.81f, 0f) * deltaTime;
            Vector3 p = transform.position + linearVelocity * deltaTime;
            if (p.y < 0f)
            {
                p.y = 0f;
                linearVelocity.y = 0f;
            }
            transform.position = p;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        /// <summary>Every layer but Ignore Raycast (2), as in the engine.</summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The host's fixed step already runs the physics, as the engine's automatic
        /// simulation does, which refuses a manual step.</summary>
        public static void Simulate(float step)
        {
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) =>
            Cast(start, end - start, 0f, out hitInfo, (end - start).magnitude, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers) => Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            Cast(origin, direction, 0f, out _, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(ray.origin, ray.direction, 0f, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(origin, direction, radius, out hitInfo, maxDistance, layerMask);

        private static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
                return false;
            float best = maxDistance;
            foreach (Collider c in Host.Every<Collider>())
            {
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Near(origin, best + radius) &&
                    c.gameObject.activeInHierarchy && c.Cast(origin, dir, radius, out float d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = origin + dir * d };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
