// Stand-in for UnityEngine.ExecuteInEditMode: an editor flag; nothing at run time.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute {}
}
