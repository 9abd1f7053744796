using UnityEngine;

/// <summary>
/// Samples the device attitude about 30 times a second from the gyroscope, else compass with
/// accelerometer, else mouse, and Get returns the last sample.
/// </summary>
public class FineOrientation : MonoBehaviour 
{
	#region MonoBehaviour
	
	/// <summary>
	/// Static, so all instances share one gyroscope handle, and enabling or disabling it affects
	/// every one of them.
	/// </summary>
	static Gyroscope m_Gyro;
	
	void Update() {
	}
	#endregion
	
	#region Properties
	static bool m_GyroAvailable = false;
	Quaternion m_RotFix = Quaternion.identity;
	Vector3 m_Centre;
	bool m_AccelAvailable;
	Vector3 m_CompassReading;
	Vector3 m_GravReading;
	Quaternion m_Attitude;
	
	float m_Sensitivity = 0.2f; // mouse look sensitivity
	
	//================================================================================
	// Apply low-pass or amplitude based low-pass filters to the raw input
	
	float m_ALPHA_COMP = 0.5f; // This controls the low-pass for the compass input
	float m_ALPHA_GRAV = 0.15f; // This controls the low-pass for the gravity vector input.
	/// <summary>
	/// Evaluates to 2 - 2·cos(1°), about 0.0003, so nearly any compass change takes the raised
	/// alpha.
	/// </summary>
	float m_AMPLITUDE_COMP = 2.0f - (2.0f * Mathf.Cos(Mathf.PI / 180.0f));
	// This defines the maximum 'amplitude' from input to feedback vector for the compass (found by experiment).
	#endregion
	
	#region Methods
	
	public Quaternion Get() { return m_Attitude; }
	
	public void Start()
	{
		//The Camera Parent is rotating it, and the camera resting inside it.
		
		Transform currParent = transform.parent;
		// The new parent takes the camera's place under the old parent, so the fixed orientation
		// tilt sits on the parent, apart from the camera's own rotation.
		GameObject camParent = new GameObject("camParent");
		camParent.transform.position = transform.position;
		transform.parent = camParent.transform;
		camParent.transform.parent = currParent;
		
		// Only LandscapeLeft and Portrait get a tilt; other orientations leave the parent
		// unrotated and m_RotFix at identity.
		if(Screen.orientation == ScreenOrientation.LandscapeLeft)
		{
			camParent.transform.eulerAngles = new Vector3(90, 90, 0);
		}
		else if(Screen.orientation == ScreenOrientation.Portrait)
		{
			camParent.transform.eulerAngles = new Vector3(90, 180, 0);
		}
		
		#region rotFix:
		if(Screen.orientation == ScreenOrientation.LandscapeLeft)
		{
			// 0.7071 is sin 45°, so this is a 90° turn about z; (0,0,1,0) below is 180°.
			m_RotFix = new Quaternion(0, 0, 0.7071f, 0.7071f);
		}
		else if(Screen.orientation == ScreenOrientation.Portrait)
		{
			m_RotFix = new Quaternion(0, 0, 1, 0);
		}
		#endregion
		
		Debug.Log("==| " + Quaternion.Euler(90,-90,0));
		
		if(m_Gyro == null)
		{
			m_GyroAvailable = SystemInfo.supportsGyroscope;
		}
		if(m_GyroAvailable)
		{
			Debug.Log("Turning on gyro");
			if(m_Gyro == null)
			{
				m_Gyro = Input.gyro;
			}
			m_Gyro.enabled = true;
			// Gyroscope attitude needs an extra 90° turn about z on top of the screen fix.
			m_RotFix = Quaternion.Euler(0, 0, 90) * m_RotFix;
		}
		
		m_AccelAvailable = SystemInfo.supportsAccelerometer;
		// The compass is only a fallback, so it stays off when a gyroscope exists.
		m_AccelAvailable &= !m_GyroAvailable;
		
		if(m_AccelAvailable)
		{
			// b) Accelerometer + compass
			Input.compass.enabled = true;
		}
		
		// c) Mouse - always available
		m_Centre = new Vector3(Screen.width/2f, Screen.height/2f, 0);

		// Get returns identity until the first sample, one interval after Start.
		m_Attitude = Quaternion.identity; // Default
		StartCoroutine(UpdateAttitude(1f/30f)); // 30 updates per second
	}
	
	
	
	public void OnDestroy()  // Shutdown properly
	{
		// Sampling stops before the sensors are switched off.
		StopAllCoroutines();
		if(m_GyroAvailable)
			m_Gyro.enabled = false;
		
		if(m_AccelAvailable)
			Input.compass.enabled = false;
	}
	
	/// Apply low-pass filter to input vector.
	Vector3 LowPassFilter(Vector3 input, Vector3 feedback, float alpha)
	{
		// Alpha 1 returns the input unchanged; alpha 0 keeps the feedback.
		return alpha * input + (1.0f-alpha) * feedback;
	}
	/// Apply amplitude-based low-pass filter to input vector.
	Vector3 AmplitudeLowPassFilter(Vector3 input, Vector3 feedback, float alpha, float amplitude)
	{
		float dist = Vector3.Distance(input, feedback);
		if(dist <= amplitude)
			return LowPassFilter(input, feedback, alpha);
		
		// Example: alpha 0.5, distance 0.5, amplitude 0.0003 gives about 0.75. The clamp keeps the
		// result between feedback and input.
		float amplAlpha = alpha * (1.0f + dist - amplitude);
		amplAlpha = Mathf.Clamp(amplAlpha, 0.0f, 1.0f);
		return LowPassFilter(input, feedback, amplAlpha);
	}
	
	Quaternion Correct(Quaternion q)
	{
		// Order matters: the left factor turns in world space, m_RotFix in device space.
		return Quaternion.Euler(90, -90, 0) * q * (m_RotFix);
	}
	
	#region UpdateAttitude 
	
	/// Get current device attitude.
	System.Collections.IEnumerator UpdateAttitude(float interval)
	{
		// Readings start as zero vectors, so the first compass sample passes almost unfiltered and
		// the first gravity sample, scaled by 0.15, is renormalised to full length.
		while(true)
		{ 
			yield return new WaitForSeconds(interval);
			if(m_GyroAvailable)
			{
				m_Attitude = Correct(m_Gyro.attitude);
			}
			else if(m_AccelAvailable)
			{
				// Gyroscope is not available.
				// Try using compass.
				// Get current compass direction.
				m_CompassReading = AmplitudeLowPassFilter(Input.compass.rawVector.normalized,
				                                        m_CompassReading,
				                                        m_ALPHA_COMP,
				                                        m_AMPLITUDE_COMP).normalized;
				
				// Get current acceleration.
				m_GravReading = LowPassFilter(Input.acceleration.normalized,
				                            m_GravReading,
				                            m_ALPHA_GRAV).normalized;
				
				// Form system axes from these direction vectors.
				Vector3 east = Vector3.Cross(m_CompassReading, m_GravReading).normalized;
				// Each cross product is normalised, since the two readings need not be
				// perpendicular.
				Vector3 north = Vector3.Cross(m_GravReading, east).normalized;
				
				// We take the inverse of gravity to get a vector pointing towards the zenith.
				// Default is North: 
				m_Attitude = Quaternion.Euler(180, 0, 0) * RotationMatToQuaternion(east, -m_GravReading, north) * m_RotFix;
			}
			else
			{
				// Use mouse look instead.
				Vector3 pos = Input.mousePosition;
				// Measured from the centre taken at Start, so a later resize moves the rest
				// position.
				Vector3 off = pos - m_Centre;
				float hf = m_Sensitivity * off.x;
				float vf = m_Sensitivity * off.y;
				// 0.2° per pixel: 100 px right gives yaw 200°, 50 px up gives pitch -10°, tilting
				// the view upward.
				m_Attitude = Quaternion.Euler(-vf, 180 + hf, 0);
			}
		}
	}
	#endregion
	
	/// Convert input rotation matrix to a quaternion.
	Quaternion RotationMatToQuaternion(Vector3 row1, Vector3 row2, Vector3 row3)
	{
		Quaternion q = Quaternion.identity;
		
		float r11 = row1.x;
		float r12 = row1.y;
		float r13 = row1.z;
		float r21 = row2.x;
		float r22 = row2.y;
		float r23 = row2.z;
		float r31 = row3.x;
		float r32 = row3.y;
		float r33 = row3.z;
		
		// This form needs 1 + r11 - r22 - r33 above zero; near zero the factor grows without
		// bound.
		float root = Mathf.Sqrt(1f + r11 - r22 - r33);
		float factor = 0.5f / root;
		
		q.w = (r32 - r23) * factor;
		q.x = 0.5f * root;
		q.y = (r12 + r21) * factor;
		q.z = (r31 + r13) * factor;
		
		return q;
	}
	#endregion
}
