// Runs the game as the host does: in this process (same calls as the host) or as a new host process.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestHost : IDisposable
{
	public readonly string saveDir;
	public readonly GameHost host = new GameHost();
	readonly StringWriter m_Out = new StringWriter();
	readonly TextWriter m_OldOut = Console.Out;
	readonly bool m_Own;

	// A new save folder, or the given one (a later run of the same player).
	public TestHost(string save = null)
	{
		m_Own = save == null;
		saveDir = save ?? Directory.CreateTempSubdirectory("game-test").FullName;
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
		ResetGameStatics();
		Console.SetOut(m_Out);
	}

	// Loads the scene and carries out the actions; returns what was printed.
	public string Run(string scene, params string[] actions)
	{
		host.Start(scene);
		return Do(actions);
	}

	public string Do(params string[] actions)
	{
		foreach (string a in actions)
			host.Do(a);
		Assert.Empty(Engine.exceptions);
		return m_Out.ToString();
	}

	// The game keeps state in static fields (singletons, caches, first-start flags): each test starts as a new
	// process would, with every static field of the game's classes back at its initial value.
	static void ResetGameStatics()
	{
		Engine.Reset();
		foreach (Type type in typeof(FBGameManager).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters)
				continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			if (type.TypeInitializer != null)
			{
				// Reflection will not run a type initializer twice; a call from emitted code does.
				DynamicMethod rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, typeof(TestHost).Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
		// A dropped game manager's finalizer clears the singleton: it runs now, not in the middle of the next test.
		GC.Collect();
		GC.WaitForPendingFinalizers();
	}

	public void Dispose()
	{
		Console.SetOut(m_OldOut);
		Engine.Reset();
		if (m_Own)
			Directory.Delete(saveDir, true);
	}

	// A new host process with this save folder, fed the actions on standard input; returns its output.
	public string RunProcess(string scene, params string[] actions)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + " " + scene)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		start.Environment["GAME_SAVE_DIR"] = saveDir;
		using (Process p = Process.Start(start))
		{
			foreach (string a in actions.Append("quit"))
				p.StandardInput.WriteLine(a);
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			Assert.DoesNotContain("Error: ", output);
			return output;
		}
	}
}
