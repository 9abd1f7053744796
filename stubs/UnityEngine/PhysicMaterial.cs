// Stand-in for UnityEngine.PhysicMaterial: a placeholder a collider can hold.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
	}
}
