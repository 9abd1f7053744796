/*
 * Sets every animation state on this object's Animation component to m_Speed at Start.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimSpeed : MonoBehaviour {
	public float m_Speed = 0.5f;
	// Use this for initialization
	void Start () {
		foreach (AnimationState state in animation) {
			state.speed = m_Speed;
		}
	}
}
