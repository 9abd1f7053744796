// Stand-in for UnityEngine.MonoBehaviour: the script life cycle, messages found by reflection, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_EngineAwake, m_EngineLive, m_EngineStarted;

		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name, most derived first, private and inherited ones included.
		static MethodInfo[] Methods(Type type, string name)
		{
			if (!s_Methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
							list.Add(m);
				s_Methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		// Calls the method with the value when it takes one that fits, else with no argument; a returned IEnumerator
		// runs as a coroutine. False when the script has no such method.
		internal bool Call(string name, object value = null)
		{
			MethodInfo[] methods = Methods(GetType(), name);
			MethodInfo pick = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					pick = m;
					break;
				}
				if (ps.Length == 0 && pick == null)
					pick = m;
			}
			if (pick == null)
				return false;
			try
			{
				object r = pick.Invoke(this, pick.GetParameters().Length == 1 ? new object[] { value } : null);
				if (r is IEnumerator e)
					StartCoroutine(e);
			}
			catch (Exception ex)
			{
				Engine.Report(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
			}
			return true;
		}

		internal override void Refresh()
		{
			if (Engine.s_Suspend > 0 || m_Destroyed)
				return;
			if (!m_EngineAwake && gameObject.activeInHierarchy)
			{
				m_EngineAwake = true;
				Call("Awake");
			}
			bool live = m_EngineEnabled && !m_Destroyed && gameObject.activeInHierarchy;
			if (live != m_EngineLive)
			{
				m_EngineLive = live;
				Call(live ? "OnEnable" : "OnDisable");
			}
			if (!gameObject.activeInHierarchy)
				StopAllCoroutines();
		}

		internal override void Unload()
		{
			if (m_EngineLive)
			{
				m_EngineLive = false;
				Call("OnDisable");
			}
			StopAllCoroutines();
			if (m_EngineAwake)
				Call("OnDestroy");
		}

		public static void print(object message) { Debug.Log(message); }

		// Runs the routine up to its first yield at once; the engine resumes it once per frame after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			Engine.s_Coroutines.Add(co);
			co.Resume();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			foreach (MethodInfo m in Methods(GetType(), methodName))
				if (m.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
				{
					Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, null));
					if (co != null)
						co.m_Name = methodName;
					return co;
				}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.s_Coroutines)
				if (ReferenceEquals(co.m_Owner, this) && co.m_Name == methodName)
					co.m_Done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.s_Coroutines)
				if (ReferenceEquals(co.m_Owner, this))
					co.m_Done = true;
		}
	}
}
