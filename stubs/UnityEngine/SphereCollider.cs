// Stand-in for UnityEngine.SphereCollider: bounded by the box around a sphere of radius around center.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Bounds Box()
		{
			Vector3 s = Physics.Scaled(Vector3.one, transform);
			float d = 2f * radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			return new Bounds(transform.position + Physics.Scaled(center, transform), new Vector3(d, d, d));
		}
	}
}
