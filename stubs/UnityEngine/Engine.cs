// The engine's main loop and object registry, driven by the host and the tests (not a Unity type).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		// Exceptions thrown by game scripts; each is also printed as "Error: <exception>".
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		internal static int s_Suspend;
		internal static bool s_InFrame;
		static double s_FixedTime;

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e);
		}

		internal static void Safe(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		// Destroys every object (kept ones too) without messages; starts time, scenes, PlayerPrefs, GUI, Input, Random and the
		// other stand-ins' state afresh, as a new process has them.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_Suspend = 0;
			s_InFrame = false;
			s_FixedTime = 0;
			Time.Reset();
			Application.Reset();
			PlayerPrefs.s_Data = null;
			GUI.Reset();
			Input.Reset();
			Physics.Reset();
			Random.seed = 0;
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			SystemInfo.supportsGyroscope = SystemInfo.supportsAccelerometer = false;
			// The plug-in stand-ins' own state: not signed in, no listeners, nothing asked for, pressed or held.
			Prime31.FacebookCombo.signedIn = false;
			Prime31.FacebookManager.Reset();
			Prime31.TwitterCombo.Reset();
			Prime31.TwitterManager.Reset();
			GooglePlayDownloader.fetchRequests = 0;
			UICamera.Reset();
			UIItemSlot.Reset();
			exceptions.Clear();
		}

		// One frame: time, fixed steps, Start, Update, coroutines, EngineUpdate, LateUpdate, OnGUI, destroys, scene loads.
		public static void Frame()
		{
			s_InFrame = true;
			try
			{
				Time.frameCount++;
				Time.s_Real += Time.FrameStep;
				float dt = Time.FrameStep * Time.timeScale;
				Time.s_Time += dt;
				s_FixedTime += dt;
				float step = Time.fixedDeltaTime;
				Time.deltaTime = step;
				while (s_FixedTime >= step - 1e-6)
				{
					s_FixedTime -= step;
					Each("FixedUpdate");
					foreach (Component c in Components())
						if (c.Ticks)
							Safe(() => c.EngineFixedUpdate(step));
					Safe(() => Physics.EngineStep(step));
				}
				Time.deltaTime = dt;
				foreach (MonoBehaviour mb in Scripts())
					if (mb.m_EngineLive && !mb.m_EngineStarted && !mb.m_Destroyed)
					{
						mb.m_EngineStarted = true;
						mb.Call("Start");
					}
				Each("Update");
				foreach (Coroutine co in s_Coroutines.ToArray())
					if (co.m_Frame != Time.frameCount)
						co.Resume();
				s_Coroutines.RemoveAll(co => co.m_Done);
				foreach (Component c in Components())
					if (c.Ticks)
						Safe(() => c.EngineUpdate(dt));
				Each("LateUpdate");
				Each("OnGUI");
				DestroyDue();
			}
			finally
			{
				s_InFrame = false;
			}
			Application.RunPendingLoad();
		}

		internal static void DestroyDue()
		{
			for (int i = 0; i < s_Destroys.Count; i++)
				if (s_Destroys[i].Value <= Time.s_Time + 1e-6)
				{
					Object o = s_Destroys[i].Key;
					s_Destroys.RemoveAt(i--);
					DestroyNow(o);
				}
		}

		// Runs frames until that much unscaled time has passed.
		public static void Advance(float seconds)
		{
			double end = Time.s_Real + seconds - 1e-6;
			while (Time.s_Real < end)
				Frame();
		}

		public static void Quit()
		{
			SendAll("OnApplicationQuit", null);
			// As the engine does on quit, every object is destroyed (OnDisable, OnDestroy).
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent is null)
					DestroyNow(go);
			PlayerPrefs.Save();
		}

		public static void Pause(bool paused) { SendAll("OnApplicationPause", paused); }

		static List<Component> Components()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in s_Objects.ToArray())
				if (go.activeInHierarchy)
					list.AddRange(go.m_Components);
			return list;
		}

		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in Components())
				if (c is MonoBehaviour mb)
					list.Add(mb);
			return list;
		}

		// A per-frame message to every started, enabled script on an active object.
		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.m_EngineStarted && mb.m_EngineLive && !mb.m_Destroyed)
					mb.Call(message);
		}

		internal static void SendAll(string message, object value)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.m_Destroyed)
					mb.Call(message, value);
		}

		static void Tree(Transform t, List<GameObject> list)
		{
			list.Add(t.m_GameObject);
			foreach (Transform c in t.m_Children)
				Tree(c, list);
		}

		// Runs the change, then Awake/OnEnable/OnDisable on every object under `root` whose active state changed.
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> list = new List<GameObject>();
			Tree(root.transform, list);
			bool[] was = list.ConvertAll(g => g.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < list.Count; i++)
				if (list[i].activeInHierarchy != was[i])
					foreach (Component c in list[i].m_Components.ToArray())
						c.Refresh();
		}

		internal static void RefreshTree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Tree(root.transform, list);
			foreach (GameObject go in list)
				foreach (Component c in go.m_Components.ToArray())
					c.Refresh();
		}

		internal static void MakeAsset(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Tree(root.transform, list);
			foreach (GameObject go in list)
			{
				go.m_Asset = true;
				s_Objects.Remove(go);
			}
		}

		// Destroys now: OnDisable/OnDestroy on a component, or on everything under a GameObject, which leaves its parent.
		internal static void DestroyNow(Object o)
		{
			if (o.m_Destroyed)
				return;
			if (o is GameObject root)
			{
				List<GameObject> list = new List<GameObject>();
				Tree(root.transform, list);
				foreach (GameObject go in list)
					foreach (Component c in go.m_Components.ToArray())
						c.Unload();
				root.transform.m_Parent?.m_Children.Remove(root.transform);
				foreach (GameObject go in list)
				{
					go.m_Destroyed = true;
					foreach (Component c in go.m_Components)
						c.m_Destroyed = true;
				}
				s_Objects.RemoveAll(g => g.m_Destroyed);
			}
			else if (o is Component c && !(c is Transform))
			{
				c.Unload();
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
			}
		}
	}
}
