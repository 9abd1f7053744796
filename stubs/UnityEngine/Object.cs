// Stand-in for UnityEngine.Object: names, the engine's null test, end-of-frame Destroy, Instantiate by copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static implicit operator bool(Object o) { return !Dead(o); }

		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b))
				return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!Dead(obj))
				Engine.s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is not null)
				go.m_Keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Every live component of that type on an object that is active in the hierarchy.
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched, so asking for GameObject gives an empty array here,
			// unlike Unity, which returns the active game objects.
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (type.IsInstanceOfType(c) && !c.m_Destroyed)
							found.Add(c);
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, null, default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			// Only game objects and components can be copied in this stub: for any other original,
			// such as a Material, source is null and CloneTree throws a NullReferenceException,
			// while Unity copies it.
			if (Dead(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			GameObject clone;
			Engine.s_Suspend++;
			try
			{
				clone = CloneTree(source, null, map, pairs);
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = position ?? source.transform.position;
				clone.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
				foreach (Component[] p in pairs)
					CopyFields(p[0], p[1], p[0].GetType(), typeof(Component), map, 0);
			}
			finally
			{
				Engine.s_Suspend--;
			}
			foreach (Component[] p in pairs)
				Engine.Safe(p[1].EngineOnCloned);
			Engine.RefreshTree(clone);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component[]> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_Active = source.m_Active;
			Transform t = go.transform, st = source.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent is not null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
				pairs.Add(new Component[] { c, n });
			}
			foreach (Transform child in st.m_Children)
				CloneTree(child.gameObject, t, map, pairs);
			return go;
		}

		static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Copies every instance field declared below `stop`, except the engine's own script state and event handlers.
		static void CopyFields(object src, object dst, Type t, Type stop, Dictionary<object, object> map, int depth)
		{
			// Private fields without [SerializeField] are copied here too. A field whose type is
			// not a list, a one-dimensional array or a [Serializable] class, such as a Dictionary,
			// is shared with the original. Unity's Instantiate copies only serialized data.
			for (; t is not null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.DeclaringType != typeof(MonoBehaviour) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(dst, Remap(f.GetValue(src), map, depth));
		}

		// References into the cloned hierarchy point at the clone; arrays, lists and [Serializable] game data are copied.
		static object Remap(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out object n) ? n : o;
			Type t = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				Array c = (Array)a.Clone();
				Type et = t.GetElementType();
				if (!et.IsPrimitive && !et.IsEnum && !(et.IsValueType && et.Namespace == "UnityEngine"))
					for (int i = 0; i < c.Length; i++)
						c.SetValue(Remap(c.GetValue(i), map, depth), i);
				return c;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					l.Add(Remap(e, map, depth));
				return l;
			}
			if (depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum
				&& (t.Namespace == null || !t.Namespace.StartsWith("System") && t.Namespace != "UnityEngine"))
			{
				object c = s_MemberwiseClone.Invoke(v, null);
				CopyFields(v, c, t, null, map, depth + 1);
				return c;
			}
			return v;
		}
	}
}
