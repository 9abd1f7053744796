// Stand-in for UnityEngine.AndroidJavaClass: a Java class; UnityPlayer.currentActivity is the game's activity.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) {}

		/// <summary>
		/// Only UnityPlayer.currentActivity resolves here; Unity reads any static field through
		/// JNI.
		/// </summary>
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
				return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			throw new Exception("java.lang.NoSuchFieldError: " + m_ClassName + "." + fieldName);
		}
	}
}
