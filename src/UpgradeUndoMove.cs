/*
 * Undo upgrade whose Execute asks the Recorder to undo the last recorded command when CanUndo
 * passes. One use is spent only if the player holds this upgrade and the undo succeeds.
 */
using UnityEngine;

public class UpgradeUndoMove : Upgrade {

	public UpgradeUndoMove()
	{
	}
	
	public override bool isLevelBased { get { return false; } }
	
	public override bool ShouldShowInGameIcon()
	{
		return false;
	}
	
	public static void Execute()
	{
		if (!CanUndo()) 
		{
			Debug.Log("Ignore Undo upgrade during command recording or play phase");
			return;
		}
		
		UpgradeUndoMove upgrade = UpgradeFactory.GetUpgrade(UpgradeFactory.UpgradeType.UndoMove) as UpgradeUndoMove;
		if (upgrade != null && Recorder.instance.UndoLastRecordedCommand()) {
			upgrade.DeductUse();
			upgrade.SetInUse(true);
		}
	}
	
	public static bool CanUndo() {
		Recorder recorder = Recorder.instance;
		// Undo is allowed only while recording on the player's turn, with no command selected, no
		// undo already running and at least one command to undo.
		if (!recorder.isRecording || recorder.selectedCommand != null ||
			!recorder.isPlayerTurn || recorder.isUndoing ||
				!recorder.HasCommandsToUndo()) {
			return false;
		}
		
		return true;
	}
}
