// Stand-in for UnityEngine.RequireComponent: AddComponent adds the named component first when it is missing.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type;

		public RequireComponent(Type t) { m_Type = t; }
	}
}
