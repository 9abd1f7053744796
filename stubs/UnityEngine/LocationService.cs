// Stand-in for UnityEngine.LocationService, LocationInfo and LocationServiceStatus: the GPS fix the host sets.
namespace UnityEngine
{
	public enum LocationServiceStatus { Stopped, Initializing, Running }

	public struct LocationInfo
	{
		public float latitude;
		public float longitude;
	}

	public class LocationService
	{
		LocationInfo m_Fix;
		bool m_Started;

		public bool isEnabledByUser { get; set; }
		// Started, it waits for the host's fix.
		public LocationServiceStatus status
		{
			get { return !m_Started ? LocationServiceStatus.Stopped : isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Initializing; }
		}
		public LocationInfo lastData { get { return status == LocationServiceStatus.Running ? m_Fix : default(LocationInfo); } }

		// Host: the device's position; it also turns location on in the settings.
		public void SetFix(float latitude, float longitude)
		{
			m_Fix.latitude = latitude;
			m_Fix.longitude = longitude;
			isEnabledByUser = true;
		}

		public void Start() { m_Started = true; }
	}
}
