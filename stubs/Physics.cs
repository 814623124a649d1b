// Stand-in for Unity 4's maths, time, physics and camera (not Unity itself): vectors, a falling
// Rigidbody, sphere colliders hit by rays, and a perspective camera looking along +z.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static float Distance(Vector3 a, Vector3 b) { return (float)Math.Sqrt(Dot(a - b, a - b)); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class Random
    {
        public static System.Random rng = new System.Random();
        /// <summary>max is left out; with min above max the result lies in (max, min].</summary>
        public static int Range(int min, int max)
        {
            return min < max ? rng.Next(min, max) : min > max ? max + 1 + rng.Next(min - max) : min;
        }
        /// <summary>
        /// Unity includes max in the float range; here max itself never comes out.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            float r = t - (float)Math.Floor(t / (length * 2)) * length * 2;
            return length - Math.Abs(r - length);
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;

        /// <summary>Mass 1: an impulse adds itself to the velocity.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity = velocity + force;
        }
        internal void Move(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity = velocity + gravity * dt;
            transform.position = transform.position + velocity * dt;
        }
    }

    /// <summary>A sphere of the given radius around its object.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1 / Vector3.Distance(direction, Vector3.zero));
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            RaycastHit[] hits = RaycastAll(ray, float.PositiveInfinity);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Every active collider the ray meets within the distance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Engine.Objects().Select(g => g.GetComponent<Collider>()).Where(c => c != null))
            {
                Vector3 toCentre = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float inside = c.radius * c.radius - (Vector3.Dot(toCentre, toCentre) - along * along);
                if (inside < 0) continue;
                float d = along - (float)Math.Sqrt(inside);
                if (d < 0) d = along + (float)Math.Sqrt(inside);
                if (d >= 0 && d <= distance) hits.Add(new RaycastHit { collider = c, distance = d });
            }
            // Sorted nearest first, while Unity leaves the order of RaycastAll undefined; a ray
            // starting inside a sphere also hits its far side here, which Unity does not report.
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    /// <summary>A perspective camera looking along +z over a screen of pixelWidth by pixelHeight,
    /// origin at the bottom left.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, pixelWidth = 800, pixelHeight = 480;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main { get { return Engine.Objects().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
        float Aspect { get { return pixelWidth / pixelHeight; } }
        Vector3 Direction(Vector3 p)
        {
            return new Vector3((p.x / pixelWidth * 2 - 1) * TanHalf * Aspect, (p.y / pixelHeight * 2 - 1) * TanHalf, 1);
        }

        /// <summary>p.z is the distance from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + Direction(p) * p.z; }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, Direction(p)); }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 r = w - transform.position;
            return new Vector3((r.x / (r.z * TanHalf * Aspect) + 1) / 2 * pixelWidth, (r.y / (r.z * TanHalf) + 1) / 2 * pixelHeight, r.z);
        }
        public bool Sees(Vector3 w)
        {
            Vector3 s = WorldToScreenPoint(w);
            return s.z > 0 && s.x >= 0 && s.x <= pixelWidth && s.y >= 0 && s.y <= pixelHeight;
        }
    }
}
