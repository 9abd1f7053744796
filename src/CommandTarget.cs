/*
 * Records a command aimed at a point on the pitch. Each record frame it turns the mouse or touch
 * position into a pitch point, clamps it to the allowed range, and redraws the target indicator
 * and a straight line to it. Releasing Fire1 cancels the command if the target is too close to the
 * player or the press was too short, and otherwise accepts it. On EndRecord the target is moved by
 * a random error that grows with distance. Helpers pick the side of the nearest opponent,
 * highlight the opponent's matching grid move, and animate the target back during undo.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommandTarget : Command
{
	/// <summary>
	/// Horizontal distance from the player within which releasing the input cancels the command.
	/// </summary>
	private const float 	m_CancelRadius 				= 1.0f;
	
	protected Vector3		m_TargetPosition;

	public Vector3			targetPosition		{ get { return m_TargetPosition; } }

	protected int			m_RaycastLayerMask;
    protected Collider 		m_Pitch;

	/// <summary>
	/// Error radius per unit of distance; with a scale of 0.05, a target 20 units away gets an
	/// error radius of 1.
	/// </summary>
	protected float 		m_InputOffsetPercentage 	= 0.1f;									// Offset to increase accuracy on touch screens
	protected float 		m_InAccuracy;															// The error to add to target

	protected Vector3		m_TargetNormal;

	protected float 		m_MinRecordTime;

	public GameObject 		m_DistanceIndicator;													// The gfx representing max distance
	public GameObject 		m_AdditionalDistanceIndicator;								            // The gfx representing max additional distance via indicators
	public GameObject 		m_TargetIndicator;														// The gfx representing current targetting
	/// <summary>
	/// Values of zero or less leave the target unclamped in ConstrainTargetPosition and leave the
	/// distance indicator unscaled.
	/// </summary>
	public float 			m_MaxDistance 				= -1.0f;									// The command's max distance, if number supplied
	public float 			m_InAccuracyScale;														// The scalar on inaccuracy, based on distance of target
	public ProceduralLine 	m_LineRenderer;

    /// <summary>
    /// Starts with an empty handler, so raising it needs no null check; it is raised with true when
    /// the target lies beyond the base range.
    /// </summary>
    public event Action<bool> onCheckAdditionalDistance = delegate(bool a) { return; };

	public virtual ProceduralLine mainLineRenderer { get { return m_LineRenderer; } }

    public float additionalDistance { get; set; }
    public float totalMaxDistance { get { return m_MaxDistance + additionalDistance; } }

    protected virtual void Awake()
    { 
		m_TargetPosition 		= Vector3.zero;
		m_TargetNormal			= Vector3.up;
    }
    										
	/// <summary>
	/// Moves the indicator, sets the error radius from the distance, and redraws the line; it must
	/// be called after m_TargetNormal is set, because the indicator is turned to match it.
	/// </summary>
	protected void SetTargetPosition(Vector3 newPosition, bool offsetLine = false)
	{
		m_TargetPosition 									= newPosition;

		m_TargetIndicator.transform.position 				= m_TargetPosition + new Vector3(0.0f, 0.1f, 0.0f);
		m_TargetIndicator.transform.rotation				= Quaternion.FromToRotation(Vector3.up, m_TargetNormal);

		m_InAccuracy 										= m_InAccuracyScale * Vector3.Distance(newPosition, transform.position);	

		// Indicator diameter is twice the error radius with a floor of 0.5: an error of 1 gives
		// scale 2, an error of 0.2 gives 0.5.
		if(m_InAccuracyScale > 0.0f)
			{ float scale = Mathf.Max(2.0f * m_InAccuracy, 0.5f); m_TargetIndicator.transform.localScale 	= new Vector3(scale, 0.0f, scale); }

		Vector3 newDirection 								= (m_TargetPosition - transform.position).normalized;
		Vector3 newStartPosition 							= transform.position;
		
		if(offsetLine)		
			{ newStartPosition								+= 0.9f * newDirection; }

		// Both ends are pulled 0.9 units inward so the line stops short of the indicator; a target
		// 10 units away draws from 0 to 9.1, or from 0.9 to 9.1 when offsetLine is set.
		Vector3 newTargetPosition 							= m_TargetPosition - 0.9f * newDirection;

		m_LineRenderer.SetPointCount(2);
		m_LineRenderer.SetPosition(0, newStartPosition);
		m_LineRenderer.SetPosition(1, newTargetPosition);
	}

    public override void StartRecord(Vector3 startPosition)
    {
        base.StartRecord(startPosition);

        if(m_DistanceIndicator)
		{  
			m_DistanceIndicator.active						= true;

			if(m_MaxDistance > 0.0f)
				{ m_DistanceIndicator.transform.localScale 	*= m_MaxDistance; }

            if (m_AdditionalDistanceIndicator != null)
            {
                //Enable indicator if additional distance > 0
                if (additionalDistance > 0)
                {
                    // The additional ring is scaled by the total range, e.g. 10 + 3 = 13, and is
                    // shown only when there is extra distance.
                    m_AdditionalDistanceIndicator.transform.localScale *= (m_MaxDistance + additionalDistance);
                    m_AdditionalDistanceIndicator.active = true;
                }
                else
                {
                    m_AdditionalDistanceIndicator.active = false;                    
                }
            }
		}

        // Raycasts use only the layer named Pitch; the tagged pitch object must be on that layer
        // and have a collider, or m_Pitch stays unassigned.
        m_RaycastLayerMask                                  = 1 << LayerMask.NameToLayer("Pitch");


        GameObject pitch                                    = GameObject.FindWithTag("Pitch");

        if (pitch == null)
        {
            Debug.LogError("Could not find the pitch");
        }
        else if (pitch.layer != LayerMask.NameToLayer("Pitch"))
        {
            Debug.LogError("GameObject with tag \"Pitch\" does not have layer \"Pitch\"");
        }
        else if (pitch.collider == null)
        {
            Debug.LogError("The pitch does not have a collider attached");
        }
        else
        {
            m_Pitch                                         = pitch.collider;
        }

		// The error starts at zero, and the target starts at the given start position, so the
		// indicator first appears there.
		m_InAccuracy 										= 0.0f;
		Vector3 targetPosition								= startPosition;
		SetTargetPosition(targetPosition);

		// From here on m_Timer counts elapsed record time upwards, not time left to execute.
		m_Timer												= 0.0f;
	}

	/// <summary>
	/// Clamps the target's offset from this object to the allowed range. With base range 10 and
	/// extra 3, a point 12 away is kept and lights the extra ring, and a point 20 away is pulled
	/// back to 13.
	/// </summary>
	protected virtual Vector3 ConstrainTargetPosition(Vector3 targetPos)
	{
		Vector3 deltaPosition 								= targetPos - transform.position;

	    if(m_MaxDistance > 0.0f)
	    {
            float maxAllowedDistance                        = m_MaxDistance;

            if (m_AdditionalDistanceIndicator != null && additionalDistance > 0.0f)
            {
                float currentMagnitude = deltaPosition.magnitude;
                maxAllowedDistance += additionalDistance;


                //Update colours
                Color highTransparency = m_AdditionalDistanceIndicator.renderer.material.color;
                Color lowTransparency = highTransparency;
                
                highTransparency.a = 0.1f;
                lowTransparency.a = 0.05f;

                // The ring holding the target gets the stronger alpha of 0.1 and the other gets
                // 0.05.
                bool greaterThanBaseDistance = currentMagnitude > m_MaxDistance;

                m_AdditionalDistanceIndicator.renderer.material.color = greaterThanBaseDistance ? highTransparency : lowTransparency;
                m_DistanceIndicator.renderer.material.color = greaterThanBaseDistance ? lowTransparency : highTransparency;

                onCheckAdditionalDistance(greaterThanBaseDistance);
            }

            //Clamp to maxAllowedDistance
            deltaPosition                                   = Vector3.ClampMagnitude(deltaPosition, maxAllowedDistance);
	    }

		return transform.position + deltaPosition;
	}
	
	/// <summary>
	/// Runs once per frame while recording; it returns NotDone until Fire1 is released.
	/// </summary>
	public override RecordResult UpdateRecord()
	{
		m_Timer												+= Time.deltaTime;
	
		Vector3 targetPos 									= ConstrainedTouchPoint(m_RaycastLayerMask, m_Pitch);
		Vector3 constrainedPosition 						= ConstrainTargetPosition(targetPos);

		SetTargetPosition(constrainedPosition);

		// Cancel holds when the target is within m_CancelRadius of the player or less than
		// m_MinRecordTime has passed; the indicator and line are then hidden.
		bool cancelState								    = (WithinCancelRadius() || m_Timer < m_MinRecordTime);

		m_TargetIndicator.renderer.enabled 					= !cancelState;
		m_LineRenderer.renderer.enabled						= !cancelState;
	
		if(Input.GetButtonUp("Fire1"))
		{
            if(cancelState)
			{  
                //Remove head on when cancelling record
                CameraAnimate camera                       = Camera.main.GetComponent<CameraScroll>();

                if (camera)
                {
                    camera.UpdateLookTarget(player.gameObject);
                }
                
                return RecordResult.Cancelled; 
			}
			
			else 
			{
                // Shows a cue at the chosen target when the prefab can be loaded; the result is
                // still Done when it can't.
                UnityEngine.Object interactCue              = Resources.Load("Prefabs/InteractCue");
                if (interactCue)
                {
                    Instantiate(interactCue, m_TargetPosition + new Vector3(0, 0.1f, 0), m_TargetIndicator.transform.rotation);
                }
                
                return RecordResult.Done; 
			}
		}
		
		// Whilst choosing input, always face the target.
        if (!cancelState)
			{ FaceTarget(); }
		
		return RecordResult.NotDone;
	}
   
	/// <summary>
	/// Hides the range indicators, applies the aim error, and only then raises the base
	/// end-of-record event, so listeners see the final target.
	/// </summary>
	public override void EndRecord(bool previewMode)
	{
        if (m_DistanceIndicator)
        {
			m_DistanceIndicator.active						= false;
        }

        if (m_AdditionalDistanceIndicator != null)
        {
            m_AdditionalDistanceIndicator.active            = false;
        }
		
		// Redrawn with the offset start before the error is added, so the indicator and line keep
		// showing the aimed point.
		SetTargetPosition(m_TargetPosition, true);

		// Removing the part of a random unit vector along the indicator's up and normalising gives
		// a direction in the surface plane, scaled to the error radius.
		Vector3 offset 										= UnityEngine.Random.onUnitSphere;
		offset 												-= m_TargetIndicator.transform.up * Vector3.Dot(offset, m_TargetIndicator.transform.up);
		offset												= offset.normalized * m_InAccuracy;

		m_TargetPosition									+= offset;
		
		base.EndRecord(previewMode);
    }
    
	/// <summary>
	/// Compares against the player's position, not this object's.
	/// </summary>
	public bool WithinCancelRadius()
	{ 
		// Height is ignored.
		return FZMath.HorizontalDistance(m_TargetPosition, player.transform.position) < m_CancelRadius; 
	}

	/// <summary>
	/// When the ray misses the pitch layer, the nearest point of the pitch bounds to the ray is
	/// used, so a point is always returned; pitch must then be non-null.
	/// </summary>
	public static Vector3 ConstrainedTouchPoint(int rayCastLayerMask, Collider pitch)
    {
        Ray ray                                             = GetTouchRay();

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, rayCastLayerMask))
        {
            return hit.point;
        }
       
        return pitch.bounds.GetClosestPointTo(ray);
	}

    /// <summary>
    /// Unlike ConstrainedTouchPoint, a miss returns false and sets touchPos to zero.
    /// </summary>
    public static bool TouchPoint(int rayCastLayerMask, out Vector3 touchPos)
    {
        Ray ray                                             = GetTouchRay();

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity, rayCastLayerMask))
        {
            touchPos                                        = hit.point;
            return true;
        }

        touchPos                                            = Vector3.zero;
        return false;
    }

	/// <summary>
	/// Turns the player only through strafing and the CharacterLook override; the strafe value
	/// grows with the angle, 40 degrees giving 120.
	/// </summary>
	protected void FaceTarget()
	{
        Vector3 directionToTarget = m_TargetPosition - player.position;
        directionToTarget.y = 0;
        directionToTarget.Normalize();

        float angleFromFacing = Mathf.Abs(Vector3.Angle(player.transform.forward, directionToTarget));

        if (angleFromFacing > 30)
        {
            //If angle between current facing and target direction 
            //is greater than 30 degrees... strafe in that direction
            player.StrafeToTarget(player.position, directionToTarget, 0.0f, angleFromFacing * 3.0f);
        }
        
		// Tell the character to face this target.
		CharacterLook look 									= player.GetComponent<CharacterLook>();
		if(look != null)
			{ look.forceTargetPosition						= m_TargetPosition; }
	}

    /// <summary>
    /// Returns a ray in the direction where the player tap/mouse point is
    /// </summary>
	protected static Ray GetTouchRay()
	{
		float yOffset = 0.0f;
        // On iPhone and Android the point is shifted up and left by a tenth of the screen height,
        // 108 pixels on a 1080-pixel-high screen.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) //Some reason Handheld.UsingEditor did not work?
		{
			yOffset 										= Screen.height * 0.1f;
		}

		Vector3 pointWithOffset								= Input.mousePosition + new Vector3(-yOffset, yOffset, 0);

		return Camera.main.ScreenPointToRay(pointWithOffset);
	}
	
	/// <summary>
	/// Returns +1 if to the right of opponent, else -1 for the left.
	/// </summary>
	protected float OnWhichSideOfOpponent()
	{
		// Returns +1 when there are no opponents or the nearest one gives a non-negative angle.
		Vector3 start 										= player.transform.position;		
		
        // Keys are distances; of opponents at exactly the same distance, the first is kept.
        SortedList<float, GridOpponent> opponents           = new SortedList<float, GridOpponent>();
		
        foreach(var character in Character.instances)
        {
            if (character is GridOpponent)
            {
                // Opponents are ranked by distance to the segment from the player to the target,
                // not to the target alone.
                float newSortedDistance                     = FZMath.DistanceToLineSegment(character.transform.position, start, m_TargetPosition);
                if (!opponents.ContainsKey(newSortedDistance))
                    opponents.Add(newSortedDistance, character as GridOpponent);
            }
        }
		
        GridOpponent nearest                                = opponents.Count > 0 ? opponents.Values[0] : null;
        if (nearest)
		{
			Vector3 fromTargetToStart 						= m_TargetPosition - start;
			fromTargetToStart.y 							= 0.0f;

			Vector3 fromOpponentToStart 					= nearest.transform.position - start;
			fromOpponentToStart.y 							= 0.0f;
			
			// Angles are measured on the ground plane only, because both vectors have y set to
			// zero.
			float angle 									= FZMath.SignedAngle(fromTargetToStart.normalized, fromOpponentToStart.normalized) ;
			
			// -1 for left of opponent and +1 for the right.
			if(angle < 0.0f)
				{ return -1.0f; }
		}
		
		return +1.0f;		
	}
	
	/// <summary>
	/// Returns true only if the opponent has a move of this command's grid move type at the target,
	/// and highlights that move.
	/// </summary>
	public virtual bool Visualise(GridOpponent opponent)
	{
        GridMove move                                       = opponent.GetMoveAt(gridMoveType, targetPosition);

        if(move)
        { 
            move.Highlight(true);
			return true;
        }
        else
        {
            return false;
        }
	}

	// Undo sequence for ChangePossession commands and Instant commands.
	protected IEnumerator UndoSequence(bool movePlayer, ParticleEmitter fx)
	{
		if(m_TargetIndicator != null)
		{
			if(fx != null)
				{ fx.emit = true; }
			
			// The step length is read once and reused on every pass of the loop.
			float timeStep 						            = Time.deltaTime;
			
			// Lerp back to character
            Vector3 newPosition                             = Vector3.zero;
			do
			{
                // Moves the target 15 units per second back toward this object; the loop stops
                // once it is within 0.5 units.
                newPosition                                 = Vector3.MoveTowards(targetPosition, transform.position, 15.0f * timeStep);
				SetTargetPosition(newPosition);
				fx.transform.position 	                    = newPosition;
				
				Color fromColLine 	                        = m_LineRenderer.renderer.material.color;
				Color fromColTarget	                        = m_TargetIndicator.renderer.material.color;
				
				if(fromColLine.a > 0.0f)
				{
					// Alpha drops by 3 per second, so a fully opaque line fades out in about a
					// third of a second.
					fromColLine.a 						   -= 3.0f * timeStep;
					fromColTarget.a						   -= 3.0f * timeStep;
					m_LineRenderer.renderer.material.color  = fromColLine;
					m_TargetIndicator.renderer.material.color = fromColTarget;
				}

				// When movePlayer is set, the player is carried along with the target each step.
				if(movePlayer)
					{ player.transform.position 			= targetPosition; }
				
				yield return new WaitForSeconds(timeStep);
			}
			while(Vector3.Distance(targetPosition, transform.position)  > 0.5f);
			
			if(fx != null)
				{ fx.emit = false; }
		}
	}
}
