/*
 * Base for UI event components: eventName is m_EventName, or the GameObject's name when that field
 * is null or empty.
 */
using UnityEngine;


public class EventBase : MonoBehaviour {

	public string m_EventName = string.Empty;

	public string eventName { get { return string.IsNullOrEmpty(m_EventName) ? gameObject.name : m_EventName; }}
}
