// Stand-in for UnityEngine.Rigidbody: each fixed step adds gravity and forces to the velocity and moves the transform.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		Vector3 m_Velocity;
		Vector3 m_Acceleration;
		bool m_Sleeping;
		// How far the last fixed step moved the body.
		internal Vector3 m_Step;

		public Vector3 velocity
		{
			get { return m_Velocity; }
			set { m_Velocity = value; m_Sleeping = false; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_Acceleration += force;
			m_Sleeping = false;
		}

		// Stops the body until a force or a new velocity wakes it.
		public void Sleep()
		{
			m_Sleeping = true;
			m_Velocity = Vector3.zero;
		}

		internal override void EngineFixedUpdate(float dt)
		{
			m_Step = Vector3.zero;
			if (!isKinematic && !m_Sleeping)
			{
				if (useGravity)
					m_Acceleration += Physics.gravity;
				m_Velocity += m_Acceleration * dt;
				m_Step = m_Velocity * dt;
				transform.position += m_Step;
			}
			m_Acceleration = Vector3.zero;
		}
	}
}
