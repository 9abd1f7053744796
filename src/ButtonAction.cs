/*
 * Invokes whatever delegate was assigned to action when OnClick is called on it.
 */
using UnityEngine;

public class ButtonAction : MonoBehaviour {
	public delegate void Action();

	public Action action;

	private void OnClick() {
		action();
	}
}
