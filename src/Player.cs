using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A character moved by commands. Commands are kept in the order they were added; while recording
/// each one is previewed as its turn ends, and in play they all run again from the start of the
/// level, each from StartExecute through UpdateExecute until done to EndExecute.
/// </summary>
public class Player : Character
{
	public ParticleEmitter m_ParticleTrail;
	public ParticleEmitter m_UndoFX;
	public ParticleEmitter m_UndoPassFX;

	public GameObject m_Highlight;

	/// <summary>
	/// The clip frame, at 30 frames per second, at which a take-ball animation grabs the ball.
	/// </summary>
	public float m_TakeBallFrame = 6;

	protected Vector3 m_ForcedFacing;

	private List<Command> m_Commands;
	private int m_CommandIndex;
	private Command m_CurrentCommand;
	private bool m_Previewing;
	private Goal m_GoalTarget;

	public Command currentCommand
	{
		get
		{
			return m_CurrentCommand;
		}
	}

	public Command nextCommand
	{
		get
		{
			return m_CommandIndex < m_Commands.Count ? m_Commands[m_CommandIndex] : null;
		}
	}

	/// <summary>
	/// The command being recorded; it joins the others through AddCommand once it is done.
	/// </summary>
	public Command recordingCommand
	{
		get;
		set;
	}

	public bool previewing
	{
		get
		{
			return m_Previewing;
		}
	}

	/// <summary>
	/// Zero unless set; runs then strafe facing this way.
	/// </summary>
	public Vector3 forcedFacing
	{
		get
		{
			return m_ForcedFacing;
		}
	}

	public new Goal goal
	{
		get
		{
			if (!m_GoalTarget)
			{
				m_GoalTarget = FindObjectOfType(typeof(Goal)) as Goal;
			}
			return m_GoalTarget;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		m_Commands = new List<Command>();

		// The tag picks the side, so it must be set before the component wakes.
		if (isPlayer)
		{
			m_Players.Add(this);
		}
		else
		{
			m_Opponents.Add(this);
		}

		if (m_Animation != null)
		{
			m_AnimSystem = new AnimSystem();
			m_AnimSystem.character = this;
			m_AnimSystem.AddState(new AnimStateIdle());
			m_AnimSystem.AddState(new AnimStateExtendedIdle());
			m_AnimSystem.AddState(new AnimStateMove(m_MaxSpeed));
			m_AnimSystem.AddState(new AnimStateShoot());
			m_AnimSystem.AddState(new AnimStatePass());
			m_AnimSystem.AddState(new AnimStateCelebrate(AnimStateID.Celebrate, "Celebrate"));
			m_AnimSystem.AddState(new AnimStateCelebrate(AnimStateID.CelebrateSilver, "Celebrate_Silver"));
			m_AnimSystem.AddState(new AnimStateCelebrate(AnimStateID.CelebrateBronze, "Celebrate_Bronze"));
			m_AnimSystem.AddState(new AnimStateOneShot(AnimStateID.Fail, "Fail"));
			m_AnimSystem.AddState(new AnimStateTackle());
			m_AnimSystem.AddState(new AnimStateIntercept());
			m_AnimSystem.AddState(new AnimStateTackleFailed());
			m_AnimSystem.AddState(new AnimStateSided(AnimStateID.Dribble, "Dribble"));
			m_AnimSystem.AddState(new AnimStateSided(AnimStateID.BendPass, "Pass_Bend"));
			m_AnimSystem.AddState(new AnimStateOneShot(AnimStateID.Chip, "Chip"));
			m_AnimSystem.AddState(new AnimStateTackled());
			m_AnimSystem.AddState(new AnimStateSave());
			m_AnimSystem.AddState(new AnimStateSaveFailed());
			m_AnimSystem.AddState(new AnimStateOneShot(AnimStateID.ReceivePass, "Receive_Pass"));
			m_AnimSystem.AddState(new AnimStateTurn());
		}
	}

	protected virtual void Start()
	{
		SetHighlight(false);

		if (m_ParticleTrail)
		{
			m_ParticleTrail.emit = false;
		}
		if (m_UndoFX)
		{
			m_UndoFX.emit = false;
		}
		if (m_UndoPassFX)
		{
			m_UndoPassFX.emit = false;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_Players.Remove(this);
		m_Opponents.Remove(this);
	}

	/// <summary>
	/// A command starts on the frame after the previous one ended; a preview stops after its own.
	/// </summary>
	protected override void UpdateLogic()
	{
		if (!m_CurrentCommand && m_CommandIndex < m_Commands.Count)
		{
			m_CurrentCommand = m_Commands[m_CommandIndex++];
			m_CurrentCommand.StartExecute();
		}

		if (m_CurrentCommand && m_CurrentCommand.UpdateExecute())
		{
			Command command = m_CurrentCommand;
			m_CurrentCommand = null;
			command.EndExecute();

			if (m_Previewing)
			{
				m_Previewing = false;
				m_UpdateLogic = false;
				FBGameManager.instance.events.OnEndPreviewCommand(command);
			}
		}

		base.UpdateLogic();
	}

	public override void EndRecording()
	{
		base.EndRecording();

		SetHighlight(false);
	}

	public override void StartPlaying()
	{
		base.StartPlaying();

		m_Previewing = false;
		m_UpdateLogic = true;
	}

	/// <summary>
	/// Back to the start of the level; play runs every command again from the first.
	/// </summary>
	public override void Reset()
	{
		base.Reset();

		// A strip left pending by the state just ended would move the character off its start.
		applyMotionStrip = -1;
		m_CurrentCommand = null;
		m_CommandIndex = 0;
		m_Previewing = false;

		if (m_ParticleTrail)
		{
			m_ParticleTrail.emit = false;
		}
	}

	public void AddCommand(Command command)
	{
		m_Commands.Add(command);
	}

	/// <summary>
	/// The command being recorded, else the last one added; null when there is none.
	/// </summary>
	public Command LastCommand()
	{
		if (recordingCommand)
		{
			return recordingCommand;
		}
		return m_Commands.Count > 0 ? m_Commands[m_Commands.Count - 1] : null;
	}

	/// <summary>
	/// Takes the last command off without undoing it; a preview of it stops where it is.
	/// </summary>
	public Command RemoveLastCommand()
	{
		if (m_Commands.Count == 0)
		{
			return null;
		}

		Command command = m_Commands[m_Commands.Count - 1];
		m_Commands.RemoveAt(m_Commands.Count - 1);

		if (command == m_CurrentCommand)
		{
			m_CurrentCommand = null;
			m_UpdateLogic = false;
			if (m_Previewing)
			{
				m_Previewing = false;
				FBGameManager.instance.events.OnEndPreviewCommand(command);
			}
		}
		m_CommandIndex = Mathf.Min(m_CommandIndex, m_Commands.Count);

		return command;
	}

	/// <summary>
	/// Takes the last command off and plays its undo, which puts the player and the ball back and
	/// then calls onUndoEnd. With no command, onUndoEnd is called at once and None is returned.
	/// </summary>
	public Command.BaseType UndoLastCommand(System.Action onUndoEnd)
	{
		Command command = RemoveLastCommand();
		if (!command)
		{
			if (onUndoEnd != null)
			{
				onUndoEnd();
			}
			return Command.BaseType.None;
		}

		SetState(AnimStateID.Idle);
		command.Undo(onUndoEnd);

		return command.baseType;
	}

	/// <summary>
	/// Runs one command that has not run yet; previewing stays true until it is done.
	/// </summary>
	public void Preview(Command command)
	{
		int index = m_Commands.IndexOf(command);
		if (index < m_CommandIndex)
		{
			return;
		}

		m_CommandIndex = index;
		m_CurrentCommand = null;
		m_Previewing = true;
		m_UpdateLogic = true;

		FBGameManager.instance.events.OnStartPreviewCommand(command);
	}

	public void PreviewLastCommand()
	{
		Command command = LastCommand();
		if (command)
		{
			Preview(command);
		}
	}

	public bool IsDone()
	{
		return !m_CurrentCommand && nextCommand == null;
	}

	/// <summary>
	/// Seconds until every command has run: what is left of the running one plus the rest in full.
	/// </summary>
	public float TimeLeft()
	{
		float time = m_CurrentCommand ? m_CurrentCommand.timeLeft : 0f;
		for (int i = m_CommandIndex; i < m_Commands.Count; i++)
		{
			time += m_Commands[i].m_Time;
		}
		return time;
	}

	/// <summary>
	/// Halts where it stands: the running command is dropped without ending, and the rest skipped.
	/// </summary>
	public void Stop()
	{
		m_UpdateLogic = false;
		m_Previewing = false;
		m_CurrentCommand = null;
		m_CommandIndex = m_Commands.Count;

		if (m_ParticleTrail)
		{
			m_ParticleTrail.emit = false;
		}

		SetState(AnimStateID.Idle);
	}

	/// <summary>
	/// Where the player will stand when this round's command is done: the target of a run (the
	/// running one, else the next, else the one being recorded), or where it is now.
	/// </summary>
	public Vector3 PositionAfterRound()
	{
		Command command = m_CurrentCommand ? m_CurrentCommand : nextCommand;
		if (!command)
		{
			command = recordingCommand;
		}

		CommandTarget run = command as CommandTarget;
		if (run && run.baseType == Command.BaseType.Run)
		{
			return run.targetPosition;
		}
		return position;
	}

	/// <summary>
	/// Kicks the ball away with velocity if this player holds it; false if it does not.
	/// </summary>
	public bool ShootBall(Vector3 velocity)
	{
		Ball ball = DetachBall();
		if (ball)
		{
			ball.rigidbody.velocity = velocity;
			// So the ball does not bounce off the kicker as it leaves.
			ball.IgnoreInitialCollision();
			return true;
		}
		return false;
	}

	public void SetHighlight(bool highlighted)
	{
		if (m_Highlight)
		{
			m_Highlight.active = highlighted;
		}
	}
}
