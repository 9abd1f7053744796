// Stand-in for UnityEngine.KeyCode: the keys the game and the host use (Escape is Android's back key).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}
}
