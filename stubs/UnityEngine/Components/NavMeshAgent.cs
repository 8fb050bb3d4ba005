// Stand-in for the Unity engine (UnityEngine.NavMeshAgent, NavMeshObstacle): the agent keeps its settings,
// jumps where it is warped and plans paths through NavMesh; the obstacle carves nothing.
namespace UnityEngine
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, HighQualityObstacleAvoidance = 4 }

    public sealed class NavMeshAgent : Behaviour
    {
        [field: SerializeField] public int avoidancePriority { get; set; } = 50;
        [field: SerializeField] public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        [field: SerializeField] public bool updatePosition { get; set; } = true;
        [field: SerializeField] public bool updateRotation { get; set; } = true;

        public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path); }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
    }
}
