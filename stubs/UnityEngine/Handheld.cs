// Stand-in for UnityEngine.Handheld: vibration is counted and full-screen movies end at once; both are printed.
namespace UnityEngine
{
	public static class Handheld
	{
		public static int vibrations { get; private set; }
		public static string lastMovie { get; private set; }

		public static void Vibrate()
		{
			vibrations++;
			System.Console.WriteLine("Vibrate");
		}

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			lastMovie = path;
			System.Console.WriteLine("Movie " + path);
			return true;
		}
	}
}
