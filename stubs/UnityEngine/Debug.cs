// Stand-in for UnityEngine.Debug: one line on standard output per message.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		/// <summary>
		/// Both DrawLine overloads draw nothing here; Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
	}
}
