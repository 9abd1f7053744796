// Stand-in for UnityEngine.LocationService, LocationInfo and LocationServiceStatus: the GPS fix the host sets.
namespace UnityEngine
{
	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude;
		public float longitude;
	}

	public class LocationService
	{
		LocationInfo m_Fix;

		public bool isEnabledByUser { get; set; }
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData { get { return status == LocationServiceStatus.Running ? m_Fix : default(LocationInfo); } }

		// Host: the device's position; it also turns location on in the settings.
		public void SetFix(float latitude, float longitude)
		{
			m_Fix.latitude = latitude;
			m_Fix.longitude = longitude;
			isEnabledByUser = true;
		}

		public void Start() { status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}
}
