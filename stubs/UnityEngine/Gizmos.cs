// Stand-in for UnityEngine.Gizmos: editor debug drawing, which has nowhere to draw here.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size) {}
	}
}
