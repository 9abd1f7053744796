// Not a Prime31 type: runs the plug-in stand-ins' answers on the next frame, as a device's callbacks would arrive.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	internal class P31Later : Component
	{
		static P31Later g_Runner;
		static readonly List<Action> g_Answers = new List<Action>();

		internal static void Run(Action answer)
		{
			if (!g_Runner)
			{
				g_Answers.Clear();
				GameObject go = new GameObject("_Prime31");
				UnityEngine.Object.DontDestroyOnLoad(go);
				g_Runner = go.AddComponent<P31Later>();
			}
			g_Answers.Add(answer);
		}

		internal override void EngineUpdate(float dt)
		{
			Action[] due = g_Answers.ToArray();
			g_Answers.Clear();
			foreach (Action a in due)
				Engine.Safe(a);
		}
	}
}
