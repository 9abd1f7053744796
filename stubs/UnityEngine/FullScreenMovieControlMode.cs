// Stand-in for UnityEngine.FullScreenMovieControlMode.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { CancelOnInput }
}
