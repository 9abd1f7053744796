// Runs the game as the host does: in this process (same calls as the host) or as a new host process.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestHost : IDisposable
{
	public readonly string saveDir;
	public readonly GameHost host = new GameHost();
	readonly StringWriter m_Out = new StringWriter();
	readonly TextWriter m_OldOut = Console.Out;

	// A new save folder, or the given one (a later run of the same player).
	public TestHost(string save = null)
	{
		saveDir = save ?? Directory.CreateTempSubdirectory("game-test").FullName;
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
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

	public void Dispose()
	{
		Console.SetOut(m_OldOut);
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
