/*
 * Camera that zooms from its own position to a point circling the target, then orbits the target
 * once per animation length. It always looks at the target plus m_LookOffset. Animate runs the
 * intro while the zoom lasts and the orbit after.
 */
using UnityEngine;

public class CameraCostume : CameraAnimate
{
	public Vector3 m_CameraOffset;
	public Vector3 m_LookOffset;
	public float m_ZoomInTime = 0.5f;
	public float m_Radius;
	
	bool m_Intro;
	
	float fractionDone
	{
		get { return m_TimeTaken/m_AnimationLength; }
	}
	
	float zoomFraction
	{
		get { return m_TimeTaken/m_ZoomInTime; }
	}
	
	float angleDone
	{
		// One negative full turn over the length; e.g. at half the length the angle is -π, so the
		// offset lies at -radius along x.
		get { return -fractionDone*2*Mathf.PI; }
	}
	
	Vector3 circleOffSet
	{
		get { return m_Radius * Mathf.Sin(angleDone) * Vector3.forward + m_Radius * Mathf.Cos(angleDone) * Vector3.right; }
	}
	
	Vector3 nextCameraPosition
	{
		get { return m_LookTarget.transform.position  + circleOffSet + m_CameraOffset; }
	}

    public override void InitBeginEnd(GameObject target)
	{
        m_LookTarget = target;
		// Begin is this component's position, not Camera.main's.
		m_Begin.position = transform.position;
		m_Intro = true;
    }

    public override void Animate()
	{
		m_TimeTaken += Time.deltaTime;
		
		if(m_Intro)  
		{
			AnimateIntro();
		}
		else
		{
			AnimateCircle();
		}
	
		if(fractionDone >= 1.0f && m_Behaviour == Behaviour.DefaultOff)
		{
			EndAnimation();
		}
	}
	
	private void AnimateIntro()
	{
        Camera.main.transform.position = Vector3.Lerp(m_Begin.position, nextCameraPosition, zoomFraction);
        Camera.main.transform.rotation = Quaternion.LookRotation(	m_LookTarget.transform.position + m_LookOffset - Camera.main.transform.position);
		// Once zoomFraction reaches 1, the camera orbits until it is started again.
		m_Intro = zoomFraction < 1.0f;
	}
	
	private void AnimateCircle()
	{
        Camera.main.transform.position = nextCameraPosition;
        Camera.main.transform.rotation = Quaternion.LookRotation(	m_LookTarget.transform.position + m_LookOffset - Camera.main.transform.position);
	}
}
