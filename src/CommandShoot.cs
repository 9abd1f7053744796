/*
 * Records and then executes a shot at goal. While the touch is held, UpdateRecord aims at the last
 * point touched on the goal, swings the curve angle back and forth and pulses a 0 to 1 accuracy
 * value; on release it locks them in. StartExecute and UpdateExecute then fire the ball once
 * through PerformShot, which turns accuracy into speed through accuracyScale. The preview line and
 * the real shot share CalculateVelocityAndAcceleration, which writes m_Velocity and m_Acceleration
 * from m_TargetPosition and m_CurveAngle. The static lastShootCommand is cleared when recording
 * starts and set when execution starts.
 */
using UnityEngine;
using System.Collections;

public class CommandShoot : CommandTarget
{
	/// <summary>
	/// Bound in degrees for the sideways curve: the angle swings between plus and minus this value
	/// while aiming, and 0 or less turns curving off.
	/// </summary>
	public float m_MaxCurveAngle = 30.0f;
	/// <summary>
	/// Lowest speed scale a shot can get; accuracyScale maps accuracy 0..1 onto this value..1.
	/// </summary>
	public float m_MinimumAccuracy = 0.7f;
	/// <summary>
	/// Replaced in StartExecute by the shoot animation's shotDelay when that state is an
	/// AnimStateShoot.
	/// </summary>
	public float m_ShootDelay = 0.33f; // seconds

	public Animation m_AccuracyAnim = null;
	public AudioClip[] m_ShotSFX = null;
	public AudioClip m_AimSFX = null;

	private static CommandShoot m_LastShootCommand = null;
	public static CommandShoot lastShootCommand { get { return m_LastShootCommand; } }
	public static float timeCancelled { get { return m_TimeCancelled; } }

	protected float m_Speed = 20.0f;
	private float m_CurveAngleIncrease = 30.0f;
	private float m_AccuracyTime = 1.0f;
	/// <summary>
	/// -10 is the sentinel for no target chosen yet (see isTargetChosen); release sets it to 0.4
	/// and UpdateRecord counts it down.
	/// </summary>
	protected float m_DoneTimer = -10;

	protected Vector3 m_Velocity;
	protected Vector3 m_Acceleration;
	protected float m_CurveAngle;
	private float m_ShotAccuracy;

	private bool m_ShotPerformed;

	public static float m_TimeCancelled;

	public float shotAccuracy { get { return m_ShotAccuracy; } }

	/// <summary>
	/// The threshold is fixed at 0.7 and does not follow m_MinimumAccuracy.
	/// </summary>
	public bool powerShot {	get { return m_ShotAccuracy > 0.7f; } }

	public Vector3 velocity { get { return m_Velocity; } }

	public float accuracyMinDist { get; set; }
	public float accuracyMaxDist { get; set; }
	public bool useUpgradeFX { get; set; }

	private Vector3 m_LastGoalTouchPoint;


	public override BaseType baseType { get { return BaseType.Shoot; } }

	protected float accuracyScale
	{
		get
		{
			// Example: accuracy 0.5 with minimum 0.7 gives 0.7 + 0.3 * 0.5 = 0.85, so the shot's
			// horizontal speed is 17 instead of 20.
			return m_MinimumAccuracy + ((1.0f - m_MinimumAccuracy) * m_ShotAccuracy);
		}
	}

	public bool isTargetChosen
	{
		get
		{
			return m_DoneTimer > - 10;
		}
	}
	
	public static CommandShoot Make(Player shooter, Vector3 target, float accuracy)
	{
		// A new GameObject named temp is created to host the command, and the caller owns it.
		GameObject shootObject = new GameObject("temp");
		CommandShoot command = shootObject.AddComponent<CommandShoot>();	
		command.player = shooter;
		command.m_TargetPosition = target;
		command.m_ShotAccuracy = accuracy;

		return command;
	}


	// ===============================================================================
	// Private methods
	// ===============================================================================

	protected override void Awake()
	{
		base.Awake();
	
		m_OpposingGridMoveType = GridMove.Type.Save;

		// Goal distances between which UpdateShotAccuracy scales the difficulty.
		accuracyMinDist = 5.0f;
		accuracyMaxDist = 16.0f;

		useUpgradeFX = false;
	}
	

	public override void StartRecord(Vector3 startPosition)
	{
		// Modify touch offset to make shots more accurate
		m_InputOffsetPercentage = 0.1f;
		base.StartRecord(startPosition);

		// Find the target	
		m_RaycastLayerMask = 1 << LayerMask.NameToLayer("Goal");

		// The target surface faces along negative x.
		m_TargetNormal = -1.0f * Vector3.right;

		if(!FBGameManager.instance.shootInPlayPhase)
		{
			// Shoot Camera
			CameraShoot cameraShoot = Camera.main.GetComponent<CameraShoot>();
			cameraShoot.StartAnimation(player.gameObject);
		}

		// Reset values
		m_Timer = 0.0f;

		m_DoneTimer = -10;

		m_LineRenderer.renderer.enabled = false;

		m_LastShootCommand = null;

		// The looping aim sound, whose volume UpdateShotAccuracy drives with the accuracy value.
		audio.Play();

		SetShootUIVisible(false);

		// The screenshot is taken as aiming starts, into the file that UIButtonSocial names.
		Application.CaptureScreenshot(UIButtonSocial.m_ScreenshotFilename);
	}

	public override RecordResult UpdateRecord()
	{	
		// After release, this returns NotDone for the 0.4 s the bullseye animation plays, then
		// hides it and finishes.
		if (m_DoneTimer > 0.0f)
		{
			m_DoneTimer -= Time.deltaTime;
			if (m_DoneTimer <= 0.0f)
			{
				m_AccuracyAnim.gameObject.SetActiveRecursively(false);
				return RecordResult.Done;
			}
			else
			{
				return RecordResult.NotDone;
			}
		}

		m_LineRenderer.renderer.enabled = player.hasBall;

		if (player.hasBall == false)
		{
			return RecordResult.NotDone;
		}
		
		// Check whether the shot has been finished
		if (Input.GetButtonUp("Fire1"))
		{
			// A release within 0.6 s of recording counts as a tap and cancels the shot;
			// m_TimeCancelled records when that happened.
			if (m_Timer < 0.6f)
			{
				ExitShootCamera();
				m_TimeCancelled = Time.realtimeSinceStartup;

				return RecordResult.Cancelled;
			}
			else
			{
                // The tier is used as a 1-based index into both the bullseye names and m_ShotSFX,
                // so it must be 1 to 3.
                int accuracyTier = FBGameManager.instance.ShotAccuracyToTier(shotAccuracy);
                var accuracyAnims = new[] { "BullsEye_Bronze", "BullsEye_Silver", "BullsEye_Gold" };

                m_AccuracyAnim.Stop();
                m_AccuracyAnim.Play(accuracyAnims[accuracyTier - 1]);

				m_DoneTimer = 0.4f;

				return RecordResult.NotDone;
			}
		}
		
		Vector3 goalTouchPoint;
		// Updated only when the touch hits the goal layer, so dragging off the goal keeps the last
		// aimed point.
		if (CommandTarget.TouchPoint(1 << LayerMask.NameToLayer("Goal"), out goalTouchPoint))
		{
			m_LastGoalTouchPoint = goalTouchPoint;
		}
		
		SetTargetPosition(m_LastGoalTouchPoint);
		
		// Wait a while before activating UI
		if (m_TargetIndicator.gameObject.active == false && (m_Timer >= 0.1f))	// HACK: The 0.1f Ensures the line renderer is at the correct place to start the curve from
		{
			SetShootUIVisible(true);
		}
		

		// Don't allow curves once the touch passes the ball in the direction to the target
		Vector3 touchPoint;
		// After one second, a pitch touch much nearer the player than the target ends this shot
		// with Replace. Example: 3 units from the player and 8 from the target gives 0.375, which
		// is at most 0.5. The check for more than 0 avoids a division by zero.
		if (m_Timer >= 1.0f && CommandTarget.TouchPoint(1 << LayerMask.NameToLayer("Pitch"), out touchPoint))
		{
			float distFromTouch2Player = FZMath.HorizontalDistance(touchPoint, player.position);
			float distFromTouch2Target = FZMath.HorizontalDistance(touchPoint, m_LastGoalTouchPoint);

			if (distFromTouch2Target > 0 && distFromTouch2Player / distFromTouch2Target <= 0.5f)
			{
				ExitShootCamera();
				m_TimeCancelled = Time.realtimeSinceStartup;

				return RecordResult.Replace;
			}
		}

		// In the play phase the command follows the player and ends itself after one accuracy
		// period; otherwise it runs until release.
		if (FBGameManager.instance.shootInPlayPhase)
		{
			transform.position = player.transform.position;
			m_Timer += Time.deltaTime;

			UpdateShotAccuracy();

			if (m_Timer >= m_AccuracyTime)
			{
				// Overall time that determines how long we can charge the power shot
				return RecordResult.Done;
			}
		}
		else
		{
			m_Timer += Time.deltaTime;

			UpdateShotAccuracy();
		}

		// Control curve angle
		if (m_MaxCurveAngle > 0.0f)
		{
			// Adds 30 degrees per second and reverses direction once past the bound, so the angle
			// can overshoot by one frame's step.
			m_CurveAngle += m_CurveAngleIncrease * Time.deltaTime; 
			
			if (m_CurveAngle >= m_MaxCurveAngle || m_CurveAngle <= -m_MaxCurveAngle)
			{
				m_CurveAngleIncrease *= -1.0f;
			}
		}
		else
		{
			m_CurveAngle = 0.0f;
		}
		
		RenderTrajectory(m_LineRenderer);
		
		FaceTarget();

		return RecordResult.NotDone;
	}

	protected void RenderTrajectory(ProceduralLine lineRenderer)
	{
		float time;
		// The preview uses full speed (scale 1), not the accuracy-scaled speed that PerformShot
		// uses, and it overwrites m_Velocity and m_Acceleration every frame.
		CalculateVelocityAndAcceleration(1.0f, out time);
		
		int segments = 10;
		// Ten points are spread evenly from t = 0 to the flight time, so the last point sits on
		// the target.
		float increase = time / (segments - 1.0f);
		
		lineRenderer.SetPointCount(segments);
		
		Vector3 start = Ball.instance.transform.position;
		
		// Draw the Trajectory
		for (int i = 0; i < segments; ++ i)
		{
			float t = i * increase;
			
			Vector3 position = Trajectory.PositionAtTime(start, m_Velocity, m_Acceleration, t);

			lineRenderer.SetPosition(i, position);
			
			t += increase;
		}
	}

	public override void EndRecord (bool previewMode)
	{
		audio.Stop();

		m_LineRenderer.renderer.enabled = false;

		if(!FBGameManager.instance.shootInPlayPhase)
		{
			// Reset up shoot camera
			CameraShoot cameraShoot = Camera.main.GetComponent<CameraShoot>();
			cameraShoot.EndAnimation();
		}

		base.EndRecord(previewMode);
	}


	public override void StartExecute()
	{
		if(useUpgradeFX)
		{
			// Upgrade shots get an execution time of 5 s.
			m_Time = 5.0f;
		}

		base.StartExecute();

		m_LastShootCommand = this;

		m_ShotPerformed = false;

		var animState = player.SetState(Character.AnimStateID.Shoot) as AnimStateShoot;
		if (animState != null)
		{
			m_ShootDelay = animState.shotDelay;
		}
	}
	
	public override bool UpdateExecute()
	{
		// m_ShotPerformed limits PerformShot to one call per execution.
		if (m_ShotPerformed == false && m_Timer < (m_Time - m_ShootDelay))
		{
			PerformShot();
		}
		
		return base.UpdateExecute();
	}
	
	public override bool CanBeUsedBy(Player player)
	{
		// Only players with a child transform named Ball can shoot.
		return (base.CanBeUsedBy(player) && player.transform.FindChild("Ball") != null);
	}
	
	
	void PerformShot()
	{
		float time;
		CalculateVelocityAndAcceleration(accuracyScale, out time);
	
		// Caps the vertical launch speed at 10 after the accuracy-scaled solve.
		m_Velocity.y = Mathf.Min(m_Velocity.y, 10.0f);

		var didShoot = player.ShootBall(m_Velocity);
		if (didShoot)
		{
			Ball.instance.acceleration = m_Acceleration;
			Ball.instance.canAttach = false;
			
			if (powerShot)
			{
				if (useUpgradeFX)
				{
					Ball.instance.m_FXTrailUpgrade.emit = true;
				}
				else
				{
					Ball.instance.m_FXTrail.emit = true;
				}

				// The ball's trailFX flag is set 0.05 s later by the coroutine.
				StartCoroutine(ShowBallTrailFXAfter(0.05f));
			}

			//Audio
			if (audio)
			{
                int accuracyTier = FBGameManager.instance.ShotAccuracyToTier(shotAccuracy);

				audio.volume = 1.0f;
                audio.PlayOneShot(m_ShotSFX[accuracyTier - 1]);
			}
			
			// Keeps the command running until at least 0.2 s after the flight time to the target.
			m_Timer = Mathf.Max(m_Timer, time + 0.2f);
		}

		// Raised whether or not ShootBall succeeded.
		FBGameManager.instance.events.OnShoot(player);

		m_ShotPerformed = true;
	}

	System.Collections.IEnumerator ShowBallTrailFXAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		Ball.instance.trailFX = true;
	}
	
	protected void CalculateVelocityAndAcceleration(float speedScale, out float time)
	{
		Vector3 start = Ball.instance.transform.position;
		
		float speed = m_Speed * speedScale;
		
		// Slow shot down to try to get the ball over the bar
		if ((m_TargetPosition.y - start.y) > 3.0)
		{
			// A target more than 3 units above the ball halves the speed, which gives a longer and
			// higher flight.
			speed *= 0.5f;
		}
		
		m_Velocity = Trajectory.VelocityFromHorizontalSpeed(start, m_TargetPosition, speed, out time);

		Vector3 horizVelocity = m_Velocity;
		horizVelocity.y = 0.0f;
		Vector3 rightHanded = Vector3.Cross(horizVelocity.normalized, Vector3.up);
		// Sideways speed is speed * tan(curve), perpendicular to the horizontal direction; at 30
		// degrees and speed 20 that is about 11.5 units per second.
		Vector3 dir = rightHanded * speed * Mathf.Tan(Mathf.Deg2Rad * m_CurveAngle);

		m_Velocity += dir;

		// A constant acceleration of -dir/(time/2) cancels the sideways drift exactly at the
		// flight time: dir*t + 0.5*a*t^2 = dir*t - dir*t = 0, so the ball bends back onto the
		// target.
		m_Acceleration = -1.0f * dir / (0.5f * time);
	}	

	void OnGUI()
	{
		if(FBGameManager.instance.shootInPlayPhase)
		{
			// Shows the current accuracy as a slider during the play phase.
			GUI.HorizontalSlider (new Rect (10, Screen.height - 30, 60, 20), m_ShotAccuracy, 0.0f, 1.0f);
		}
	}

	void UpdateShotAccuracy()
	{
		float gap;	// Gap between goal and player
		{
            Goal goal = player.goal;
			float xGoal = goal.transform.position.x;
			float xPlayer = player.transform.position.x;
			// Only the distance along x from the player to its goal is counted.
			gap = xGoal - xPlayer;
		}


		// Map the gap onto a reasonable time for reacting
		float normalizedGap = FZMath.MapToRange(gap, accuracyMinDist, accuracyMaxDist, 0,1);
		// Period of the accuracy pulse, from 0.75 s at the near distance down to 0.4 s at the far
		// one.
		m_AccuracyTime = 0.75f - 0.35f * normalizedGap;

		// Position within the period, scaled to 0..2 and folded below into a triangle that goes 0
		// to 1 to 0.
		float v = (m_Timer % m_AccuracyTime) / (0.5f * m_AccuracyTime);


		if (v > 1)
		{
			v = 2 - v;
		}
		
		
		// Emphasise the difference between medium distance & long distance shots (long = harder)
		float p = 1 + 2*normalizedGap;
		// An exponent from 1 to 3 narrows the peak for long shots. Example: a far shot with period
		// 0.4 and timer 0.15 gives 0.75, and 0.75 cubed is about 0.42.
		v = Mathf.Pow(v, p);


		// Update the graphics accordingly
		if(m_AccuracyAnim)
		{		
			// Moves every bullseye animation state to v of its length instead of playing it.
			foreach( AnimationState state in m_AccuracyAnim )
			{
				//Normalize the offset
				state.time = v*state.length;
			}

			Vector3 lookDir = Camera.main.transform.forward;
			
			m_AccuracyAnim.transform.rotation = Quaternion.LookRotation(-lookDir);
		}

		// Update Audio
		audio.volume = v;

		// This is the accuracy that release and PerformShot read.
		m_ShotAccuracy = v;
	}

	void ExitShootCamera()
	{
		// Hands the view back to the scroll camera following the player, if the main camera has
		// one.
		CameraAnimate cameraScroll = Camera.main.GetComponent<CameraScroll>();
		if (cameraScroll)
		{		
			cameraScroll.StartAnimation(player.gameObject);
			cameraScroll.UpdateLookTarget(player.gameObject);
		}
	}

	void SetShootUIVisible(bool visible)
	{
		m_TargetIndicator.SetActiveRecursively(visible);
		m_LineRenderer.gameObject.SetActiveRecursively(visible);
	}
}
