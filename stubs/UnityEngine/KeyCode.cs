// Stand-in for UnityEngine.KeyCode: the keys the game and the host use (Escape is Android's back key).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
		Alpha1 = 49,
		Mouse0 = 323, Mouse1
	}
}
