// Stand-in for UnityEngine.Collision: what OnCollisionEnter receives about the other collider.
namespace UnityEngine
{
	public class Collision
	{
		readonly Collider m_Other;

		internal Collision(Collider other) { m_Other = other; }

		public GameObject gameObject { get { return m_Other.gameObject; } }
	}
}
