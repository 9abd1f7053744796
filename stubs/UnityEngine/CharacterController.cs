// Stand-in for UnityEngine.CharacterController: an upright capsule that Move shifts by the given motion.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;

		// Nothing blocks the move; Below reports that it ended on or under the ground plane y = 0.
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled)
				return CollisionFlags.None;
			transform.position += motion;
			return Box().min.y <= 0f ? CollisionFlags.Below : CollisionFlags.None;
		}

		internal override Bounds Box()
		{
			Vector3 s = Physics.Scaled(Vector3.one, transform);
			float r = radius * Mathf.Max(s.x, s.z);
			return new Bounds(transform.position + Physics.Scaled(center, transform), new Vector3(2f * r, Mathf.Max(height * s.y, 2f * r), 2f * r));
		}
	}
}
