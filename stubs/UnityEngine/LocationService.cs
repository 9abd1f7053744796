// Stand-in for UnityEngine.LocationService, LocationInfo and LocationServiceStatus: the GPS fix the host sets.
namespace UnityEngine
{
	public enum LocationServiceStatus { Stopped, Running }

	public struct LocationInfo
	{
		public float latitude;
		public float longitude;
	}

	public class LocationService
	{
		LocationInfo m_Fix;
		bool m_Started;

		public LocationServiceStatus status { get { return m_Started ? LocationServiceStatus.Running : LocationServiceStatus.Stopped; } }
		public LocationInfo lastData { get { return status == LocationServiceStatus.Running ? m_Fix : default(LocationInfo); } }

		// Host: the device's position.
		public void SetFix(float latitude, float longitude)
		{
			m_Fix.latitude = latitude;
			m_Fix.longitude = longitude;
		}

		public void Start() { m_Started = true; }
	}
}
