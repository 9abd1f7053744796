/*
 * Shows a floating count over the target of a command just recorded, for one base command type set
 * in m_CommandType. It listens for the end-of-record event, and only a CommandTarget whose result
 * is Done shows the labels, with the count before and after use. While the animation plays it
 * follows its world point every frame, then hides itself.
 */
using UnityEngine;

public class CommandToolEndRecord : MonoBehaviour 
{
	public UILabel				m_CountLabel;
	public UILabel				m_CountLabelAfter;
	public UISprite				m_Icon;
	public Command.BaseType		m_CommandType; 
	
	private	Vector3				m_CommandPosition;
	private bool				m_Enabled;
	
	private void Start()
	{
		FBGameManager.instance.events.onEndRecordCommand += OnEndRecordCommand;
		SetEnabled(false);
	}
	
	private void Update()
	{
		if(m_Enabled)
		{
			UpdatePosition();
			m_CountLabel.MarkAsChanged();

			if (!animation.isPlaying)
			{
				SetEnabled(false);
			}
		}
	}

	private void UpdatePosition()
	{
		// Projects the world point through the game camera to screen space, then back through the
		// UI camera at that camera's depth.
		Vector3 screenPos 				= Camera.mainCamera.WorldToScreenPoint(m_CommandPosition);		
		Vector3 newLocalPos 			= UICamera.mainCamera.ScreenToWorldPoint(screenPos);
		newLocalPos.z 					= UICamera.mainCamera.transform.position.z;
		transform.position				= newLocalPos;
	}

	private void OnEndRecordCommand(GameEvents.Args args)
	{
		if(args.command.baseType == m_CommandType)
		{
			CommandTarget commandTarget 			= args.command as CommandTarget;

			if(commandTarget != null)
			{
				Command.RecordResult recordResult 	= commandTarget.m_Result;
				
				if (recordResult == Command.RecordResult.Done)
				{
					m_CommandPosition 				= commandTarget.targetPosition + 2.0f * Vector3.up;
					
					UpdatePosition();
					
					int commandCount 				= Recorder.instance.CommandsLeft(commandTarget);
					// The count read here already excludes the new command, so the first label
					// adds one back: 2 left shows 3, then 2.
					m_CountLabel.text 				= (commandCount + 1).ToString();
					m_CountLabelAfter.text			= commandCount.ToString();
					
					SetEnabled(true);
					animation.Play();
				}
			}
		}
	}

	private void SetEnabled(bool state)
	{
		m_CountLabel.enabled		= state;
		m_CountLabelAfter.enabled	= state;
		m_Icon.enabled				= state;
		m_Enabled					= state;
	}
}
