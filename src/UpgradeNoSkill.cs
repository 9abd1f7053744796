/*
 * Marks itself in use while an upgraded command is being recorded or previewed, and clears that
 * mark when the recording or preview ends.
 */
using UnityEngine;

public class UpgradeNoSkill : Upgrade {
		
	public UpgradeNoSkill()
	{
		
	}
	
	public override void OnLevelStart()
	{
		FBGameManager.instance.events.onStartRecordCommand += OnStartRecordCommand;
		FBGameManager.instance.events.onEndRecordCommand += OnEndRecordCommand;
		// Previews reuse the record handlers, so they toggle the in-use state the same way
		// recording does.
		FBGameManager.instance.events.onStartPreviewCommand += OnStartRecordCommand;
		FBGameManager.instance.events.onEndPreviewCommand += OnEndRecordCommand;
	}
	
	void OnStartRecordCommand( GameEvents.Args args )
	{
		if ( Recorder.instance.IsUpgradedCommand(args.command) )
		{
			SetInUse(true);
		}
	}
	
	void OnEndRecordCommand( GameEvents.Args args )
	{
		if ( Recorder.instance.IsUpgradedCommand(args.command) )
		{
			SetInUse(false);
		}
	}
}
