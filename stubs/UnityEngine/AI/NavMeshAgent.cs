// Stand-in for UnityEngine.AI.NavMeshAgent (not Unity's code): holds its values; nothing moves.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
    }
}
