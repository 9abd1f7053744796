// Stand-in for UnityEngine.CollisionFlags: where a CharacterController.Move touched something.
namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Below = 4 }
}
