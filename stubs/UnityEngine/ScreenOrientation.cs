// Stand-in for UnityEngine.ScreenOrientation.
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait, LandscapeLeft }
}
