// Stand-in for UnityEngine.Screen: the display size and settings, 960x640 landscape.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 960;
		public static int height { get; } = 640;
		public static ScreenOrientation orientation { get; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
