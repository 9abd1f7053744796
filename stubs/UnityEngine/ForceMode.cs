// Stand-in for UnityEngine.ForceMode: how Rigidbody.AddForce applies its vector.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5 }
}
