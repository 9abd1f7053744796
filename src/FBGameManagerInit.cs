using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Holds scene references to the UI root and the two level data assets.
/// </summary>
public class FBGameManagerInit : MonoBehaviour {
	
	public UIRoot uiRoot;
	public TextAsset levels;
	public TextAsset jsonLevels;
	
	// the button and what action to run when it is clicked
	private IDictionary<UIButton, System.Action> buttons;
	
	private void Awake()
	{
	}
}
