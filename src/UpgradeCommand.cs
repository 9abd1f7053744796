/*
 * Upgrade tied to commands of type T: level start subscribes to the record start and end events,
 * and expiry unsubscribes. When a matching command starts recording, the upgrade is marked in use
 * if uses remain and OnStart agrees. When that command ends with a Done result, the upgrade is
 * recorded on the command and a use is deducted. In-use is cleared either way.
 */
using UnityEngine;

public class UpgradeCommand<T> : Upgrade where T : Command
{
	public override void OnLevelStart()
	{
		FBGameManager.instance.events.onStartRecordCommand += OnStartRecordCommand;
		FBGameManager.instance.events.onEndRecordCommand += OnEndRecordCommand;
	}

	public override void OnExpired()
	{
		FBGameManager.instance.events.onStartRecordCommand -= OnStartRecordCommand;
		FBGameManager.instance.events.onEndRecordCommand -= OnEndRecordCommand;
	}

	void OnStartRecordCommand( GameEvents.Args args )
	{
		T command = args.command as T;
		if ( command != null && stillHasUses && OnStart(command) )
		{
			SetInUse(true);
		}
	}

	void OnEndRecordCommand( GameEvents.Args args )
	{
		T command = args.command as T;

		// Only commands that marked the upgrade in use are counted.
		if ( command != null && m_InUse )
		{
			if ( command.m_Result == Command.RecordResult.Done )
			{
				command.UpgradeUsed( upgradeType );

				DeductUse();
			}
			
			SetInUse(false);
		}
	}

	void OnStartPreviewCommand( GameEvents.Args args )
	{
		T command = args.command as T;
		if ( command != null )
		{
			SetInUse(true);
		}
	}
	
	void OnEndPreviewCommand( GameEvents.Args args )
	{
		T command = args.command as T;
		
		if ( command != null )
		{
			SetInUse(false);
		}
	}

	//return true to use
	protected virtual bool OnStart( T command )
	{
		return true;
	}
}
