// Stand-in for UnityEngine.SystemInfo: what the device offers; the host may change the sensors.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		// The same hex id on every run on this machine.
		public static string deviceUniqueIdentifier { get; } =
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();

		public static bool supportsGyroscope { get; set; }
		public static bool supportsAccelerometer { get; set; }
	}
}
