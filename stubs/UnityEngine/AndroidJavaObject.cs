// Stand-in for UnityEngine.AndroidJavaObject: the device's Java side. Calls are printed; the activity's billing and
// sign-in methods answer unpaid and not signed in, later in the frame, through UnitySendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Activity method -> the message it sends back and its argument.
		static readonly Dictionary<string, string[]> s_Replies = new Dictionary<string, string[]>
		{
			{ "unityInit", new[] { "OnInitComplete", "" } },
			{ "unityCallOnSceneLoad", new[] { "OnInitComplete", "" } },
			{ "unityPurchase", new[] { "OnPurchaseComplete", "not paid" } },
			{ "unityCallSdkPurchase", new[] { "OnPurchaseComplete", "1" } },
			{ "unityCallSdkLogin", new[] { "OnLoginComplete", "-1" } },
		};

		protected readonly string m_ClassName;

		public AndroidJavaObject(string className) { m_ClassName = className; }

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("Java " + m_ClassName + "." + methodName + "(" + string.Join(", ", args) + ")");
			string[] reply;
			if (s_Replies.TryGetValue(methodName, out reply))
				JavaReplies.Post(reply[0], reply[1]);
		}
	}

	// UnitySendMessage for the Java side: each message goes to every active object in the engine's update pass.
	class JavaReplies : Component
	{
		static JavaReplies s_Instance;
		readonly List<string[]> m_Queue = new List<string[]>();

		internal static void Post(string method, string message)
		{
			if (!s_Instance)
			{
				GameObject go = new GameObject("UnityPlayer");
				Object.DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<JavaReplies>();
			}
			s_Instance.m_Queue.Add(new[] { method, message });
		}

		internal override void EngineUpdate(float dt)
		{
			string[][] due = m_Queue.ToArray();
			m_Queue.Clear();
			foreach (string[] m in due)
				foreach (Transform t in FindObjectsOfType(typeof(Transform)))
					t.gameObject.SendMessage(m[0], m[1], SendMessageOptions.DontRequireReceiver);
		}
	}
}
