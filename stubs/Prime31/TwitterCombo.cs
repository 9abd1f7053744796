// Stand-in for Prime31's TwitterCombo: login and status posts, answered on the next frame. The login fails
// unless a test sets signInAs.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class TwitterCombo
	{
		// Only a test sets this: the user name the login dialog signs in with (null: the login fails).
		public static string signInAs;

		static string g_User;
		static int g_Posts;

		// Engine.Reset: nobody signs in, nobody is logged in, nothing posted.
		internal static void Reset()
		{
			signInAs = null;
			g_User = null;
			g_Posts = 0;
		}

		public static void init(string consumerKey, string consumerSecret)
		{
			Debug.Log("Twitter: init");
		}

		public static bool isLoggedIn()
		{
			return g_User != null;
		}

		public static void showLoginDialog()
		{
			string user = signInAs;
			P31Later.Run(() =>
			{
				g_User = user;
				if (user != null)
					TwitterManager.LoginSucceeded(user);
				else
					TwitterManager.LoginFailed("Not signed in to Twitter.");
			});
		}

		public static void logout()
		{
			g_User = null;
		}

		public static void postStatusUpdate(string status)
		{
			postStatusUpdate(status, null);
		}

		public static void postStatusUpdate(string status, string pathToImage)
		{
			if (g_User == null)
			{
				P31Later.Run(() => TwitterManager.RequestDidFail("Not logged in to Twitter."));
				return;
			}
			string id = (++g_Posts).ToString();
			Debug.Log("Twitter: " + g_User + " posted " + id + ": \"" + status + "\"" + (pathToImage != null ? " with " + pathToImage : ""));
			P31Later.Run(() => TwitterManager.RequestDidFinish(new Dictionary<string, object> { { "id", id }, { "text", status } }));
		}
	}
}
