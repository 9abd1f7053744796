/*
 * Works like EventButton but has its own static onClick event, so energy clicks are heard
 * separately.
 */
using System;
using UnityEngine;

public class EventEnergy : EventBase
{
	public static event Action<string> onClick = delegate { };

	void OnClick()
	{
		onClick(eventName);
	}
}
