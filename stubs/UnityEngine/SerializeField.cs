// Stand-in for UnityEngine.SerializeField: marks an inspector field; Instantiate copies every field anyway.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}
}
