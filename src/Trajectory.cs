using UnityEngine;

/// <summary>
/// Motion under a constant acceleration: p = start + v t + a t^2 / 2. Where no acceleration is
/// given it is Physics.gravity, the one a free ball feels.
/// </summary>
public static class Trajectory
{
	public static Vector3 PositionAtTime(Vector3 start, Vector3 velocity, float t)
	{
		return PositionAtTime(start, velocity, Physics.gravity, t);
	}

	public static Vector3 PositionAtTime(Vector3 start, Vector3 velocity, Vector3 acceleration, float t)
	{
		return start + velocity * t + acceleration * (0.5f * t * t);
	}

	/// <summary>
	/// The launch velocity that reaches end after time under gravity. No time left gives zero.
	/// </summary>
	public static Vector3 VelocityFromTime(Vector3 start, Vector3 end, float time)
	{
		if (time <= 0.0f)
		{
			return Vector3.zero;
		}
		return (end - start) / time - Physics.gravity * (0.5f * time);
	}

	/// <summary>
	/// As above, but the only acceleration is constantYAcceleration, along y.
	/// </summary>
	public static Vector3 VelocityFromTime(Vector3 start, Vector3 end, float time, float constantYAcceleration)
	{
		if (time <= 0.0f)
		{
			return Vector3.zero;
		}
		Vector3 velocity = (end - start) / time;
		velocity.y -= 0.5f * constantYAcceleration * time;
		return velocity;
	}

	/// <summary>
	/// Covers the ground distance at speed; time is how long that takes.
	/// </summary>
	public static Vector3 VelocityFromHorizontalSpeed(Vector3 start, Vector3 end, float speed, out float time)
	{
		Vector3 ground = end - start;
		ground.y = 0.0f;
		time = ground.magnitude / speed;
		return VelocityFromTime(start, end, time);
	}
}
