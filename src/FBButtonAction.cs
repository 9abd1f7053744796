/*
 * Lets other code attach a parameterless callback that runs when the button is clicked.
 */
using System;
using UnityEngine;

public class FBButtonAction : MonoBehaviour
{
	public delegate void Action();
	public Action action;

	void OnClick()
	{
		action();
	}
}
