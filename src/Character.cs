/*
 * Base behaviour for characters on the pitch: movement through a CharacterController, ball
 * possession, animation state requests through an AnimSystem, and a static registry of live
 * instances. Awake registers the character and records its pose for Reset. Update runs UpdateLogic
 * only when m_UpdateLogic is set, then updates the animation system. LateUpdate applies a delayed
 * pose from the motion-strip countdown and any queued state once the current state is no longer
 * one-shot, so queueing lets one-shot animations finish before the next state starts.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
public class Character : MonoBehaviour
{
	protected Vector3 m_StartingPosition;
	protected Quaternion m_StartingRotation;
	/// <summary>
	/// Set by AttachBall, including for the tackler in Tackle, and cleared by DetachBall and Reset.
	/// </summary>
	protected bool m_HasBall;

	public float m_MaxSpeed = 10.0f;
	public float m_RotateSpeed = 360.0f;
	public float m_FaceSpeed = 180.0f;	//angles per second
	public float m_BallReachHorizontal = 1.5f;
	public float m_BallReachVertical = 2.0f;

	/// <summary>
	/// Animation name handed to the other character's Tackled state when this character tackles it.
	/// </summary>
	public string m_TackleeAnim = "Tackled_Hit";

	protected GameObject m_Goal;

	protected AnimSystem m_AnimSystem;

	public GameObject m_Indicator;

	public Animation m_Animation;
	public Transform m_AnimPropBone;

	public Transform m_RootBone;

	/// <summary>
	/// False after Awake and Reset, which stops UpdateLogic from running.
	/// </summary>
	protected bool m_UpdateLogic;
	/// <summary>
	/// Captured at the start of each Update so GetVelocity measures movement made since then.
	/// </summary>
	protected Vector3 m_PreviousPosition;

	/// <summary>
	/// Values are cast to int as AnimSystem state ids, so their order matters. None also marks that
	/// no state is queued.
	/// </summary>
	public enum AnimStateID
	{
		None,
		Idle,
		ExtendedIdle,
		Move,
		Shoot,
		Pass,
		Celebrate,
		CelebrateSilver,
		CelebrateBronze,
		Fail,
		Tackle,
		Intercept,
		TackleFailed,
		Dribble,
		FlickRun,
		BendPass,
		Chip,
		Tackled,
		Save,
		SaveFailed,
		ReceivePass,
		Turn
	};
	protected AnimStateID m_QueuedAnimState;

	public AudioClip m_SFXRun;

	public bool hasBall
	{
		get
		{
			return m_HasBall;
		}
	}

	public Vector3 position
	{
		get
		{
			return transform.position;
		}
	}

	public GameObject goal
	{
		get
		{
			return m_Goal;
		}
	}

	/// <summary>
	/// Frame countdown for LateUpdate: -1 from Awake means idle, and a positive value counts down
	/// to applying desiredPos and desiredRot.
	/// </summary>
	public int applyMotionStrip
	{
		get;
		set;
	}

	public Vector3 desiredPos
	{
		get;
		set;
	}

	public Quaternion desiredRot
	{
		get;
		set;
	}

	public AnimSystem animSystem
	{
		get
		{
			return m_AnimSystem;
		}
	}

	public bool isPlayer
	{
		get
		{
			return gameObject.tag == "Player";
		}
	}

	protected static List<Character> m_Players = new List<Character>();
	protected static List<Character> m_Opponents = new List<Character>();

	private static List<Character> m_Instances = new List<Character>();

	public static List<Character> instances
	{
		get
		{
			return m_Instances;
		}
	}

	public static List<Character> players
	{
		get
		{
			return m_Players;
		}
	}

	public static List<Character> opponents
	{
		get
		{
			return m_Opponents;
		}
	}

	// Use this for initialization
	protected virtual void Awake()
	{
		// Paired with the removal in OnDestroy.
		instances.Add(this);

		m_StartingPosition = transform.position;
		m_StartingRotation = transform.rotation;
		m_UpdateLogic = false;

		m_Goal = GameObject.FindWithTag("GoalIndicator");

		applyMotionStrip = -1;
	}

	// Update is called once per frame
	protected virtual void Update()
	{
		m_PreviousPosition = transform.position;

		if (m_UpdateLogic)
		{
			UpdateLogic();
		}

		if (m_AnimSystem != null)
		{
			m_AnimSystem.Update();
		}
	}

	void LateUpdate()
	{
		// A value of 2 applies the pose on the second LateUpdate and 1 on the next one. Zero or -1
		// does nothing.
		if (applyMotionStrip > 0)
		{
			applyMotionStrip--;

			if (applyMotionStrip <= 0)
			{
				transform.position = desiredPos;
				transform.rotation = desiredRot;

				OnMotionStripped();
			}
		}

		// A queued state waits here until the one-shot state ends, then is applied once and
		// cleared.
		if (m_QueuedAnimState != AnimStateID.None && !(CurrentState() is AnimStateOneShot))
		{
			SetState(m_QueuedAnimState);
			m_QueuedAnimState = AnimStateID.None;
		}
	}

	//Callback for when games replay freezes animation
	protected virtual void OnMotionStripped()
	{
	}

	//Stop updating this character so that player can't affect game play
	public virtual void Pause()
	{
		m_Animation.Stop();
		m_Animation.enabled = false;

		// Turning off the controller and this component stops movement, Update and LateUpdate.
		GetComponent<CharacterController>().enabled = false;

		CharacterLook look = GetComponent<CharacterLook>();
		if (look)
		{
			look.enabled = false;
		}

		enabled = false;
	}

	protected virtual void UpdateLogic()
	{

	}

	public virtual void OnDestroy()
	{
		instances.Remove(this);
	}

	//Move character to target
	//Returns distance to target
	public float MoveToTarget(Vector3 targetPos, float speed, bool playAnim = true)
	{
		Vector3 vectorToTarget = targetPos - transform.position;
		// Movement is flattened so height differences never tilt the character or lift it.
		vectorToTarget.y = 0;

		//Stop moving if close to target
		if (vectorToTarget.magnitude < 0.1f)
		{
			speed = 0;
		}

		float angle = Quaternion.Angle(transform.rotation, Quaternion.LookRotation(vectorToTarget));

		if (angle > float.Epsilon)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(vectorToTarget), m_RotateSpeed * Time.deltaTime);
		}

		if (speed > 0f)
		{
			CharacterController controller = GetComponent<CharacterController>();

			Vector3 velocity = vectorToTarget.normalized * speed;

			controller.Move(velocity * Time.deltaTime);
		}

		if (playAnim)
		{
			TrySetState(AnimStateID.Move);
		}

		// The distance is measured before this frame's move.
		return vectorToTarget.magnitude;
	}

	//Move character to target, keep facing same direction
	public float StrafeToTarget(Vector3 targetPos, Vector3 facingDirection, float speed)
	{
		return StrafeToTarget(targetPos, facingDirection, speed, m_FaceSpeed);
	}

	public float StrafeToTarget(Vector3 targetPos, Vector3 facingDirection, float speed, float rotateSpeed)
	{
		Vector3 vectorToTarget = targetPos - transform.position;
		vectorToTarget.y = 0;

		//Stop moving if close to target
		if (vectorToTarget.magnitude < 0.1f)
		{
			speed = 0;
		}

		Vector3 velocity = vectorToTarget.normalized * speed;

		if (speed > 0f)
		{
			CharacterController controller = GetComponent<CharacterController>();

			controller.Move(velocity * Time.deltaTime);
		}

		float angle = Vector3.Angle(transform.forward, facingDirection);

		// A 2° dead band stops endless tiny corrections.
		if (Mathf.Abs(angle) > 2)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(facingDirection), rotateSpeed * Time.deltaTime);
		}

		//animation
		var animState = TrySetState(AnimStateID.Move) as AnimStateMove;
		if (animState != null)
		{
			animState.facingDirection = facingDirection;
		}

		return vectorToTarget.magnitude;
	}

	public AnimState TrySetState(AnimStateID stateID)
	{
		switch (stateID)
		{
			case AnimStateID.Move:
				{
					// Move is refused during ReceivePass or Turn, so repeated movement calls
					// cannot cut those states off. Every other ID goes straight to SetState.
					var curStateID = CurrentState() != null ? (AnimStateID)CurrentState().ID : AnimStateID.None;
					if (curStateID == AnimStateID.ReceivePass ||
						curStateID == AnimStateID.Turn)
					{
						return null;
					}
				}
				break;

			default:
				break;
		}
		return SetState(stateID);
	}

	//Move character with desired velocity
	public void Strafe(Vector3 velocity)
	{
		CharacterController controller = GetComponent<CharacterController>();

		controller.Move(velocity * Time.deltaTime);
	}

	public Vector3 GetVelocity()
	{
		Vector3 vel = transform.position - m_PreviousPosition;
		// Guards against dividing by zero when time is paused.
		if (Time.deltaTime > 0)
		{
			return vel / Time.deltaTime;
		}
		else
		{
			return Vector3.zero;
		}
	}

	public AnimState SetState(AnimStateID stateID)
	{
		if (m_AnimSystem != null)
		{
			return m_AnimSystem.SetState((int)stateID) as AnimState;
		}

		return null;
	}

	public bool QueueState(AnimStateID stateID)
	{
		// Returns false and queues nothing when the current state isn't one-shot; the caller must
		// then set the state itself.
		if (CurrentState() is AnimStateOneShot)
		{
			m_QueuedAnimState = stateID;

			return true;
		}

		return false;
	}

	public AnimState QueueOrSetState(AnimStateID stateID)
	{
		if (CurrentState() is AnimStateOneShot)
		{
			m_QueuedAnimState = stateID;

			// Returns the state that will be entered later, not the current one.
			return GetState(stateID);
		}
		else
		{
			return SetState(stateID);
		}
	}

	public AnimState CurrentState()
	{
		if (m_AnimSystem != null)
		{
			return m_AnimSystem.CurrentState() as AnimState;
		}

		return null;
	}

	public AnimState GetState(AnimStateID stateID)
	{
		if (m_AnimSystem != null)
		{
			return m_AnimSystem.GetState((int)stateID) as AnimState;
		}

		return null;
	}

	public virtual void Reset()
	{
		m_UpdateLogic = false;

		transform.position = m_StartingPosition;
		transform.rotation = m_StartingRotation;

		m_HasBall = false;

		SetState(AnimStateID.Idle);
	}

	//Detaches and returns the ball
	public Ball DetachBall()
	{
		Ball ball = Ball.instance;
		// Only the holder can detach. Otherwise the result is null and m_HasBall stays as it was.
		if (ball.GetAttachedCharacter() == this)
		{
			ball.OnDetach(this);
			m_HasBall = false;

			return ball;
		}

		return null;
	}

	public void AttachBall(Ball ball)
	{
		ball.OnAttach(this);

		m_HasBall = true;
	}

	public Ball Tackle(Character other, bool force = false)
	{
		Ball ball = other.DetachBall();

		// With force, the tackler takes the ball even if the other didn't hold it, and the other
		// still plays its tackled state.
		if (force && ball == null)
		{
			ball = Ball.instance;
		}

		if (ball)
		{
			AttachBall(ball);

			other.OnTackle(m_TackleeAnim);

			return ball;
		}

		return null;
	}

	public virtual void OnTackle(string tackledAnim)
	{
		// The animation name must be set before the state is entered.
		var animState = GetState(AnimStateID.Tackled) as AnimStateTackled;
		if (animState != null)
		{
			animState.SetAnimName(tackledAnim);
		}

		SetState(AnimStateID.Tackled);
	}

	public bool CanReach(Vector3 position)
	{
		Vector3 displacement = position - transform.position;

		// Height is only bounded above, so any point below the character passes. With reach 1.5/2,
		// a ball at offset (1, 1.8, 1) is 1.41 away horizontally and counts as reachable.
		if (displacement.y < m_BallReachVertical)
		{
			displacement.y = 0;

			if (displacement.magnitude < m_BallReachHorizontal)
			{
				return true;
			}
		}

		return false;
	}

	public virtual void StartRecording()
	{
		if (m_Indicator)
		{
			m_Indicator.active = true;
		}
	}

	public virtual void EndRecording()
	{
		// Reset runs first, restoring the start pose and Idle before the indicator hides.
		Reset();

		if (m_Indicator)
		{
			m_Indicator.active = false;
		}
	}

	public virtual void StartPlaying()
	{
	}

	public Character FindNearestPlayer(out float distance)
	{
		// m_Players must not be empty, or indexing throws. On ties the earlier entry wins.
		distance = Vector3.Distance(m_Players[0].position, position);

		Character nearest = m_Players[0];

		foreach (Character character in m_Players)
		{
			float distToChar = Vector3.Distance(character.position, position);

			if (distToChar < distance)
			{
				distance = distToChar;
				nearest = character;
			}
		}

		return nearest;
	}

	public Vector3 ToGoal()
	{
		// Normalised before y is zeroed, so the result is shorter than unit length when heights
		// differ.
		Vector3 toGoal = (m_Goal.transform.position - position).normalized;
		toGoal.y = 0;

		return toGoal;
	}

	public Vector3 ToBall()
	{
		Vector3 toBall = (Ball.instance.transform.position - position).normalized;
		toBall.y = 0;

		return toBall;
	}

	public float DistToGoal()
	{
		return Vector3.Distance(position, m_Goal.transform.position);
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;

		//root bone
		Gizmos.DrawWireCube(m_RootBone.position, new Vector3(0.3f, 0.3f, 0.3f));
		// The second cube is the root bone projected to the character's own height.
		Vector3 root2d = m_RootBone.position;
		root2d.y = transform.position.y;
		Gizmos.DrawWireCube(root2d, new Vector3(0.1f, 0.1f, 0.1f));
	}
}
