/*
 * Base for one-shot clips that pick up the ball at a set frame. Before that frame, Update slides
 * the character so its prop bone lines up with the ball and can turn it toward the ball. When the
 * clip time reaches takeBallFrame it calls the subclass TakeBall, then pins the ball to the bone.
 * End runs OnEnd, which detaches the ball and leaves it at the bone.
 */
using UnityEngine;

public class AnimStateTakeBall : AnimStateOneShot
{
	/// <summary>
	/// True once TakeBall has run for the current play; Begin resets it so each replay takes the
	/// ball again.
	/// </summary>
	protected bool m_BallTaken;
	protected bool m_RotateToBall;
	protected bool m_MoveIntoPosition = true;
	
	public AnimStateTakeBall()
	{
	}
	
	public float takeBallFrame { get; set; }
	
	public override void Init()
	{
		base.Init();
		// Counted in 30-per-second frames, see Update.
		takeBallFrame = 6;
	}
	
	public override void Begin()
	{
		m_BallTaken = false;
		m_StripAnimMotion = true;
		m_BlendTime = 0.1f;
		base.Begin();
	}
	
	public override int Update()
	{
		Transform propBone = animSystem.character.m_AnimPropBone;
		
		if(propBone != null)
		{		
			if(!m_BallTaken)
			{
				Vector3 ballPosition = Ball.instance.transform.position;		
				
				if(m_MoveIntoPosition)
				{
					// This cancell out the anim movement with world space controlling movement			
	                Vector3 offsetRoot = propBone.position - animSystem.character.position;
	                // Subtracting the bone's offset from the root gives the root position that
	                // puts the bone on the ball. Height is kept, so the slide is horizontal only
	                // and capped at 5 units per second.
	                Vector3 targetPosition = ballPosition - offsetRoot;
	                targetPosition.y = animSystem.character.position.y;
	                animSystem.character.transform.position = Vector3.MoveTowards(animSystem.character.position, targetPosition, 5 * Time.deltaTime);
				}
				
				if(m_RotateToBall)
				{
					Vector3 characterToBall = ballPosition - animSystem.character.position;
					characterToBall.y = 0;
					characterToBall.Normalize();
					if(Quaternion.Angle(animSystem.character.transform.rotation, Quaternion.LookRotation(characterToBall)) > float.Epsilon)
					{	
	                    animSystem.character.transform.rotation = Quaternion.RotateTowards(animSystem.character.transform.rotation, Quaternion.LookRotation(characterToBall), 360.0f * Time.deltaTime);				
					}
				}
				
				// Seconds times 30 gives frames; e.g. 0.2 s is frame 6, the default take frame.
				float timeInFrames = animation[m_CurrentAnimName].time * 30;
				if(timeInFrames >= takeBallFrame)
				{
					TakeBall();
					m_BallTaken = true;
				}
			}
			else
			{
                // After the take, the ball follows the prop bone every frame.
                Ball.instance.transform.position = propBone.position;
			}
		}
					
		return base.Update();
	}
	
	public override void End()
	{
		OnEnd();
		base.End();
	}
	
	protected virtual void TakeBall()
	{
	}
	
	protected virtual void OnEnd()
	{
        animSystem.character.DetachBall();
        // Disabling the ball component stops its Update, FixedUpdate and LateUpdate until it is
        // enabled again.
        Ball.instance.enabled = false;
        Ball.instance.transform.position = animSystem.character.m_AnimPropBone.position;
	}
}
