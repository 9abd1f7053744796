using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for a planned move: it is recorded from touch input, then executed over m_Time seconds.
/// Undo returns any upgrades it used and destroys the command's GameObject.
/// </summary>
public class Command : MonoBehaviour {
									
	public enum BaseType
	{
		None,
		Run,
		Pass,
		Shoot
	};

	protected enum State
	{
		None,
		Recording,
		FinishedRecording,
		Executing,
		FinishedExecuting
	};

	public enum RecordResult
	{
		NotDone,
		Done,
		Cancelled,
        Replace, //replace this command with a different command
        UpgradeDowngrade //chose an upgrade that meant converting this command into a different command
	};

	private	bool 		m_RequiresBall;															// Does this command require the player having a ball ?
	protected State		m_State;

	protected float 	m_Timer = 2.0f;															// For this command (when executing)
	public float 		m_Time = 1.5f;															// Total time to execute command.

	protected GridMove.Type 	m_GridMoveType;												// The grid move to use
	protected GridMove.Type 	m_OpposingGridMoveType;											// What grid move should the opposition perform in response
	protected List<UpgradeFactory.UpgradeType> m_UsedUpgrades;                                  // What upgrades were invoked when using this command (for determining Undo)

	public Texture2D 	m_Icon;																	// Icon representing command
	public RecordResult m_Result;

    public static Action <Command> onUndo;
 
	public Player		player { get; set; }													// The player using this command
	public Texture2D	icon		{ get { return m_Icon; 		} }						// The icon representing this command
	public bool 		requiresBall { get { return m_RequiresBall; } }							// Does this command require a ball?
	public float		timeLeft 	{ get { return m_Timer; 	} }
	public GridMove.Type 			gridMoveType { get { return m_GridMoveType; } }
	public GridMove.Type 			opposingGridMoveType { get { return m_OpposingGridMoveType; } }
	public virtual BaseType			baseType { get { return BaseType.None; } }		// Basic...

	public virtual void StartRecord(Vector3 startPosition)
	{
		m_State				= State.Recording;

		// Only set here, when the player holds the ball at record start, and nothing shown clears
		// it again.
		if(player.hasBall)
			m_RequiresBall	= true;

		// A new list is made on each recording, so UpgradeUsed must not be called before
		// StartRecord or the list is null.
		m_UsedUpgrades      = new List<UpgradeFactory.UpgradeType>();
		
		FBGameManager.instance.events.OnStartRecordCommand(this);
	}

	public virtual RecordResult UpdateRecord() 
	{ 
		return RecordResult.Done; 
	}

	public virtual void EndRecord(bool previewMode)
	{
		m_State				= State.FinishedRecording;
		
		FBGameManager.instance.events.OnEndRecordCommand(this);
    }

    public virtual void StartExecute()
    {
        m_State = State.Executing;
        // The countdown restarts from the full duration on every execute, and RetroFitTime reads
        // what is left of it.
        m_Timer = m_Time;
    }

    // Returns true once the command's time has run out.
    public virtual bool UpdateExecute()
    {
        m_Timer -= Time.deltaTime;
        return m_Timer <= 0.0f;
    }

    public virtual void EndExecute()
    {
        m_State = State.FinishedExecuting;
    }

	public virtual bool CanBeUsedBy(Player player)
	{
        return player != null;
	}

	// Decrease the command's time using whatever part we've already executed.
	public void RetroFitTime()
	{
		// Keeps only the part already run. For example, m_Time 1.5 with 0.4 left becomes 1.1. A
		// timer at or below zero leaves m_Time unchanged.
		if(m_Timer > 0.0f)
			{ m_Time = m_Time - m_Timer; }
	}

    /// <summary>
    /// Undo this command, calling the callback once it has been undone.
    /// </summary>
    /// <param name="callback">Called when the undo has finished.</param>
	public void Undo(Action callback)
	{
        // Only player-controlled commands touch the menu and upgrade stock, but the undo animation
        // runs for every command.
        if(player.isPlayer)
        {
            // Inform UI to restore command and prices
            InGameMenu ui = GameObject.FindWithTag("InGameMenu").GetComponent<InGameMenu>();
            if(ui)
                ui.OnUndoCommand(this);

            // Broadcast to anyone else before we start
            if (onUndo != null)
                onUndo(this);

            //Restore any upgrades used originally
            StartCoroutine(RestoreUpgrades(ui));
        }

        //Start animating the command's undo
		StartCoroutine(UndoSequence(callback));
	}
	
	// Undo the command and restore all state (where possible/applicable)
	protected virtual System.Collections.IEnumerator UndoSequence(System.Action callback)
	{
        //Wait one frame then start doing the actual undo
        yield return null;

        // The callback runs one frame after Undo, just before the GameObject is destroyed.
        if (callback != null)
        {
            callback();
        }

        //Destroy the command gameobject
        Destroy(gameObject);
	}

    /// <summary>
    /// Restores any used upgrades if the command is undone
    /// </summary>
    protected IEnumerator RestoreUpgrades(InGameMenu gameMenu)
    {
        if (m_UsedUpgrades != null && m_UsedUpgrades.Count > 0)
        {
            foreach(UpgradeFactory.UpgradeType t in m_UsedUpgrades)
            {
                //Add upgrades back to factory (and create them)
                bool newCreated = UpgradeFactory.Add(t, 1);
                // When Add reports a newly created upgrade, that upgrade is initialised as if at
                // level start. Existing upgrades only get their count raised.
                if (newCreated)
                {
                    Upgrade upgrade = UpgradeFactory.GetUpgrade(t);
                    if(upgrade != null)
                        upgrade.OnLevelStart();
                }
            }

            // The menu refreshes once, after every used upgrade has been counted back.
            if (gameMenu)
            {
                gameMenu.RestoreUpgrades(m_UsedUpgrades);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Register an upgrade being used by this command (used for undo)
    /// </summary>
    public void UpgradeUsed(UpgradeFactory.UpgradeType upgradeType)
    {
        m_UsedUpgrades.Add(upgradeType);
    }
}
