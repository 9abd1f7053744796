/*
 * When executed during the player's own recording turn, replaces any command the ball carrier
 * recorded this turn with a shot at their goal. It then finishes recording and spends a use. It is
 * not level-based and shows no in-game icon.
 */
using UnityEngine;

public class UpgradeCompleteLevel : Upgrade
{
	public override bool isLevelBased
	{
		get{ return false; }
	}

	public override void OnLevelStart()
	{
	}
	
	void OnGameFlowStateChange( GameEvents.Args args )
	{
		GameFlow.State state = (GameFlow.State)args.integer;
		if ( state == GameFlow.State.Record )
		{
			Execute();
		}
	}

	public static void Execute()
	{
		Recorder recorder = Recorder.instance;
		if ( !recorder.isRecording || recorder.selectedCommand != null || !recorder.isPlayerTurn || recorder.isUndoing )
		{
			Debug.Log("Ignore Super Complete upgrade during command recording or play phase");
			return;
		}
		
		// Only a Player holding the ball can take the shot, otherwise nothing changes.
		Player player = Ball.instance.GetAttachedCharacter() as Player;
		if ( player )
		{
			Vector3 position = player.goal.transform.position;
			if ( recorder.PlayerRecordedCommandThisTurn(player) )
			{
				// This turn's command is removed and its object destroyed, so the shot is the
				// player's only command.
				Command command = player.RemoveLastCommand();
				GameObject.Destroy(command.gameObject);	
			}	
			
			CommandShoot shoot = CommandShoot.Make(player, position, 1);
			shoot.useUpgradeFX = true;
			player.AddCommand(shoot);
			
			recorder.FinishRecording();
			
			Upgrade upgrade = UpgradeFactory.GetUpgrade( UpgradeFactory.UpgradeType.CompleteLevel );
			// The use is spent only if the factory holds this upgrade.
			if ( upgrade != null )
			{
				upgrade.DeductUse();
				upgrade.SetInUse(true);
			}
			
			FBGameManager.instance.SetUpgradesUsed();
		}
	}

	public override bool ShouldShowInGameIcon()
	{
		return false;
	}
}
