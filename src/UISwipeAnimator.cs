/*
 * Pressing the 1 key starts the required unlock animation's BeginAfter coroutine with no delay.
 */
using UnityEngine;

[RequireComponent(typeof(UISwipeActivator))]
[RequireComponent(typeof(UIAreaUnlockAnim))]
public class UISwipeAnimator : MonoBehaviour
{
	/// <summary>
	/// Looked up on each access, and RequireComponent keeps both components present.
	/// </summary>
	public UISwipeActivator activator { get { return GetComponent<UISwipeActivator>(); } }
	public UIAreaUnlockAnim anim { get { return GetComponent<UIAreaUnlockAnim>(); } }

	void Start()
	{
		
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			StartCoroutine(anim.BeginAfter(0f));
		}
	}
}
