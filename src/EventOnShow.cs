/*
 * Raises the static onShow event with eventName when an OnShow message reaches this component.
 */
using System;
using UnityEngine;

public class EventOnShow : EventBase
{
	public static event Action<string> onShow = delegate { };

	void OnShow()
	{
		onShow(eventName);
	}
}
