// Stand-in for UnityEngine.Texture: the size of an image (no pixels are drawn).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
