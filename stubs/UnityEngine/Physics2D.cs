// Stand-in for the Unity engine: plain 2D physics. Gravity for dynamic bodies, axis-aligned box colliders,
// trigger and collision messages, push-out along the shorter axis so bodies rest on each other, point tests.
// A dynamic body resting only on top faces that all lie to one side of its centre tips over that edge: it speeds up
// sideways, away from them, at the gravity's magnitude. An overlap no deeper than the step's vertical approach is a
// landing, pushed out upwards (a body moving over flush tops is not stopped at their seams); a body on top of another
// rests on it as on a solid, keeping the engine's linear slop of overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get { return _gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        internal virtual Vector2 LocalSize { get { return Vector2.one; } }

        // The axis-aligned box: transform position, scale × size.
        internal Rect Box
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position;
                float w = Math.Abs(LocalSize.x * scale.x);
                float h = Math.Abs(LocalSize.y * scale.y);
                return new Rect(center.x - w / 2, center.y - h / 2, w, h);
            }
        }

        internal bool OverlapPoint(Vector2 point)
        {
            Rect box = Box;
            return point.x >= box.xMin && point.x <= box.xMax && point.y >= box.yMin && point.y <= box.yMax;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 LocalSize { get { return size; } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        // The incoming object: the other collider's rigidbody object, or the collider's own object when it has no body.
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : (collider != null ? collider.gameObject : null); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        // The attached rigidbody's transform, or the collider's own when it has no body.
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : (collider != null ? collider.transform : null); } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        private static readonly Vector2 DefaultGravity = new Vector2(0, -9.81f);
        private static readonly HashSet<(Collider2D, Collider2D)> _triggerPairs = new HashSet<(Collider2D, Collider2D)>();
        private static readonly HashSet<(Collider2D, Collider2D)> _collisionPairs = new HashSet<(Collider2D, Collider2D)>();

        private const int SolverPasses = 8;

        // Colliders this close count as touching (the engine's default contact offset), so resting contacts persist.
        private const float ContactOffset = 0.01f;

        // Bodies at rest keep this much overlap (the engine's default linear slop), so resting contacts stay touching.
        private const float LinearSlop = 0.005f;

        // A top face this far under a resting body still holds it (resting stacks settle unevenly by about this much).
        private const float TipMargin = 0.1f;

        public static Vector2 gravity = DefaultGravity;

        internal static void Reset()
        {
            gravity = DefaultGravity;
            _triggerPairs.Clear();
            _collisionPairs.Clear();
        }

        internal static void Forget(Component component)
        {
            if (component is Collider2D collider)
            {
                _triggerPairs.RemoveWhere(p => p.Item1 == (object)collider || p.Item2 == (object)collider);
                _collisionPairs.RemoveWhere(p => p.Item1 == (object)collider || p.Item2 == (object)collider);
            }
        }

        private static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go._components)
                {
                    if (component is Collider2D collider && collider.enabled && !collider._destroyed)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            return colliders;
        }

        private static bool IsSimulated(Rigidbody2D body)
        {
            return body != null && body.gameObject.activeInHierarchy;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go._components)
                {
                    if (component is Rigidbody2D body)
                    {
                        if (!body.isKinematic)
                        {
                            body.velocity += gravity * dt;
                        }
                        Transform t = body.transform;
                        t.position = t.position + (Vector3)(body.velocity * dt);
                        if (body.angularVelocity != 0)
                        {
                            t.rotation = t.rotation * Quaternion.Euler(0, 0, body.angularVelocity * dt);
                        }
                    }
                }
            }

            List<Collider2D> colliders = ActiveColliders();
            HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();
            HashSet<(Collider2D, Collider2D)> collisions = new HashSet<(Collider2D, Collider2D)>();
            List<Action> messages = new List<Action>();
            List<(Collider2D, Rigidbody2D, bool, Collider2D, Rigidbody2D, bool)> contacts = new List<(Collider2D, Rigidbody2D, bool, Collider2D, Rigidbody2D, bool)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody;
                    Rigidbody2D bodyB = b.attachedRigidbody;
                    if (bodyA != null && bodyA == bodyB)
                    {
                        continue;
                    }
                    bool simulatedA = IsSimulated(bodyA);
                    bool simulatedB = IsSimulated(bodyB);
                    if (!simulatedA && !simulatedB)
                    {
                        continue;
                    }
                    Rect boxA = a.Box;
                    Rect boxB = b.Box;
                    float overlapX = Math.Min(boxA.xMax, boxB.xMax) - Math.Max(boxA.xMin, boxB.xMin);
                    float overlapY = Math.Min(boxA.yMax, boxB.yMax) - Math.Max(boxA.yMin, boxB.yMin);
                    bool trigger = a.isTrigger || b.isTrigger;
                    float margin = trigger ? 0f : -ContactOffset;
                    if (overlapX <= margin || overlapY <= margin)
                    {
                        continue;
                    }
                    (Collider2D, Collider2D) pair = (a, b);
                    if (trigger)
                    {
                        triggers.Add(pair);
                        if (!_triggerPairs.Contains(pair))
                        {
                            messages.Add(() => SendBoth(a, b, "OnTriggerEnter2D", b, a));
                        }
                        continue;
                    }
                    bool dynamicA = simulatedA && !bodyA.isKinematic;
                    bool dynamicB = simulatedB && !bodyB.isKinematic;
                    if (!dynamicA && !dynamicB)
                    {
                        continue;
                    }
                    collisions.Add(pair);
                    Vector2 velocityA = simulatedA ? bodyA.velocity : Vector2.zero;
                    Vector2 velocityB = simulatedB ? bodyB.velocity : Vector2.zero;
                    Vector2 contact = new Vector2(Math.Max(boxA.xMin, boxB.xMin) + overlapX / 2, Math.Max(boxA.yMin, boxB.yMin) + overlapY / 2);
                    Collision2D forA = new Collision2D
                    {
                        collider = b, rigidbody = bodyB,
                        relativeVelocity = velocityB - velocityA,
                        contacts = new[] { new ContactPoint2D { point = contact } }
                    };
                    Collision2D forB = new Collision2D
                    {
                        collider = a, rigidbody = bodyA,
                        relativeVelocity = velocityA - velocityB,
                        contacts = new[] { new ContactPoint2D { point = contact } }
                    };
                    string message = _collisionPairs.Contains(pair) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                    messages.Add(() => SendBoth(a, b, message, forA, forB));
                    contacts.Add((a, bodyA, dynamicA, b, bodyB, dynamicB));
                }
            }
            // A few passes, bottom first, so that stacks settle: each pass pushes overlapping pairs apart again.
            contacts.Sort((x, y) => Math.Min(x.Item1.Box.yMin, x.Item4.Box.yMin).CompareTo(Math.Min(y.Item1.Box.yMin, y.Item4.Box.yMin)));
            for (int pass = 0; pass < SolverPasses; pass++)
            {
                foreach ((Collider2D a, Rigidbody2D bodyA, bool dynamicA, Collider2D b, Rigidbody2D bodyB, bool dynamicB) in contacts)
                {
                    Rect boxA = a.Box;
                    Rect boxB = b.Box;
                    float overlapX = Math.Min(boxA.xMax, boxB.xMax) - Math.Max(boxA.xMin, boxB.xMin);
                    float overlapY = Math.Min(boxA.yMax, boxB.yMax) - Math.Max(boxA.yMin, boxB.yMin);
                    if (overlapX > 0 && overlapY > 0)
                    {
                        Separate(bodyA, dynamicA, boxA, bodyB, dynamicB, boxB, overlapX, overlapY, dt);
                    }
                }
            }
            Tip(colliders, dt);
            foreach ((Collider2D a, Collider2D b) in _triggerPairs.Where(p => !triggers.Contains(p)).ToArray())
            {
                messages.Add(() => SendBoth(a, b, "OnTriggerExit2D", b, a));
            }
            _triggerPairs.Clear();
            _triggerPairs.UnionWith(triggers);
            _collisionPairs.Clear();
            _collisionPairs.UnionWith(collisions);
            foreach (Action send in messages)
            {
                send();
            }
        }

        private static void Separate(Rigidbody2D bodyA, bool dynamicA, Rect boxA, Rigidbody2D bodyB, bool dynamicB, Rect boxB, float overlapX, float overlapY, float dt)
        {
            float approachY = Math.Abs((IsSimulated(bodyA) ? bodyA.velocity.y : 0f) - (IsSimulated(bodyB) ? bodyB.velocity.y : 0f)) * dt;
            bool alongX = overlapX < overlapY && overlapY > approachY + ContactOffset;
            float overlap = Math.Max(0f, (alongX ? overlapX : overlapY) - LinearSlop);
            float direction = alongX ? Math.Sign(boxA.center.x - boxB.center.x) : Math.Sign(boxA.center.y - boxB.center.y);
            if (direction == 0)
            {
                direction = 1;
            }
            // Two dynamic bodies side by side share the push; one on top of the other rests on it as on a solid.
            bool upperA = direction > 0;
            float shareA = dynamicA && dynamicB ? (alongX ? 0.5f : (upperA ? 1f : 0f)) : (dynamicA ? 1f : 0f);
            if (dynamicA)
            {
                Push(bodyA, alongX, direction * overlap * shareA);
            }
            if (dynamicB)
            {
                Push(bodyB, alongX, -direction * overlap * (1f - shareA));
            }
            // Stop the approach on that axis (A moves along +direction away from B).
            float velocityA = IsSimulated(bodyA) ? Axis(bodyA.velocity, alongX) : 0f;
            float velocityB = IsSimulated(bodyB) ? Axis(bodyB.velocity, alongX) : 0f;
            if ((velocityA - velocityB) * direction >= 0)
            {
                return;
            }
            if (dynamicA && dynamicB && alongX)
            {
                float average = (velocityA + velocityB) / 2;
                SetAxis(bodyA, alongX, average);
                SetAxis(bodyB, alongX, average);
            }
            else if (dynamicA && (!dynamicB || upperA))
            {
                SetAxis(bodyA, alongX, velocityB);
            }
            else
            {
                SetAxis(bodyB, alongX, velocityA);
            }
        }

        // A resting dynamic body's supports are the solid boxes under it whose top face lies within TipMargin of its bottom;
        // when they all lie to one side of its centre, it tips over that edge, speeding up sideways away from them.
        private static void Tip(List<Collider2D> colliders, float dt)
        {
            List<(Rigidbody2D body, Rect box)> solids = colliders.Where(c => !c.isTrigger).Select(c => (c.attachedRigidbody, c.Box)).ToList();
            foreach ((Rigidbody2D body, Rect box) in solids)
            {
                if (!IsSimulated(body) || body.isKinematic)
                {
                    continue;
                }
                bool resting = false;
                float left = float.PositiveInfinity;
                float right = float.NegativeInfinity;
                foreach ((Rigidbody2D otherBody, Rect support) in solids)
                {
                    float overlapX = Math.Min(box.xMax, support.xMax) - Math.Max(box.xMin, support.xMin);
                    if (otherBody == body || overlapX <= 0 || support.yMax < box.yMin - TipMargin || support.yMax >= box.center.y)
                    {
                        continue;
                    }
                    resting = resting || support.yMax >= box.yMin - ContactOffset;
                    left = Math.Min(left, support.xMin);
                    right = Math.Max(right, support.xMax);
                }
                if (resting && (right < box.center.x || left > box.center.x))
                {
                    body.velocity += new Vector2((right < box.center.x ? 1f : -1f) * gravity.magnitude * dt, 0);
                }
            }
        }

        private static float Axis(Vector2 v, bool alongX)
        {
            return alongX ? v.x : v.y;
        }

        private static void Push(Rigidbody2D body, bool alongX, float amount)
        {
            Vector3 p = body.transform.position;
            body.transform.position = alongX ? new Vector3(p.x + amount, p.y, p.z) : new Vector3(p.x, p.y + amount, p.z);
        }

        private static void SetAxis(Rigidbody2D body, bool alongX, float value)
        {
            body.velocity = alongX ? new Vector2(value, body.velocity.y) : new Vector2(body.velocity.x, value);
        }

        private static void SendBoth(Collider2D a, Collider2D b, string message, object argumentForA, object argumentForB)
        {
            SendTo(a, message, argumentForA);
            SendTo(b, message, argumentForB);
        }

        // The message goes to the collider's object and, when different, to its rigidbody's object.
        private static void SendTo(Collider2D collider, string message, object argument)
        {
            if (collider._destroyed)
            {
                return;
            }
            List<GameObject> targets = new List<GameObject> { collider.gameObject };
            Rigidbody2D body = collider.attachedRigidbody;
            if (body != null && body.gameObject != collider.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (Component component in go._components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.isActiveAndEnabled && !behaviour._destroyed)
                    {
                        EngineLoop.Send(behaviour, message, argument);
                    }
                }
            }
        }

        // A point test (the game casts with a zero direction only): the first collider that holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (Collider2D collider in ActiveColliders())
            {
                if (collider.OverlapPoint(origin))
                {
                    return new RaycastHit2D { collider = collider };
                }
            }
            return new RaycastHit2D();
        }
    }
}
