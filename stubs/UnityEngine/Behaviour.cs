// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_EngineEnabled = true;

		public bool enabled
		{
			get { return m_EngineEnabled; }
			set
			{
				if (m_EngineEnabled == value)
					return;
				m_EngineEnabled = value;
				Refresh();
			}
		}
	}
}
