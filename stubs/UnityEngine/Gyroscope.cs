// Stand-in for UnityEngine.Gyroscope: the device attitude the host sets; identity while off.
namespace UnityEngine
{
	public class Gyroscope
	{
		Quaternion m_Attitude = Quaternion.identity;

		public bool enabled { get; set; }
		public Quaternion attitude { get { return enabled ? m_Attitude : Quaternion.identity; } set { m_Attitude = value; } }
	}
}
