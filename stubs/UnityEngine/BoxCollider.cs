// Stand-in for UnityEngine.BoxCollider: a box of size around center, scaled by the transform.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Bounds Box()
		{
			return new Bounds(transform.position + Physics.Scaled(center, transform), Physics.Scaled(size, transform));
		}
	}
}
