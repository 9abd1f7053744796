/*
 * Singleton ball that is either carried by a character or flies under physics. While carried it is
 * kinematic, and LateUpdate pulls it toward the carrier's prop bone or a point in front of them.
 * While free, FixedUpdate adds a custom acceleration and Update looks for the nearest player to
 * attach to. Its velocity is measured from position change each LateUpdate and drives the spin and
 * position estimates. Trigger and collision callbacks detect goals and misses and report them to
 * the game flow and the game manager's events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Distance in front of a carrier where the ball sits when no prop bone is used.
    /// </summary>
    public const float ballOffset = 0.7f;

    public ParticleEmitter m_FXTrail;

    public ParticleEmitter m_FXTrailUpgrade;

    public GameObject m_GoalFX;
    private bool m_InGoal;
    /// <summary>
    /// Counts down in Update; while above zero, collisions are ignored, and -1 means off.
    /// </summary>
    private float m_IgnoreCollisionTimer = -1.0f;
	private Vector3 m_Acceleration = Vector3.zero;
	
	/// <summary>
	/// First character ever attached. Reset hands the ball back to it, and once it is set only
	/// players that can reach the ball are picked.
	/// </summary>
	private Character m_StartingCharacter;
    /// <summary>
    /// Last character to release the ball; the attach search skips it.
    /// </summary>
    private Character m_PreviousCharacter;
	private Vector3 m_PreviousPosition;
	/// <summary>
	/// Measured from frame-to-frame movement in LateUpdate, not read from the rigidbody.
	/// </summary>
	private Vector3 m_Velocity;
	/// <summary>
	/// The collider's material from Awake; it is restored while carried and swapped for null after
	/// a free collision.
	/// </summary>
	private PhysicMaterial m_FakePhysics;
	
	/// <summary>
	/// Latches true once the ball touches any name on the ignore list in OnCollisionEnter.
	/// </summary>
	private bool m_HitCrossBar;
		
    private Character m_CurrentCharacter;

	public Vector3 acceleration
	{
		set { m_Acceleration = value; }
	}

    public bool canAttach { get; set; }
    public float additionalOffset { get; set; }

    public Player lastBallCarier
    {
        get { return m_PreviousCharacter as Player; }
    }

    public Vector3 velocity
    {
        get { return m_Velocity; }
    }

    public bool ignoreGoalCollision {get; set;} 

    public bool trailFX
    {
        get 
        { 
            TrailRenderer t = GetComponentInChildren<TrailRenderer>();
            if(t)
                return t.enabled;
            return false;
        } 
        set
        {
            TrailRenderer t = GetComponentInChildren<TrailRenderer>();
            if(t)
                t.enabled = value;
        }
    }
		
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so instance is null before a ball wakes or after it
	/// is destroyed.
	/// </summary>
	private static Ball m_Instance;
	
	public static Ball instance
	{
		get { return m_Instance; }
	}
	
	void Awake()
	{
		m_Instance = this;
		m_InGoal = false;
        m_PreviousCharacter = null;
		m_StartingCharacter = null;
        canAttach = true;
        m_FakePhysics = collider.material; 
        additionalOffset = 0.0f;
        m_PreviousPosition = transform.position;
	}
	
	void OnDestroy()
	{
		m_Instance = null;
	}
	
	void Update()
	{
        if(m_IgnoreCollisionTimer > 0.0f)
        {
            m_IgnoreCollisionTimer -= Time.deltaTime;
        }

        // Automatic pickup here runs only until a first carrier has been recorded.
        if(!IsAttached()  && !m_StartingCharacter)
        {
            CheckForCharacterAttach();
        }

		float forwardSpeed = m_Velocity.magnitude;
        if(forwardSpeed > 0)
        {
            // The axis is horizontal and perpendicular to travel, so the ball rolls forward at a
            // rate that grows linearly with speed.
            Vector3 axis = Vector3.Cross(Vector3.up, m_Velocity.normalized);
            float spinRate = forwardSpeed/0.64f;
            transform.RotateAround(axis, spinRate * Time.deltaTime);
        }
	}
	
	public void SimulateRun()
	{
        // Normal carry blends at 50 per second and moves at most 20 units per second.
        float lerpFactor = 50.0f * Time.deltaTime;
        float maxStep = 20.0f * Time.deltaTime;
        Vector3 position = m_CurrentCharacter.transform.position + m_CurrentCharacter.transform.forward * ballOffset;
        Transform propBone = m_CurrentCharacter.m_AnimPropBone;
        if(propBone != null)
        {
            position = propBone.position;
        }

        // A positive additionalOffset pushes the target further forward for one frame only and
        // slows the blend to 8 and the step to 10. It is zeroed so the next frame is normal again.
        if(additionalOffset > 0)
        {
            position += m_CurrentCharacter.transform.forward * additionalOffset;
            additionalOffset = 0;
            lerpFactor = 8.0f * Time.deltaTime;
            maxStep = 10.0f * Time.deltaTime;
        }

		// The lerp gives a smooth approach and MoveTowards caps the jump; at 60 fps the factor is
		// about 0.83 and the cap about 0.33 units.
		Vector3 toMove = Vector3.Lerp(transform.position, position, lerpFactor);
		transform.position = Vector3.MoveTowards(transform.position, toMove, maxStep);
	}
	
	void FixedUpdate()
	{
        // Acceleration applies only while free, since a carried ball is kinematic.
        if(!IsAttached())
            rigidbody.AddForce(m_Acceleration, ForceMode.Acceleration);			
	}

    void LateUpdate()
    {
        if(IsAttached())
        {	 
            // Runs in LateUpdate, so the carrier's animation has already posed the prop bone this
            // frame.
            SimulateRun();
        }
        // E.g. moving 0.5 units in a 1/50 s frame gives a speed of 25 units per second.
        m_Velocity = (transform.position - m_PreviousPosition)/Time.deltaTime;
        m_PreviousPosition = transform.position;
    }

    public void Pause()
    {
        // Disabling the component at the end also stops Update, FixedUpdate and LateUpdate.
        rigidbody.Sleep();
        collider.enabled = false;
		m_FXTrail.enabled = false;
		m_FXTrailUpgrade.enabled = false;		
        enabled = false;
    }
	
	void OnTriggerEnter(Collider other)
	{
		// A goal counts once: m_InGoal blocks repeats and the goal's trigger collider is turned
		// off.
		if(!ignoreGoalCollision && other.gameObject.name == "Goal" && !m_InGoal)
		{
            m_InGoal  = true;
			other.enabled = false;
			audio.Play();
            GameFlow flow = GameFlow.instance;
            if(flow)
                flow.LogGameEvent(GameFlow.GameEvent.GoalScored);

            FBGameManager.instance.AddReward();

			m_FXTrail.emit = false;
			m_FXTrailUpgrade.emit = false;
            trailFX = false;
			
			if(m_GoalFX != null)
				GameObject.Instantiate(m_GoalFX, transform.position, Quaternion.FromToRotation(Vector3.forward, -Vector3.right));
			
			// The ball keeps moving briefly into the net before Stop halts it.
			StartCoroutine(StopBallAfter(0.3f));
		}
		
		// Every trigger, goal or not, is forwarded to the game manager's events.
		FBGameManager.instance.events.OnBallTriggerEnter(other);
	}
	
	void OnTriggerExit(Collider other)
	{
		FBGameManager.instance.events.OnBallTriggerExit(other);
	}
	
	void OnCollisionEnter(Collision collision)
	{
        // Collisions during the ignore window or while carried leave the flight untouched.
        if (m_IgnoreCollisionTimer <= 0.0f && !IsAttached()) 
		{
			m_Acceleration = Vector3.zero;			
			// Clearing the material returns bounces to default physics.
			SetRealPhysics();
			
			m_FXTrail.emit = false;
			m_FXTrailUpgrade.emit = false;			
			
			string[] ignoreList = new string[]{"GoalBoxLeft", "GoalBoxRight", "GoalBoxBack", "GoalBoxTop", "Plane", "plane"};
			
			// The list names goal box parts and the ground; touching any of them sets the flag,
			// and it stays set.
			m_HitCrossBar |= System.Array.IndexOf(ignoreList, collision.gameObject.name) != -1;
			
			// A miss is logged only with no goal scored, the flag already set, and a contact not
			// on the list; e.g. touching Plane and then some other object logs BallMissed.
			if(!m_InGoal && m_HitCrossBar && System.Array.IndexOf(ignoreList, collision.gameObject.name) == -1)
			{
	            GameFlow flow = GameFlow.instance;
	            if(flow)
	                flow.LogGameEvent(GameFlow.GameEvent.BallMissed);
			}
        }
	}
	
	void SetFakePhysics()
	{
		collider.material = m_FakePhysics;
	}
	
	void SetRealPhysics()
	{
		collider.material = null;
	}
	
	private IEnumerator StopBallAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Stop();
	}
	
	public bool InGoal
	{
		get { return m_InGoal; }
	}
	
	public void Reset()
	{
        // Clears carry history and flight state, then hands the ball to the starting character if
        // one was recorded.
        m_PreviousCharacter = null;
        m_InGoal = false;
		m_Acceleration = Vector3.zero;
        m_IgnoreCollisionTimer = -1.0f;
		if(m_StartingCharacter)
		{		
			m_StartingCharacter.AttachBall(this);
		}
	}

	public void Stop()
	{
		m_Acceleration = Vector3.zero;
		// Velocities are only reset on a non-kinematic (free) body.
		if(!rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		m_IgnoreCollisionTimer = -1.0f;
	}

    public bool IsAttached()
    {
        return m_CurrentCharacter != null;
    }

    public Character GetAttachedCharacter()
    {
        return m_CurrentCharacter;
    }

    /// <summary>
    /// Picks the nearest player within 100 units that isn't the previous carrier and, once a
    /// starting character exists, can reach the ball. Returns true only when such a player is
    /// found.
    /// </summary>
    public bool CheckForCharacterAttach()
    {
        if(!IsAttached())
        {
            Player closestCharacter = null; // this could be null
            float closestDistance = 100;
            // Characters that are not players become null through the cast and are skipped by the
            // check below.
            IList<Player> chrs = Character.instances.Where(chr =>!(chr is GridOpponent)).Select(plr => plr as Player).ToList();
            foreach(Player chr in chrs)
            {
                if(chr && chr != m_PreviousCharacter)
                {
                    if(m_StartingCharacter == null || chr.CanReach(transform.position))
                    {
                        float dist = Vector3.Distance(chr.transform.position, transform.position);
                        if(dist < closestDistance)
                        {
                            closestDistance = dist;
                            closestCharacter = chr;
                        }
                    }
                }
            }
            
            if(closestCharacter)
            {
                if(!(closestCharacter is GridOpponent))
                    closestCharacter.AttachBall(this);
                return true;
            }
        }
        return false;            
    }
	
	public void OnAttach(Character character)
	{
        // The first character to attach stays the starting character for good.
        if(m_StartingCharacter == null)
            m_StartingCharacter = character;

        m_CurrentCharacter = character;
        // Snaps to ballOffset in front of the carrier; SimulateRun moves it on from there.
        transform.position = character.position + character.transform.forward * ballOffset;
        // Kinematic so physics no longer moves the ball while it is carried.
        rigidbody.isKinematic = true;		
		m_Acceleration = Vector3.zero;
		SetFakePhysics();
        m_IgnoreCollisionTimer = -1.0f;

        Player p = character as Player;
        if(p)
        {
            // The previous carrier passed here is null on the first attach.
            FBGameManager.instance.events.OnBallAttach(p, m_PreviousCharacter as Player);
        }
    }

    public void OnDetach(Character character)
    {            
        // Remembered so CheckForCharacterAttach won't give the ball straight back.
        m_PreviousCharacter = character;
        m_CurrentCharacter = null;
        rigidbody.isKinematic = false;
    }
		
	/// <summary>
	/// Straight-line extrapolation from measured velocity that ignores gravity and acceleration;
	/// e.g. at (0,1,0) moving 10 along z, 0.5 s ahead gives (0,1,5).
	/// </summary>
	public Vector3 GetEstimatedPosition(float timeInFuture)
	{
		return transform.position + timeInFuture * m_Velocity;
	}
	
	public void StartRecording()
	{
	}
	
	public void EndRecording()
	{
		rigidbody.useGravity = true;
		Reset();
	}

    public void IgnoreInitialCollision()
    {
        // Collisions are ignored for 0.3 s, counted down in Update.
        m_IgnoreCollisionTimer = 0.3f;
    }
}
