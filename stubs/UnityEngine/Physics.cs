// Stand-in for Unity's physics, kept plain: every collider is an axis-aligned box. Raycasts, trigger messages,
// CharacterController.Move against solid boxes, Rigidbody velocity, gravity and forces, and the OnMouse messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal bool enabledValue = true;
        public bool enabled { get => enabledValue; set { enabledValue = value; Engine.version++; } }
        internal virtual Vector3 WorldCenter => transform.position;
        internal virtual Vector3 WorldSize => transform.lossyScale;
        internal Vector3 Min => WorldCenter - Abs(WorldSize) / 2;
        internal Vector3 Max => WorldCenter + Abs(WorldSize) / 2;
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCenter, h = Abs(WorldSize) / 2;
            min = c - h; max = c + h;
        }
        internal bool Live => !destroyed && enabledValue && gameObject.activeInHierarchy;
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 WorldCenter => transform.TransformPoint(center);
        internal override Vector3 WorldSize => Vector3.Scale(size, transform.lossyScale);
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f, stepOffset = 0.3f;
        public Vector3 center = Vector3.zero;
        public bool isGrounded { get; private set; }
        internal override Vector3 WorldCenter => transform.position + center;
        internal override Vector3 WorldSize => new Vector3(radius * 2, height, radius * 2);

        public void Move(Vector3 motion)
        {
            // The capsule is treated as a box here and stepOffset is never read, so the controller
            // does not climb a ledge as Unity's controller does.
            isGrounded = Physics.MoveBox(this, motion, out Collider below, out Vector3 hitPoint);
            // Only the box that stopped a downward move is reported here, while Unity sends
            // OnControllerColliderHit for each collider hit during Move, sides included.
            if (below != null) Engine.SendToObject(gameObject, "OnControllerColliderHit", new ControllerColliderHit { point = hitPoint, collider = below });
        }
    }

    public class ControllerColliderHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true;
        internal Vector3 restingAt = new Vector3(float.NaN, 0, 0);
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const int DefaultRaycastLayers = ~(1 << 2);
        const float Skin = 1e-4f;

        static List<Collider> live = new List<Collider>();
        static int liveVersion = -1;

        static List<Collider> Live()
        {
            if (liveVersion != Engine.version)
            {
                live = Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToList();
                liveVersion = Engine.version;
            }
            return live;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = Cast(origin, direction, 0, maxDistance, layerMask);
            hit = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) =>
            Cast(origin, direction, 0, maxDistance, DefaultRaycastLayers);

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) =>
            Cast(origin, direction, radius, maxDistance, DefaultRaycastLayers);

        // Hits sorted by distance; a box that holds the ray's start is never hit.
        static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                // A sphere cast is run as a ray against the box grown by the radius on every side.
                // Near edges and corners it therefore hits earlier than Unity's sphere would,
                // which would pass a rounded corner.
                min -= Vector3.one * radius; max += Vector3.one * radius;
                if (Inside(origin, min, max)) continue;
                float enter = 0, exit = float.PositiveInfinity;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    float o = Get(origin, a), dir = Get(d, a), lo = Get(min, a), hi = Get(max, a);
                    if (Math.Abs(dir) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                    miss = enter > exit;
                }
                if (!miss && enter <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + d * enter, distance = enter, collider = c });
            }
            // Unity gives RaycastAll and SphereCastAll hits in no set order, while here they
            // always come nearest first.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        static float Get(Vector3 v, int a) => a == 0 ? v.x : a == 1 ? v.y : v.z;
        static void Set(ref Vector3 v, int a, float f) { if (a == 0) v.x = f; else if (a == 1) v.y = f; else v.z = f; }

        static bool Overlap(Collider a, Collider b, float skin)
        {
            a.Bounds(out Vector3 amin, out Vector3 amax);
            b.Bounds(out Vector3 bmin, out Vector3 bmax);
            for (int i = 0; i < 3; i++)
                if (Get(amax, i) - Get(bmin, i) <= skin || Get(bmax, i) - Get(amin, i) <= skin) return false;
            return true;
        }

        // Moves a box axis by axis, stopping at solid boxes; true when it was stopped from below.
        internal static bool MoveBox(Collider box, Vector3 motion, out Collider below, out Vector3 hitPoint, List<Collider> live = null)
        {
            below = null; hitPoint = Vector3.zero;
            // a box it already overlaps does not stop it
            List<Collider> solids = (live ?? Live()).Where(c => !c.isTrigger && c.gameObject != box.gameObject && !Overlap(box, c, Skin)).ToList();
            Transform t = box.transform;
            foreach (int a in new[] { 0, 2, 1 })
            {
                float m = Get(motion, a);
                if (m == 0) continue;
                Vector3 p = t.position;
                Set(ref p, a, Get(p, a) + m);
                t.position = p;
                foreach (Collider s in solids)
                {
                    if (!Overlap(box, s, Skin)) continue;
                    float half = Get(box.Max - box.Min, a) / 2, offset = Get(box.WorldCenter - t.position, a);
                    p = t.position;
                    Set(ref p, a, m > 0 ? Get(s.Min, a) - half - offset : Get(s.Max, a) + half - offset);
                    t.position = p;
                    if (a == 1 && m < 0) { below = s; hitPoint = new Vector3(p.x, Get(s.Max, 1), p.z); }
                    if (box.GetComponent<Rigidbody>() is Rigidbody rb) { Vector3 v = rb.velocity; Set(ref v, a, 0); rb.velocity = v; }
                }
            }
            return below != null;
        }

        internal static void Simulate(float dt)
        {
            List<Collider> live = Live();
            foreach (Rigidbody rb in Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                // a body at rest stays asleep until something moves it or gives it a velocity
                if (rb.velocity == Vector3.zero && rb.position == rb.restingAt) continue;
                Vector3 before = rb.position;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity = rb.velocity * (1 / (1 + rb.drag * dt));
                Collider box = rb.GetComponent<Collider>();
                // A body stopped by a solid box only loses that part of its velocity; no
                // OnCollisionEnter or OnCollisionExit is sent, unlike Unity.
                if (box != null && box.Live && !box.isTrigger) MoveBox(box, rb.velocity * dt, out _, out _, live);
                else rb.position += rb.velocity * dt;
                if (rb.position == before && rb.velocity.magnitude < 1e-3f) { rb.velocity = Vector3.zero; rb.restingAt = before; }
            }
        }

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // OnTriggerEnter and OnTriggerExit to both objects, for a trigger and a collider with a body.
        internal static void UpdateTriggers()
        {
            List<Collider> live = Live();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<Collider> triggers = live.Where(c => c.isTrigger).ToList();
            foreach (Collider a in live.Where(c => c is CharacterController || c.GetComponent<Rigidbody>() != null))
                foreach (Collider b in a.isTrigger ? live : triggers)
                    if (a.gameObject != b.gameObject && !now.Contains((b, a)) && Overlap(a, b, 0))
                        now.Add((a, b));
            // Only entering and leaving are reported here, and no OnTriggerStay is sent for the
            // frames in between, unlike Unity.
            foreach ((Collider a, Collider b) in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToList())
            {
                Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
            {
                if (!a.destroyed && a.gameObject.activeInHierarchy) Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                if (!b.destroyed && b.gameObject.activeInHierarchy) Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static GameObject hovered;

        internal static void Reset() { touching.Clear(); hovered = null; liveVersion = -1; }

        // OnMouseEnter, OnMouseExit and OnMouseDown from the mouse's ray through the main camera.
        internal static void UpdateMouse()
        {
            Camera cam = Camera.main;
            GameObject over = null;
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) over = hit.collider.gameObject;
            if (over != hovered)
            {
                if (hovered != null) Engine.SendToObject(hovered, "OnMouseExit");
                hovered = over;
                if (over != null) Engine.SendToObject(over, "OnMouseEnter");
            }
            // Of Unity's mouse messages only these three are sent here; OnMouseOver, OnMouseUp and
            // OnMouseDrag are not.
            if (over != null && Input.GetMouseButtonDown(0)) Engine.SendToObject(over, "OnMouseDown");
        }
    }
}
