/*
 * Drives one command button in the HUD, showing how many of its command type are left according to
 * Recorder.instance. Init sets the count, hiding the label and icon when it is negative and
 * deactivating the button when it is zero. StartRecord highlights the icon and stores the count,
 * and EndRecord compares the new count with it to pick the end or cancel animation, running the
 * expire sequence when none are left. Undo restores the button with one more use.
 */
using UnityEngine;
using System.Collections;

public class CommandTool : MonoBehaviour
{
	public UILabel			m_CountLabel;
	public UISprite			m_Icon;
	public Color			m_SelectedColour;
	public Color			m_DisabledColour;
	public UISprite			m_ExpireFX;

	public AudioClip		m_ExpireSFX;
		
	private int				m_NumCommands;
	private Color			m_OriginalColour;
	private Command 		m_CommandType;
	
	public Command commandType 
	{
		get { return m_CommandType; }
	}
	
	public int numLeft
	{
		get { return GetNumLeft(m_CommandType); }
	}
	
	private void Start()
	{
	}

    private void Update()
    {
    }
	
	public void Init(Command commandType)
	{
		m_CommandType				= commandType;
		
		int numLeft					= this.numLeft;
		
		m_CountLabel.text			= numLeft.ToString();

		m_ExpireFX.enabled			= false;

        // Negative and zero counts are treated differently: a negative count keeps the button
        // active with its label and icon hidden, and zero deactivates it.
        if (numLeft < 0)
		{
			m_CountLabel.enabled		= false;
			m_Icon.enabled				= false;
		}
		
		else if(numLeft == 0)
			{ gameObject.SetActiveRecursively(false); }
	}

	public void StartRecord(Command command)
	{
		Highlight(true);
		
		// Stored so EndRecord can tell whether a command was actually used.
		m_NumCommands = GetNumLeft(command);
		
		animation.Play("CommandToolStartRecord");
	}
	
	public void EndRecord(Command command)
	{
		Highlight(false);
		
		int numLeft 					= GetNumLeft(command);
		if(numLeft <= 0)
			{ StartCoroutine(Expire()); }
		
		// A count that has dropped, e.g. from 3 to 2, plays the end animation; an unchanged count
		// means the recording was cancelled.
		if(numLeft < m_NumCommands)
			{ animation.Play("CommandToolEndRecord"); }
		
		else
			{ animation.Play("CommandToolCancelRecord"); }
		
		m_CountLabel.text 				= numLeft.ToString();
	}
	
	public void OnUndoCommand(Command command)
	{
		// Shows the count plus one, the value the button displays for the command being undone.
		m_NumCommands 					= GetNumLeft(command) + 1;
		gameObject.SetActiveRecursively(true);
		m_ExpireFX.enabled				= false;
		
		if(m_CountLabel)
		{
			m_CountLabel.color 			= Color.white;
            m_CountLabel.text           = m_NumCommands.ToString();
			m_CountLabel.enabled		= true;
		}
				
		if(m_Icon)
		{
			m_Icon.color 				= m_OriginalColour;
			m_Icon.enabled				= true;
		}
	}
	
	private void Highlight(bool state)
	{
		if(m_Icon)
		{
			if (state)
			{
				// The colour is saved only when highlighting, so un-highlighting or undo restores
				// the colour from the last StartRecord.
				m_OriginalColour 		= m_Icon.color;
				m_Icon.color 			= m_SelectedColour;
			}
			else
				{ m_Icon.color 			= m_OriginalColour; }
		}
	}
	
	private void DisableIcon(bool hideCount)
	{
		if(m_CountLabel)
		{
			m_CountLabel.color 		= Color.gray;
			
			if(hideCount)
				{ m_CountLabel.enabled = false; }
		}
				
		if(m_Icon)
			{ m_Icon.color = m_DisabledColour; }
	}
	
	/// <summary>
	/// Waits 0.3 seconds, swaps the icon and count for the expire effect and sound, then
	/// deactivates the button 0.2 seconds later.
	/// </summary>
	private IEnumerator Expire()
	{
		yield return new WaitForSeconds(.3f);

		m_CountLabel.enabled = false;
		m_Icon.enabled = false;
		m_ExpireFX.enabled = true;
		
		NGUITools.PlaySound(m_ExpireSFX);
		
		yield return new WaitForSeconds(.2f);
		gameObject.SetActiveRecursively(false);
	}
	
	private int GetNumLeft(Command command)
	{
		return Recorder.instance.CommandsLeft(command);
	}
}
