// Stand-in of the Unity engine: NavMeshAgent, which walks straight to its destination (there is no NavMesh here).
using System.Linq;

namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        bool hasPath;

        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }

        // The agent's simulated position is its transform's position.
        public Vector3 nextPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        // The straight way left to the destination; 0 without one or once there.
        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, destination) : 0; }
        }

        // Every point is reachable in a straight line: the path is the start and the target.
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        // Called by the player loop each frame after Update: every enabled agent that is not
        // stopped moves toward its destination at its speed and faces the way it goes.
        internal static void Step()
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (NavMeshAgent agent in go.components.OfType<NavMeshAgent>().ToList())
                    if (agent.enabled && !agent.destroyed && agent.hasPath && !agent.isStopped)
                        agent.Move(Time.deltaTime);
            }
        }

        void Move(float deltaTime)
        {
            Vector3 from = transform.position;
            Vector3 to = Vector3.MoveTowards(from, destination, speed * deltaTime);
            Vector3 way = new Vector3(to.x - from.x, 0, to.z - from.z);
            transform.position = to;
            if (way.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
