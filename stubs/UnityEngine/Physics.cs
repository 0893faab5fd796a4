// Stand-in for the Unity engine's physics types. Nothing is simulated: Rigidbody and WheelCollider
// hold what the physics would report, set by the host, and keep the scripts' torques and brakes.
// Raycasts test the ray against the world bounds of active colliders (an axis-aligned box of
// the collider's size, scaled, around its position).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
        public float maxAngularVelocity = 7f;

        // Turning the body is the physics engine's part, which this stand-in does not run.
        public void AddRelativeTorque(Vector3 torque) { }
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public struct WheelHit
    {
        public float sidewaysSlip;
    }

    public struct WheelFrictionCurve
    {
        public float stiffness, asymptoteValue;
    }

    public class WheelCollider : Collider
    {
        public float rpm, radius = 0.5f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle;
        public Vector3 center;
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1f, asymptoteValue = 0.75f };
        public bool isGrounded = true;
        public WheelHit hit;

        public bool GetGroundHit(out WheelHit groundHit)
        {
            groundHit = isGrounded ? hit : default(WheelHit);
            return isGrounded;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class LayerMask
    {
        // Layer names by number, as the project's settings give them; the host adds its own.
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Where(layers.ContainsKey).Aggregate(0, (mask, n) => mask | 1 << layers[n]);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            foreach (GameObject go in GameObject.all.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0))
                foreach (Collider c in go.components.OfType<Collider>())
                {
                    Vector3 s = Vector3.Scale(c.size, go.transform.localScale) * 0.5f, p = go.transform.position;
                    float near = 0f, far = best;
                    float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
                    float[] lo = { p.x - s.x, p.y - s.y, p.z - s.z }, hi = { p.x + s.x, p.y + s.y, p.z + s.z };
                    for (int i = 0; i < 3 && near <= far; i++)
                    {
                        if (Math.Abs(d[i]) < 1e-6f)
                        {
                            if (o[i] < lo[i] || o[i] > hi[i]) far = -1f;
                            continue;
                        }
                        float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    if (near > far) continue;
                    best = near;
                    hitInfo = new RaycastHit { point = origin + direction * near, collider = c };
                }
            return hitInfo.collider != null;
        }
    }
}
