// Stand-in for Prime31's Facebook: posts that answer on the next frame; without a session the login fails.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class Facebook
	{
		public static Facebook instance { get; } = new Facebook();

		int m_Posts;

		public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
		{
			Post("\"" + message + "\" " + link + " (" + linkName + ", " + caption + ", " + linkToImage + ")", completionHandler);
		}

		public void postImage(byte[] image, string message, Action<string, object> completionHandler)
		{
			Post("\"" + message + "\" with an image of " + image.Length + " bytes", completionHandler);
		}

		void Post(string what, Action<string, object> completionHandler)
		{
			if (!FacebookCombo.signedIn)
			{
				P31Later.Run(() => FacebookManager.LoginFailed(new P31Error { message = "Not signed in to Facebook." }));
				return;
			}
			// The id in each answer is this stub's running count of posts, not a post id from
			// Facebook.
			string id = (++m_Posts).ToString();
			Debug.Log("Facebook: posted " + id + ": " + what);
			P31Later.Run(() => completionHandler(null, new Dictionary<string, object> { { "id", id } }));
		}
	}
}
