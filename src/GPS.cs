using UnityEngine;

/// <summary>
/// The device's position, from the location service, which starts on the first question.
/// </summary>
public static class GPS
{
	public struct Location
	{
		public float longitude;
		public float latitude;
	}
	
	public static bool HasValidLocation()
	{
		if (Input.location.status == LocationServiceStatus.Stopped)
		{
			Input.location.Start();
		}
		return Input.location.status == LocationServiceStatus.Running;
	}
	
	public static Location CurrentLocation()
	{
		LocationInfo fix = Input.location.lastData;
		Location location;
		location.longitude = fix.longitude;
		location.latitude = fix.latitude;
		return location;
	}
}
