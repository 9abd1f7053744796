/*
 * Builds and configures intercept commands, either reusing a given template or creating a new one,
 * and sets intercept grid-move and animation defaults on Awake. At execution start a Fail outcome
 * becomes DoNothing after AbortTakeBall is called, so the base execution sees no failure.
 */
using UnityEngine;

public class CommandIntercept : CommandTakeBall
{
	public static CommandIntercept InterceptAt(Player start, Vector3 stop, float time, GridMove.Type moveType, float startAnimDistance, Outcome outcome, CommandIntercept templateCommand)
	{
		CommandIntercept commandIntercept = templateCommand;
		if (commandIntercept == null)
		{
			commandIntercept = CommandRun.Make<CommandIntercept>();
		}
		commandIntercept.Setup(start, stop, time);
		commandIntercept.m_GridMoveType = moveType;
		commandIntercept.m_StartDistance = startAnimDistance;
		commandIntercept.m_Outcome = outcome;
		return commandIntercept;
	}

	protected override void Awake()
	{
		base.Awake();
		m_GridMoveType = GridMove.Type.Intercept;
		m_AnimState = Character.AnimStateID.Intercept;
	}

	private void Start()
	{
	}

	public override void StartExecute()
	{
		if (m_Outcome == Outcome.Fail)
		{
			m_Outcome = Outcome.DoNothing;
			AbortTakeBall();
		}
		base.StartExecute();
	}
}
