// Stand-in for UnityEngine.TrailRenderer: a Renderer that can be switched on and off.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
	}
}
