/*
 * Base camera move that drives Camera.main from a begin pose to an end pose, with one instance
 * active at a time through a shared static. StartAnimation ends any active one, resets the timer
 * and has the subclass set up poses in InitBeginEnd. LateUpdate then calls Animate each frame
 * while the camera is active. Animate smooth-damps position toward the end, slerps rotation by
 * eased progress, and stops at the end only for DefaultOff.
 */
using UnityEngine;

[System.Serializable]
public class CameraAnimate : MonoBehaviour 
{	
	/// <summary>
	/// DefaultOn cameras activate in Awake and keep animating after time runs out; DefaultOff ones
	/// end when it does.
	/// </summary>
	protected enum Behaviour
	{
		DefaultOn,
		DefaultOff
	}
		
	protected bool m_IsActive;
	protected float m_TimeTaken;
	protected Behaviour m_Behaviour = Behaviour.DefaultOff;
	protected TranslateRotate m_Begin;
	protected TranslateRotate m_End;
    public GameObject m_LookTarget;
    private Vector3 m_CamVelocity;
    protected float m_SmoothTime = 0.5f;
	public float m_AnimationLength; // in seconds
	
	/// <summary>
	/// Shared by all subclasses, so starting one camera ends the previous one.
	/// </summary>
	private static CameraAnimate m_Active = null;
	
	public TranslateRotate targetTranslateRotate
	{
		get { return m_End; } 
	}
	
	public bool isAnimating
	{
		get { return m_TimeTaken/m_AnimationLength < 1.0f; }
	}
	
	public void StartAnimation(GameObject player)
	{
		if(m_Active != null)
		{
			m_Active.EndAnimation();
		}
		m_IsActive = true;
		m_TimeTaken = 0;
		m_Active = this;
        m_CamVelocity = Vector3.zero;
		
		// A negative length is replaced with 0.5 s.
		if(m_AnimationLength < 0.0f)
		{
			m_AnimationLength = 0.5f;
		}
		
		InitBeginEnd(player);		
	}
	
	public virtual void Animate()
	{
		m_TimeTaken += Time.deltaTime;				
		float t = m_TimeTaken/m_AnimationLength;
		t = Mathf.Clamp(t, 0.0f, 1.0f);

        // Begin is refreshed to the camera's position each frame, so SmoothDamp chases the end
        // with its own smooth time regardless of t; only rotation follows t.
        m_Begin.position = Camera.main.transform.position;
        Camera.main.transform.position = Vector3.SmoothDamp(m_Begin.position, m_End.position, ref m_CamVelocity, m_SmoothTime);
		// SmoothStep eases t; e.g. 0.25 becomes about 0.156, while 0.5 stays 0.5.
		Camera.main.transform.rotation = Quaternion.Slerp(m_Begin.rotation, m_End.rotation, Mathf.SmoothStep(0.0f, 1.0f, t));				
		AnimateExtra(t);
		if(t >= 1.0f && m_Behaviour == Behaviour.DefaultOff)
		{
			EndAnimation();
		}
	}
	
	public virtual void AnimateExtra(float param)
	{
	}
	
	public virtual void InitBeginEnd(GameObject player)
	{
		m_Begin.position = Camera.main.transform.position;
		m_Begin.rotation = Camera.main.transform.rotation;
	}
	
	public virtual void UpdateLookTarget(GameObject target)
	{
		m_LookTarget = target;
	}
	
	public void EndAnimation()
	{
		m_IsActive = false;
		m_Active = null;
	}
	
	public virtual void Awake()
	{
		if(m_Behaviour == Behaviour.DefaultOff)
		{
			m_IsActive = false;
		}
		else
		{
			Activate();
		}
        m_End = new TranslateRotate();
        m_Begin = new TranslateRotate();
    }
	
	void LateUpdate () 
	{
		if(m_IsActive)
		{
			Animate();
		}
	}
	
	private void Activate()
	{
		m_IsActive = true;
		m_Active = this;
	}
}
