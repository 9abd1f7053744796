/*
 * While the ball stays in the trigger, a force of -m_SlowDownRate times its velocity brakes it.
 */
using UnityEngine;

public class Puddle : MonoBehaviour
{
	public float m_SlowDownRate = 4;

	void OnTriggerStay(Collider other)
	{
		Ball ball = other.GetComponent<Ball>();
		if (ball)
		{
			ball.rigidbody.AddForce(-m_SlowDownRate * ball.rigidbody.velocity);
		}
	}
}
