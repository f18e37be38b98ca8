// Stand-in for Unity's 3D physics: rigidbodies, box/sphere colliders, contact and trigger messages, ray casts, layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float drag;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        internal Vector3 Free(Vector3 v, int shift) => new Vector3(
            ((int)constraints & (2 << shift)) != 0 ? 0 : v.x, ((int)constraints & (4 << shift)) != 0 ? 0 : v.y, ((int)constraints & (8 << shift)) != 0 ? 0 : v.z);
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
        }
        // The world box (centre, axes, half sizes) or sphere (centre, radius) of this collider.
        internal abstract void World(out Vector3 c, out Vector3[] axes, out Vector3 half, out float radius);
        public Bounds bounds
        {
            get
            {
                World(out Vector3 c, out Vector3[] ax, out Vector3 h, out float r);
                if (ax == null) return new Bounds(c, Vector3.one * (2 * r));
                Vector3 e = new Vector3(
                    Math.Abs(ax[0].x) * h.x + Math.Abs(ax[1].x) * h.y + Math.Abs(ax[2].x) * h.z,
                    Math.Abs(ax[0].y) * h.x + Math.Abs(ax[1].y) * h.y + Math.Abs(ax[2].y) * h.z,
                    Math.Abs(ax[0].z) * h.x + Math.Abs(ax[1].z) * h.y + Math.Abs(ax[2].z) * h.z);
                return new Bounds(c, e * 2);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override void World(out Vector3 c, out Vector3[] axes, out Vector3 half, out float radius)
        {
            Quaternion q = transform.rotation; Vector3 s = transform.lossyScale;
            c = transform.position + q * Vector3.Scale(center, s);
            axes = new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
            half = Vector3.Scale(size, s) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            radius = 0;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override void World(out Vector3 c, out Vector3[] axes, out Vector3 half, out float r)
        {
            Vector3 s = transform.lossyScale;
            c = transform.position + transform.rotation * Vector3.Scale(center, s);
            r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            axes = null; half = Vector3.zero;
        }
    }

    // 2D box in the object's XY plane.
    public class BoxCollider2D : Component
    {
        public bool enabled = true;
        public Vector2 offset, size = new Vector2(1, 1);
        public bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector3 local = Quaternion.Inverse(transform.rotation) * ((Vector3)point - transform.position);
            return Math.Abs(local.x - offset.x * s.x) <= Math.Abs(size.x * s.x) * 0.5f && Math.Abs(local.y - offset.y * s.y) <= Math.Abs(size.y * s.y) * 0.5f;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public GameObject gameObject => transform.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the game's own.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "car" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => Array.IndexOf(names, name) is int i && i >= 0 && name != "" ? i : -1;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        const float Skin = 0.01f;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        // The components of type T on live, active objects.
        internal static List<T> Live<T>() where T : Component =>
            Engine.AllObjects.Where(g => g != null && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();
        static bool Alive(Collider c) => c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;

        // Called by the frame loop once per fixed step after FixedUpdate: moves bodies, pushes solid
        // overlaps apart and sends the collision and trigger messages of this step.
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Live<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity = rb.Free(rb.velocity * Math.Max(0, 1 - rb.drag * dt), 0);
                // Angular velocity is never damped here, while Unity slows it by angularDrag, 0.05
                // by default.
                rb.angularVelocity = rb.Free(rb.angularVelocity, 3);
                rb.transform.position += rb.velocity * dt;
                float w = rb.angularVelocity.magnitude;
                if (w > 0) rb.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
            }
            List<Collider> all = Live<Collider>();
            all.RemoveAll(c => !c.enabled);
            Rigidbody[] body = all.Select(c => c.attachedRigidbody).ToArray();
            Bounds[] box = all.Select(c => { Bounds bb = c.bounds; bb.extents += Vector3.one * Skin; return bb; }).ToArray();
            var now = new Dictionary<(Collider, Collider), bool>();
            var contacts = new Dictionary<(Collider, Collider), (Vector3 p, Vector3 n)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = body[i], rbb = body[j];
                    // Any pair with at least one body is checked, so kinematic-kinematic and
                    // kinematic-static pairs also get OnCollision messages here, while Unity sends
                    // only trigger messages for such pairs.
                    if (ra == null && rbb == null || ra == rbb || !box[i].Intersects(box[j])) continue;
                    if (!Overlap(a, b, out Vector3 p, out Vector3 n, out float depth)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    var key = touching.ContainsKey((b, a)) ? (b, a) : (a, b);
                    now[key] = trigger;
                    contacts[key] = key.Item1 == a ? (p, n) : (p, -n);
                    if (trigger || depth <= 0) continue;
                    bool da = ra != null && !ra.isKinematic, db = rbb != null && !rbb.isKinematic;
                    if (!da && !db) continue;
                    // Solid overlaps are resolved only by moving bodies apart and removing the
                    // velocity into the normal, with no mass, bounce, friction or spin, unlike
                    // Unity's solver; two dynamic bodies each take half the depth, so a depth of
                    // 0.1 moves each by 0.05.
                    float share = da && db ? 0.5f : 1;
                    if (da) Push(ra, n, depth * share);
                    if (db) Push(rbb, -n, depth * share);
                }
            var before = touching;
            touching = now;
            foreach (var kv in now)
            {
                string stage = before.ContainsKey(kv.Key) ? "Stay" : "Enter";
                Send(kv.Key.Item1, kv.Key.Item2, kv.Value, stage, contacts[kv.Key]);
            }
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key) && Alive(kv.Key.Item1) && Alive(kv.Key.Item2))
                    Send(kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit", (Vector3.zero, Vector3.zero));
        }

        static void Push(Rigidbody rb, Vector3 n, float d)
        {
            rb.transform.position += rb.Free(n * d, 0);
            float into = Vector3.Dot(rb.velocity, n);
            if (into < 0) rb.velocity -= n * into;
        }

        // Sends the message to both sides: each collider's object and, when different, its body's object.
        static void Send(Collider a, Collider b, bool trigger, string stage, (Vector3 p, Vector3 n) c)
        {
            for (int side = 0; side < 2; side++)
            {
                Collider self = side == 0 ? a : b, other = side == 0 ? b : a;
                // Each Collision carries at most one contact point, where Unity can report several
                // for one pair.
                object arg = other;
                if (!trigger)
                    arg = new Collision
                    {
                        collider = other,
                        contacts = stage == "Exit" ? new ContactPoint[0] : new[] { new ContactPoint { point = c.p, normal = side == 0 ? c.n : -c.n } }
                    };
                string msg = (trigger ? "OnTrigger" : "OnCollision") + stage;
                GameObject own = self.gameObject;
                if (own == null || !own.activeInHierarchy) continue;
                own.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
                Rigidbody body = self.attachedRigidbody;
                if (body != null && body.gameObject != own && body.gameObject != null) body.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Contact test within the skin: p is the contact point, n the normal pushing a out of b, depth the penetration.
        static bool Overlap(Collider a, Collider b, out Vector3 p, out Vector3 n, out float depth)
        {
            a.World(out Vector3 ca, out Vector3[] xa, out Vector3 ha, out float rA);
            b.World(out Vector3 cb, out Vector3[] xb, out Vector3 hb, out float rB);
            p = n = Vector3.zero; depth = 0;
            if (xa == null && xb == null)
            {
                Vector3 d = ca - cb; float dist = d.magnitude;
                depth = rA + rB - dist;
                if (depth < -Skin) return false;
                n = dist > 1e-6f ? d / dist : Vector3.up;
                p = cb + n * (rB - depth * 0.5f);
                return true;
            }
            if (xa == null || xb == null)
            {
                bool sphereIsA = xa == null;
                Vector3 sc = sphereIsA ? ca : cb, bc = sphereIsA ? cb : ca, h = sphereIsA ? hb : ha; float r = sphereIsA ? rA : rB;
                Vector3[] ax = sphereIsA ? xb : xa;
                Vector3 q = Closest(bc, ax, h, sc), d = sc - q;
                float dist = d.magnitude;
                if (dist > 1e-6f) { depth = r - dist; n = d / dist; }
                else
                {   // Centre inside the box: leave by the nearest face.
                    depth = float.MaxValue;
                    for (int k = 0; k < 3; k++)
                    {
                        float off = Vector3.Dot(sc - bc, ax[k]), pen = h[k] - Math.Abs(off) + r;
                        if (pen < depth) { depth = pen; n = ax[k] * (off < 0 ? -1 : 1); }
                    }
                }
                if (depth < -Skin) return false;
                p = q;
                if (!sphereIsA) n = -n;
                return true;
            }
            // Two boxes: separating axis test over face normals and edge cross products.
            Vector3 t = ca - cb;
            depth = float.MaxValue;
            var axes = new List<Vector3>(xa); axes.AddRange(xb);
            foreach (var u in xa) foreach (var v in xb) { var x = Vector3.Cross(u, v); if (x.sqrMagnitude > 1e-6f) axes.Add(x.normalized); }
            foreach (var L in axes)
            {
                float pa = Project(xa, ha, L), pb = Project(xb, hb, L), dist = Vector3.Dot(t, L);
                float pen = pa + pb - Math.Abs(dist);
                if (pen < -Skin) return false;
                if (pen < depth) { depth = pen; n = dist < 0 ? -L : L; }
            }
            p = (Closest(cb, xb, hb, ca) + Closest(ca, xa, ha, cb)) * 0.5f;
            return true;
        }
        static float Project(Vector3[] ax, Vector3 h, Vector3 L) =>
            Math.Abs(Vector3.Dot(ax[0], L)) * h.x + Math.Abs(Vector3.Dot(ax[1], L)) * h.y + Math.Abs(Vector3.Dot(ax[2], L)) * h.z;
        static Vector3 Closest(Vector3 c, Vector3[] ax, Vector3 h, Vector3 pt)
        {
            Vector3 d = pt - c, q = c;
            for (int k = 0; k < 3; k++) q += ax[k] * Mathf.Clamp(Vector3.Dot(d, ax[k]), -h[k], h[k]);
            return q;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits.ToArray();
            foreach (Collider c in Live<Collider>())
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Cast(c, origin, dir, out float dist, out Vector3 nrm) && dist <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = dist, point = origin + dir * dist, normal = nrm });
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        // Distance along the unit ray to the collider's surface (0 when starting inside, as Unity leaves such colliders out).
        static bool Cast(Collider c, Vector3 o, Vector3 d, out float dist, out Vector3 nrm)
        {
            c.World(out Vector3 cc, out Vector3[] ax, out Vector3 h, out float r);
            dist = 0; nrm = Vector3.zero;
            if (ax == null)
            {
                Vector3 m = o - cc;
                float bq = Vector3.Dot(m, d), cq = m.sqrMagnitude - r * r;
                if (cq <= 0) return false;
                float disc = bq * bq - cq;
                if (bq > 0 || disc < 0) return false;
                dist = -bq - (float)Math.Sqrt(disc);
                nrm = (o + d * dist - cc).normalized;
                return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int k = 0; k < 3; k++)
            {
                float e = Vector3.Dot(ax[k], cc - o), f = Vector3.Dot(ax[k], d);
                if (Math.Abs(f) < 1e-9f) { if (Math.Abs(e) > h[k]) return false; continue; }
                float t1 = (e + h[k]) / f, t2 = (e - h[k]) / f;
                Vector3 n1 = -ax[k] * Math.Sign(f);
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; nrm = n1; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax || tmax < 0) return false;
            }
            if (tmin < 0) return false;
            dist = tmin;
            return true;
        }
    }
}
