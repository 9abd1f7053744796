// Stand-in for Prime31's FacebookCombo: the Facebook session. Not signed in, unless a test sets signedIn.
using UnityEngine;

namespace Prime31
{
	public static class FacebookCombo
	{
		// Only a test sets this: the player is signed in to Facebook.
		public static bool signedIn;

		public static void init()
		{
			Debug.Log("Facebook: init (" + (signedIn ? "signed in" : "not signed in") + ")");
		}
	}
}
