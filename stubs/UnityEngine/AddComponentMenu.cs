// Stand-in for UnityEngine.AddComponentMenu: an editor menu entry; nothing at run time.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) {}
	}
}
