/*
 * Marks a hint. m_AvailableFrom is the lowest progress index at which UIHintSystem may show it.
 */
using UnityEngine;

public class UIHint : MonoBehaviour 
{
	public int m_AvailableFrom = -1;
}
