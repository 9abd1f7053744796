// Stand-in for UnityEngine.Input: keys, mouse, touches and sensors, as the host sets them between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		class Key { public bool held; public int downFrame = -2, upFrame = -2; }

		static readonly Dictionary<KeyCode, Key> s_Keys = new Dictionary<KeyCode, Key>();
		static Touch[] s_Touches = new Touch[0];
		static int s_TouchFrame;

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static Gyroscope gyro { get; private set; } = new Gyroscope();
		public static Compass compass { get; private set; } = new Compass();
		public static LocationService location { get; private set; } = new LocationService();

		// Engine.Reset: nothing pressed or touched, pointer at the origin, sensors off.
		internal static void Reset()
		{
			s_Keys.Clear();
			s_Touches = new Touch[0];
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			gyro = new Gyroscope();
			compass = new Compass();
			location = new LocationService();
		}

		// A change made before a frame is that frame's edge.
		internal static bool IsThisFrame(int stamp) { return stamp + 1 == Time.frameCount; }

		// Host: press (down true) or release a key; mouse buttons are KeyCode.Mouse0 and Mouse1.
		public static void SetKey(KeyCode key, bool down)
		{
			Key k;
			if (!s_Keys.TryGetValue(key, out k))
				s_Keys[key] = k = new Key();
			if (k.held == down)
				return;
			k.held = down;
			if (down)
				k.downFrame = Time.frameCount;
			else
				k.upFrame = Time.frameCount;
		}

		// Host: the pointer and the state of the left mouse button.
		public static void SetMouse(Vector3 position, bool down)
		{
			mousePosition = position;
			SetKey(KeyCode.Mouse0, down);
		}

		// Host: the fingers on the screen in the next frame.
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = touches;
			s_TouchFrame = Time.frameCount;
		}

		public static bool GetKey(KeyCode key) { Key k; return s_Keys.TryGetValue(key, out k) && k.held; }
		public static bool GetKeyDown(KeyCode key) { Key k; return s_Keys.TryGetValue(key, out k) && IsThisFrame(k.downFrame); }
		public static bool GetKeyUp(KeyCode key) { Key k; return s_Keys.TryGetValue(key, out k) && IsThisFrame(k.upFrame); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

		// The default input buttons: Fire1 and Fire2 are mouse buttons 0 and 1.
		static KeyCode Button(string buttonName)
		{
			switch (buttonName)
			{
			case "Fire1": return KeyCode.Mouse0;
			case "Fire2": return KeyCode.Mouse1;
			}
			throw new ArgumentException("Input Button " + buttonName + " is not setup.");
		}

		public static bool GetButton(string buttonName) { return GetKey(Button(buttonName)); }
		public static bool GetButtonDown(string buttonName) { return GetKeyDown(Button(buttonName)); }
		public static bool GetButtonUp(string buttonName) { return GetKeyUp(Button(buttonName)); }

		public static bool anyKey
		{
			get
			{
				foreach (Key k in s_Keys.Values)
					if (k.held)
						return true;
				return touches.Length > 0;
			}
		}

		public static Touch[] touches
		{
			get { return Time.frameCount <= s_TouchFrame + 1 ? (Touch[])s_Touches.Clone() : new Touch[0]; }
		}
	}
}
