/*
 * Plays an intercept clip that grabs the ball. Begin picks an air or ground clip from the ball's
 * height above the character. Until an air intercept has the ball, Update turns the character
 * against the ball's travel before running the shared take-ball update.
 */
using UnityEngine;

public class AnimStateIntercept : AnimStateTakeBall
{
	
	private bool m_AirIntercept;
	
	public AnimStateIntercept()
	{
		m_ID = (int)Character.AnimStateID.Intercept;
		m_AnimName = "Intercept_Ground";
	}
	
	public override void Begin()
	{
		float height = Ball.instance.transform.position.y - animSystem.character.position.y;
		// Heights over one unit choose the air clip; e.g. a ball 1.4 above the character is air,
		// 0.8 is ground.
		m_AirIntercept = height > 1.0f;
		m_AnimName = m_AirIntercept ? "Intercept_Air" : "Intercept_Ground";
		base.Begin();
	}
	
	public override int Update()
	{
		if(m_AirIntercept && !m_BallTaken)
		{
			Vector3 ballTarget = Ball.instance.velocity;
			ballTarget.y = 0.0f;
			// Negating the flattened velocity makes the character face the oncoming ball rather
			// than where it is heading.
			ballTarget *= -1.0f;
			
			float angle = Vector3.Angle(animSystem.character.transform.forward, ballTarget);
			if(Mathf.Abs(angle) > 2)
			{
                animSystem.character.transform.rotation = Quaternion.RotateTowards(animSystem.character.transform.rotation, Quaternion.LookRotation(ballTarget), 360.0f * Time.deltaTime);
			}
		}
		return base.Update();
	}
	
	protected override void TakeBall()
	{
		animSystem.character.AttachBall(Ball.instance);
		GameFlow flow = GameFlow.instance;
		if(flow)
			flow.LogGameEvent(GameFlow.GameEvent.BallIntercepted);
	}
}
