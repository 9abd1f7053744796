using UnityEngine;

public class CommandTackle : CommandTakeBall
{
	protected Vector3 m_FailTargetPosition;
	/// <summary>
	/// A failing tackle heads for m_FailTargetPosition instead of the ball.
	/// </summary>
	protected override Vector3 takePosition { get { return m_Outcome == Outcome.Fail ? m_FailTargetPosition : Ball.instance.transform.position; } }


	public static CommandTackle TackleAt(Player start, Vector3 stop, float time, float tackleDistance, Outcome outcome, Vector3 failTargetPosition, CommandTackle templateCommand)
	{
		// Setup the command for the player
		CommandTackle command = templateCommand;
		if(command == null) command = CommandRun.Make<CommandTackle>();

		command.Setup(start, stop, time);
		command.m_StartDistance = tackleDistance;
		command.m_Outcome = outcome;
		command.m_FailTargetPosition = failTargetPosition;
		// A reused template has had its Start already, so its animation follows the new outcome here.
		command.m_AnimState = outcome == Outcome.Fail ? Character.AnimStateID.TackleFailed : Character.AnimStateID.Tackle;

		// Return the command to interested parties
		return command;
	}
	
	protected override void Awake()
	{
		base.Awake();
	
		m_GridMoveType = GridMove.Type.Tackle;
	}

	void Start()
	{
		// Start runs after TackleAt has set m_Outcome; a failing tackle plays TackleFailed.
		m_AnimState = m_Outcome == Outcome.Fail ? Character.AnimStateID.TackleFailed : Character.AnimStateID.Tackle;	
	}
}
