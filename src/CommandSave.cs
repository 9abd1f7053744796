/*
 * Sets up save commands. InterceptAt maps the shot's height and side relative to the player to one
 * of six dive directions, then decides whether the save fails by comparing that direction with a
 * static open direction shared by all saves. A failing save dives elsewhere, starts at 6.5 instead
 * of 5, and plays the SaveFailed state. GetAnimToPlay turns the chosen direction into an animation
 * name.
 */
using UnityEngine;

public class CommandSave : CommandTakeBall
{
	public enum Direction
	{
		Left,
		LeftUp,
		Up,
		Right,
		RightUp,
		Down
	}

	public Direction m_Direction;

	protected static Direction m_OpenDirection;

	protected static float m_TimeDirectionChosen = 0f;

	public bool fail { get; set; }

	public static Direction openDirection
	{
		get
		{
			return m_OpenDirection;
		}
	}

	public static CommandSave InterceptAt(Player start, Vector3 stop, float time, GridMove.Type moveType, float startAnimDistance, Outcome outcome, float changeDirectionEvery, CommandSave templateCommand)
	{
		CommandSave commandSave = templateCommand;
		if (commandSave == null)
		{
			commandSave = CommandRun.Make<CommandSave>();
		}
		commandSave.Setup(start, stop, time);
		commandSave.m_GridMoveType = moveType;
		commandSave.m_Outcome = outcome;
		Direction direction;
		float height = stop.y - start.position.y;
		float side = stop.z - start.position.z;
		bool high = height > 1f;
		// A shot more than 1 unit above the player is high, and a side offset along z beyond 1
		// unit picks Right or Left; e.g. 1.5 up and 2 along +z gives RightUp.
		if (side > 1f)
		{
			direction = (high ? Direction.RightUp : Direction.Right);
		}
		else if (side < -1f)
		{
			direction = (high ? Direction.LeftUp : Direction.Left);
		}
		else
		{
			direction = (high ? Direction.Up : Direction.Down);
		}
		// A negative interval forces a failure: the shot's own direction becomes the open one, and
		// the dive is drawn at random from the other five.
		if (changeDirectionEvery < 0f)
		{
			Direction diveDirection;
			for (diveDirection = direction; diveDirection == direction; diveDirection = (Direction)Random.Range(0, 6))
			{
			}
			m_OpenDirection = direction;
			commandSave.m_Direction = diveDirection;
			commandSave.fail = true;
		}
		else
		{
			// Otherwise the open direction is redrawn at most once per interval, and a new draw
			// always differs from both the old open direction and this shot's direction.
			if (Time.time - m_TimeDirectionChosen > changeDirectionEvery)
			{
				Direction newOpenDirection;
				for (newOpenDirection = m_OpenDirection; newOpenDirection == m_OpenDirection || newOpenDirection == direction; newOpenDirection = (Direction)Random.Range(0, 6))
				{
				}
				m_OpenDirection = newOpenDirection;
				m_TimeDirectionChosen = Time.time;
			}
			if (m_OpenDirection == direction)
			{
				commandSave.m_Direction = direction;
				while (commandSave.m_Direction == direction)
				{
					// Range(0, 5) draws from Left through RightUp, so Down is never chosen here.
					commandSave.m_Direction = (Direction)Random.Range(0, 5);
				}
				commandSave.fail = true;
			}
			else
			{
				commandSave.m_Direction = direction;
				commandSave.fail = false;
			}
		}
		commandSave.m_StartDistance = (commandSave.fail ? 6.5f : 5f);
		return commandSave;
	}

	protected override void Awake()
	{
		base.Awake();
		m_GridMoveType = GridMove.Type.Save;
		m_AnimState = Character.AnimStateID.Save;
	}

	public override void StartExecute()
	{
		m_AnimState = (fail ? Character.AnimStateID.SaveFailed : Character.AnimStateID.Save);
		base.StartExecute();
	}

	public string GetAnimToPlay()
	{
		switch (m_Direction)
		{
		case Direction.Right:
			return "Save_Right";
		case Direction.RightUp:
			return "Save_RightUp";
		case Direction.Up:
			return "Save_Up";
		case Direction.LeftUp:
			return "Save_LeftUp";
		case Direction.Left:
			return "Save_Left";
		default:
			return "Save_Down";
		}
	}
}
