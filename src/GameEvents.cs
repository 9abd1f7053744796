/*
 * Event hub for ball, player and command events: each On method wraps its argument in a new Args,
 * filling only the field that constructor sets, and raises the matching event only when it has
 * subscribers. All events share one Handler signature, so a handler must read the Args field its
 * event fills and expect the others to be null or zero. ResetEventHandlers drops all subscribers
 * at once.
 */
using UnityEngine;

public class GameEvents
{
	public class Args : System.EventArgs
	{
		public Player	player;
		public Player	other_player;
		public Collider	collider;
		public int      integer;
		public Command  command;
		
		public Args(Player p)
		{
			player = p;
		}
		
		public Args(Player p, Player p_other)
		{
			player = p;
			other_player = p_other;
		}
		
		public Args(Collider c)
		{
			collider = c;
		}

		public Args(int i)
		{
			integer = i;
		}

        public Args(Command c)
        {
            command = c;
        }

        /// <summary>
        /// Unity's bool conversion on each object makes unset or destroyed references print as
        /// "null"; integer is not included, and command is last in the argument list but second in
        /// the text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("player={0}, command={3}, other_player={1}, collider={2}", player ? player.gameObject.name : "null", other_player ? other_player.gameObject.name : "null", collider ? collider.gameObject.name : "null", command ? command.gameObject.name : "null");
        }
    }
	
	public delegate void Handler(Args args);
	
	public event Handler	onBallTriggerEnter;
	public event Handler	onBallTriggerExit;
	public event Handler	onShoot;
	public event Handler	onPassMade;
	public event Handler    onRunMade;
	public event Handler	onBallAttach;
	public event Handler    onGameFlowStateChange;
    public event Handler    onStartRecordCommand;
    public event Handler    onEndRecordCommand;
    public event Handler onStartPreviewCommand;
    public event Handler onEndPreviewCommand;
    public event Handler onTackleFail;

    /// <summary>
    /// Clears every event field, including subscribers whose objects never unsubscribed; assigning
    /// null works because these are field-like events set inside their own class.
    /// </summary>
    public void ResetEventHandlers()
	{
		onBallTriggerEnter = null;
		onBallTriggerExit = null;
		onShoot = null;
		onPassMade = null;
		onRunMade = null;
		onBallAttach = null;
        onGameFlowStateChange = null;
        onStartRecordCommand = null;
        onEndRecordCommand = null;
        onStartPreviewCommand = null;
        onEndPreviewCommand = null;
        onTackleFail = null;
    }
	
	public void OnShoot(Player shooter)
	{
		// The null check avoids a NullReferenceException when nothing is subscribed.
		if (onShoot != null) onShoot(new Args(shooter));
	}
	
	public void OnBallTriggerEnter(Collider trigger)
	{
		if (onBallTriggerEnter != null) onBallTriggerEnter(new Args(trigger));
	}
	
	public void OnBallTriggerExit(Collider trigger)
	{
		if (onBallTriggerExit != null) onBallTriggerExit(new Args(trigger));
	}
	
	public void OnPassMade(Player passer)
	{
		if (onPassMade != null) onPassMade(new Args(passer));
	}
	
	public void OnRunMade(Player runner) 
	{
		if (onRunMade != null) onRunMade(new Args(runner));
	}
	
	/// <summary>
	/// player is the new ball holder and other_player the previous one.
	/// </summary>
	public void OnBallAttach(Player player, Player previousPlayer)
	{
		if (onBallAttach != null) onBallAttach(new Args(player, previousPlayer));
	}
	
	public void OnGameFlowStateChange(int NewStateID)
	{
		// The new state's ID travels in Args.integer.
		if (onGameFlowStateChange != null) onGameFlowStateChange(new Args(NewStateID));
	}

	public void OnStartRecordCommand(Command command)
	{
		if (onStartRecordCommand != null) onStartRecordCommand(new Args(command));
	}

	public void OnEndRecordCommand(Command command)
	{
		if (onEndRecordCommand != null) onEndRecordCommand(new Args(command));
	}

	public void OnStartPreviewCommand(Command command)
	{
		if (onStartPreviewCommand != null) onStartPreviewCommand(new Args(command));
	}

	public void OnEndPreviewCommand(Command command)
	{
		if (onEndPreviewCommand != null) onEndPreviewCommand(new Args(command));
	}

	public void OnTackleFail(Command command)
	{
		if (onTackleFail != null) onTackleFail(new Args(command));
	}
}
