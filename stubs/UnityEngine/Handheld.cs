// Stand-in for UnityEngine.Handheld: vibration and full-screen movies (which end at once) are printed.
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate()
		{
			System.Console.WriteLine("Vibrate");
		}

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			System.Console.WriteLine("Movie " + path);
			return true;
		}
	}
}
