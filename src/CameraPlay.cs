/*
 * Follow camera held at a fixed offset from a target and clamped to limits. InitBeginEnd snaps
 * Camera.main to the computed pose. Each Animate recomputes the end pose from the target's
 * position and lets the base smooth toward it, while AnimateExtra eases the field of view toward
 * 55.
 */
using UnityEngine;

public class CameraPlay : CameraAnimate
{
    protected GameObject m_Target;
    public Vector3 m_LookAtOffset = new Vector3(0.0f, 2.0f, 0.0f);
    public Vector3 m_CameraOffset = new Vector3(0.0f, 7.0f, -10.0f);
    public float m_ClampX = 8.0f;
    public float m_MinZ = -20.0f;

	public CameraPlay()
	{
	}

    public override void Awake()
    {
        base.Awake();
        // Set after base.Awake, so the base sees DefaultOff and leaves the camera inactive. It
        // starts through StartAnimation and then never ends itself.
        m_Behaviour = Behaviour.DefaultOn;
    }

    public override void InitBeginEnd(GameObject target)
    {
        m_Target = target;
        CalcPositionRotation();
        // Snapping rather than blending makes the first frame show the final framing.
        Camera.main.transform.position = m_End.position;
        Camera.main.transform.rotation = m_End.rotation;
    }

    public override void Animate()
    {
        m_Begin.position = Camera.main.transform.position;
        // Rotation is refreshed too, so the base slerp runs from the current rotation.
        m_Begin.rotation = Camera.main.transform.rotation;            

        CalcPositionRotation();

        base.Animate();
    }

    void CalcPositionRotation()
    {
        m_End.position = m_Target.transform.position + m_LookAtOffset + m_CameraOffset;
        // x is capped at 8 and z floored at -20; e.g. a target at x 12 gives camera x 8.
        m_End.position.x = Mathf.Min(m_End.position.x, m_ClampX);
        m_End.position.z = Mathf.Max(m_End.position.z, m_MinZ);

        // Rotation depends only on the offset, looking back along it, not at the target itself.
        m_End.rotation = Quaternion.LookRotation(-m_CameraOffset);
    }

    public void SetTarget(GameObject target)
    {
        m_Target = target;
    }

	public override void AnimateExtra(float param)
	{
		// Closes the fraction param of the gap to 55; e.g. param 0.5 at 65 degrees gives 60.
		Camera.main.fieldOfView = Camera.main.fieldOfView + param*(55.0f - Camera.main.fieldOfView);
	}
    
    /// <summary>
    /// If the carrier's current command, or else its next command, is a wait, follows the first
    /// player whose command is a run; otherwise follows the ball.
    /// </summary>
    public GameObject ChooseBestTarget()
    {
        Ball ball = Ball.instance; 
        Player attached = ball.GetAttachedCharacter() as Player;
        if(attached)
        {
            Command com = attached.currentCommand;
            if(com == null)
                com = attached.nextCommand;

            if(com != null && com is CommandWait)
            {
                foreach(Player p in Character.players)
                {
                    com = p.currentCommand;
                    if(com == null)
                        com = p.nextCommand;
                     
                    if(com != null && com is CommandRun)
                    {
                        return p.gameObject;
                    }
                }
            }     
        }

        return ball.gameObject;
    }
}
