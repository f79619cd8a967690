// Stand-in for the game engine's navigation: every point is on the mesh; an agent keeps what is set.
namespace UnityEngine.AI
{
	public struct NavMeshHit { public Vector3 position; }

	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public bool isStopped;
		public Vector3 destination;
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; return true; }
	}
}
