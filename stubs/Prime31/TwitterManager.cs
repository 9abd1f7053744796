// Stand-in for Prime31's TwitterManager: the Twitter plug-in's events.
using System;

namespace Prime31
{
	public static class TwitterManager
	{
		public static event Action<string> loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<object> requestDidFinishEvent;
		public static event Action<string> requestDidFailEvent;
		/// <summary>
		/// Nothing here raises this event; the plug-in raises it when its tweet sheet closes.
		/// </summary>
		public static event Action<bool> tweetSheetCompletedEvent;

		// Engine.Reset: no listeners.
		internal static void Reset()
		{
			loginSucceededEvent = loginFailedEvent = requestDidFailEvent = null;
			requestDidFinishEvent = null;
			tweetSheetCompletedEvent = null;
		}

		internal static void LoginSucceeded(string username) { if (loginSucceededEvent != null) loginSucceededEvent(username); }
		internal static void LoginFailed(string error) { if (loginFailedEvent != null) loginFailedEvent(error); }
		internal static void RequestDidFinish(object result) { if (requestDidFinishEvent != null) requestDidFinishEvent(result); }
		internal static void RequestDidFail(string error) { if (requestDidFailEvent != null) requestDidFailEvent(error); }
	}
}
