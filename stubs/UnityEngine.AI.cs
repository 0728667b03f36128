// Stand-in for Unity's navigation (UnityEngine.AI, with the NavMeshSurface component of the NavMesh components):
// there is no navmesh; an agent moves its transform straight toward its destination at its speed each frame.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool hasPath;
        private float m_Speed = 3.5f;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public float stoppingDistance { get; set; }

        public bool isStopped { get; set; }

        // The movement of the last frame, per second.
        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get { return hasPath ? m_Destination : transform.position; }
        }

        // The agent's simulated position; setting it moves the agent (and its transform) there.
        public Vector3 nextPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            if (!hasPath || isStopped || dt <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 position = transform.position;
            float distance = Vector3.Distance(position, m_Destination);
            if (distance <= stoppingDistance)
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 next = Vector3.MoveTowards(position, m_Destination, Math.Min(m_Speed * dt, distance - stoppingDistance));
            Vector3 step = next - position;
            transform.position = next;
            velocity = step / dt;
            // The agent turns to face where it walks, as with Unity's updateRotation.
            Vector3 flat = new Vector3(step.x, 0f, step.z);
            if (flat.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
    }

    public class NavMeshSurface : Behaviour
    {
        // There is no navmesh to bake.
        public void BuildNavMesh()
        {
        }
    }
}
