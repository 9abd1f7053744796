// Stand-in for UnityEngine.LayerMask: the project's layer names and numbers.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_Names = { "", "", "", "", "", "", "", "", "Characters", "Goal", "Pitch" };

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(s_Names, layerName);
		}
	}
}
