// Stand-in for Unity's physics: no simulation. Colliders hold their shape, Physics.Raycast tests box
// colliders (rotation ignored), rigidbodies move their transform by velocity and gravity each frame,
// and contacts come from the host sending OnCollision*/OnTrigger* messages with Collision objects.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>Layer names: Unity's built-in ones, and user layers given out by name from 8 up.</summary>
    public struct LayerMask
    {
        private static readonly string[] _names = new string[32];

        static LayerMask()
        {
            _names[0] = "Default";
            _names[1] = "TransparentFX";
            _names[2] = "Ignore Raycast";
            _names[4] = "Water";
            _names[5] = "UI";
        }

        /// <summary>The layer's index; a name not seen before gets the next free user layer.</summary>
        public static int NameToLayer(string layerName)
        {
            int free = -1;
            for (int i = 0; i < 32; i++)
            {
                if (_names[i] == layerName)
                {
                    return i;
                }
                if (free < 0 && i >= 8 && _names[i] == null)
                {
                    free = i;
                }
            }
            if (free >= 0 && !string.IsNullOrEmpty(layerName))
            {
                _names[free] = layerName;
            }
            return free;
        }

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
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }

        public Vector3 point { get; set; }

        public float distance { get; set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The world box from the transform's position and scale; rotation is ignored.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
    }

    /// <summary>A contact as the host delivers it: the other object of the pair.</summary>
    public class Collision
    {
        public Collision()
        {
        }

        public Collision(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
        }

        public GameObject gameObject { get; set; }

        public Collider collider { get; set; }

        public Transform transform
        {
            get { return gameObject == null ? null : gameObject.transform; }
        }
    }

    public class Collision2D
    {
        public Collision2D()
        {
        }

        public Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
        }

        public GameObject gameObject { get; set; }

        public Collider2D collider { get; set; }

        public Transform transform
        {
            get { return gameObject == null ? null : gameObject.transform; }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public Vector3 centerOfMass { get; set; }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        internal override void PhysicsStep(float dt)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                velocity += Physics.Gravity * dt;
            }
            transform.position += velocity * dt;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        /// <summary>When false the body does not move.</summary>
        public bool simulated { get; set; } = true;

        public bool isKinematic { get; set; }

        /// <summary>Mass is taken as 1.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        /// <summary>Kinematic bodies still move by their velocity but feel no gravity, as in Unity 2D.</summary>
        internal override void PhysicsStep(float dt)
        {
            if (!simulated)
            {
                return;
            }
            if (!isKinematic)
            {
                velocity += new Vector2(0f, -9.81f) * gravityScale * dt;
            }
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static readonly Vector3 Gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>The nearest enabled box collider on an active object in layerMask that the ray enters
        /// within maxDistance; a collider the ray starts inside is not reported.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component c in go._components)
                {
                    BoxCollider box = c as BoxCollider;
                    float t;
                    if (box != null && !box._destroyed && box.enabled && Enter(origin, dir, box.bounds, out t)
                        && t <= maxDistance && t < best)
                    {
                        best = t;
                        hitInfo = new RaycastHit { collider = box, distance = t, point = origin + dir * t };
                    }
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test: the distance at which the ray enters the box (false if it starts inside, misses or only
        // grazes an edge or corner, as a diagonal ray between touching boxes does).
        private static bool Enter(Vector3 o, Vector3 d, Bounds b, out float tEnter)
        {
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            Vector3 min = b.min;
            Vector3 max = b.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float oi = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
                float di = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di;
                float t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                tEnter = Math.Max(tEnter, t1);
                tExit = Math.Min(tExit, t2);
            }
            return tEnter >= 0f && tEnter < tExit;
        }
    }
}
