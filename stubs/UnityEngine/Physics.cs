// Stand-in for the engine's cameras and physics: a perspective camera's projection and frustum
// planes, raycasts against box colliders' bounds, and rigidbodies moved by their velocity each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        public RenderTexture targetTexture;

        public float aspect => targetTexture != null ? targetTexture.width / (float)targetTexture.height : Host.ScreenWidth / (float)Host.ScreenHeight;

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Camera c in Scene.FindAll(typeof(Camera)))
                {
                    if (c.enabled) list.Add(c);
                }
                return list.ToArray();
            }
        }

        // The first active camera that draws to the screen.
        public static Camera main => Array.Find(allCameras, c => c.targetTexture == null);

        private float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float lx = Vector3.Dot(d, transform.right), ly = Vector3.Dot(d, transform.up), lz = Vector3.Dot(d, transform.forward);
            return new Vector3(0.5f + lx / (lz * TanHalf * aspect * 2), 0.5f + ly / (lz * TanHalf * 2), lz);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float z = v.z;
            return transform.position + transform.right * ((v.x - 0.5f) * 2 * TanHalf * aspect * z)
                + transform.up * ((v.y - 0.5f) * 2 * TanHalf * z) + transform.forward * z;
        }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            // Scales by the host's screen size even when the camera has a targetTexture, whereas
            // Unity uses the camera's own pixel size, which for such a camera is the texture's
            // size.
            return new Vector3(v.x * Host.ScreenWidth, v.y * Host.ScreenHeight, v.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Host.ScreenWidth, p.y / Host.ScreenHeight, 0));
    }

    public static class GeometryUtility
    {
        // Planes face inwards, in the engine's order: left, right, bottom, top, near, far.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 pos = t.position, f = t.forward, r = t.right, u = t.up;
            float tv = (float)Math.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2), th = tv * camera.aspect;
            return new[]
            {
                new Plane(Vector3.Cross(u, f - r * th), pos),
                new Plane(Vector3.Cross(f + r * th, u), pos),
                new Plane(Vector3.Cross(f - u * tv, r), pos),
                new Plane(Vector3.Cross(r, f + u * tv), pos),
                new Plane(f, pos + f * camera.nearClipPlane),
                new Plane(-f, pos + f * camera.farClipPlane),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 e = bounds.extents;
                Vector3 v = bounds.center + new Vector3(p.normal.x >= 0 ? e.x : -e.x, p.normal.y >= 0 ? e.y : -e.y, p.normal.z >= 0 ? e.z : -e.z);
                if (p.GetDistanceToPoint(v) < 0) return false;
            }
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// Tests each enabled collider's world-aligned bounds rather than its real shape. The
        /// default mask of -1 includes every layer, where Unity's default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Scene.FindAll(typeof(Collider)))
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.bounds.IntersectRay(ray, out float d) && d <= maxDistance)
                {
                    hits.Add(new RaycastHit { collider = c, distance = d });
                }
            }
            // Hits come back nearest first; Unity promises no order for RaycastAll.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // Moves every active rigidbody by its velocity, holding the frozen axes.
        internal static void Step(float dt)
        {
            // No gravity, mass or collisions act here, so a body keeps its velocity until code
            // changes it. Unity's step also pulls bodies with useGravity down and resolves
            // contacts.
            foreach (Rigidbody rb in Scene.FindAll(typeof(Rigidbody)))
            {
                RigidbodyConstraints c = rb.constraints;
                Vector3 v = rb.velocity;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                rb.velocity = v;
                rb.transform.position += v * dt;
                Vector3 w = rb.angularVelocity;
                if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
                if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
                if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
                rb.angularVelocity = w;
                if (w.sqrMagnitude > 0) rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    Vector3 p = transform.TransformPoint(center + Vector3.Scale(corner, size));
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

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

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        public Vector3 position { get => transform.position; set => transform.position = value; }

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                // Velocity changes at once, using this frame's Time.deltaTime, whereas Unity
                // gathers the force and applies it at the next physics step over the fixed time
                // step.
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }
}
