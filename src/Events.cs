/*
 * Event delegate and argument types, plus an empty ResetEventHandlers that GameManager calls
 * before each scene load.
 */
using System;

public class Events
{
	public delegate void Handler(Args args);

	public Events()
	{

	}

	public void ResetEventHandlers()
	{

	}

	public class Args : EventArgs
	{
		public Args()
		{
		}
	}
}
