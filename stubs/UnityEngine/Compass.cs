// Stand-in for UnityEngine.Compass: the magnetic field vector the host sets; zero while off.
namespace UnityEngine
{
	public class Compass
	{
		Vector3 m_RawVector;

		public bool enabled { get; set; }
		public Vector3 rawVector { get { return enabled ? m_RawVector : Vector3.zero; } set { m_RawVector = value; } }
	}
}
