// Stand-in for Unity's physics module (UnityEngine.PhysicsModule): colliders, rigidbodies whose forces change their
// velocity (nothing is simulated: bodies do not move, trigger and collision messages come from the host), and
// Physics.OverlapSphere over the active colliders. LayerMask (core in Unity) is here beside the queries that use it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1
    }

    public struct LayerMask
    {
        // The project's layers (src/BattleLand/Layer.cs); Unity's built-in layer 2 is named "Ignore Raycast".
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Player", 6 },
            { "Enemy", 7 },
            { "Objects", 8 },
            { "Ground", 9 },
            { "Disable", 10 }
        };

        // -1 for a name that is not a layer, as in Unity.
        public static int NameToLayer(string layerName)
        {
            return layerName != null && layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }
    }

    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public bool isKinematic { get; set; }

        // An impulse on a body of mass 1 (inertia 1 on every axis); forces on a kinematic body are ignored, as in Unity.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
                velocity += force;
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (!isKinematic)
                angularVelocity += torque;
        }
    }

    public static class Physics
    {
        // Colliders are points at their transform's position; a SphereCollider adds its radius scaled by the
        // largest axis of its object's scale.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsByType<Collider>(FindObjectsSortMode.None))
            {
                int layer = collider.gameObject.layer;
                if (!collider.enabled || layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0)
                    continue;
                float reach = radius;
                if (collider is SphereCollider sphere)
                {
                    Vector3 scale = collider.transform.lossyScale;
                    reach += sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                }
                if ((collider.transform.position - position).sqrMagnitude <= reach * reach)
                    hits.Add(collider);
            }
            return hits.ToArray();
        }
    }
}
