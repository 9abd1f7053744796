// Stand-in for UnityEngine.Collider: an axis-aligned box that Physics tests for triggers, contacts and rays.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;

		// Empty (zero size at the origin) while the collider is off, as the engine reports it.
		public Bounds bounds
		{
			get { return enabled && gameObject.activeInHierarchy ? Box() : new Bounds(Vector3.zero, Vector3.zero); }
		}

		internal virtual Bounds Box()
		{
			return new Bounds(transform.position, Vector3.zero);
		}
	}
}
