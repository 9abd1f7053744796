// Stand-in for Prime31's FacebookManager: the Facebook plug-in's events.
using System;

namespace Prime31
{
	public static class FacebookManager
	{
		/// <summary>
		/// Only loginFailedEvent is raised here; the plug-in raises each from its native callbacks.
		/// </summary>
		public static event Action<P31Error> dialogFailedEvent;
		public static event Action<P31Error> shareDialogFailedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;

		// Engine.Reset: no listeners.
		internal static void Reset()
		{
			dialogFailedEvent = shareDialogFailedEvent = loginFailedEvent = null;
			reauthorizationSucceededEvent = null;
			dialogCompletedWithUrlEvent = null;
		}

		internal static void LoginFailed(P31Error error)
		{
			if (loginFailedEvent != null)
				loginFailedEvent(error);
		}
	}
}
