// Stand-in for UnityEngine.Time: a fixed 1/30 s frame; scaled time honours timeScale, real time does not.
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameStep = 1f / 30f;
		internal static double s_Time, s_Real;

		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)s_Time; } }
		public static float realtimeSinceStartup { get { return (float)s_Real; } }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }

		internal static void Reset()
		{
			s_Time = s_Real = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
