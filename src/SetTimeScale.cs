/*
 * Sets Unity's global time scale to m_Speed once at Start.
 */
using UnityEngine;

public class SetTimeScale : MonoBehaviour
{
	public float m_Speed = 1.0f;
	
	void Start ()
	{
		Time.timeScale = m_Speed;
	}
}
