using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene; the engine stand-in's state is static.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		EngineHost.NewScene();
	}

	protected static T Add<T>(string name = "Object", Component parent = null) where T : Component => Scenes.Add<T>(name, parent);

	protected static void Frames(int count, float frameTime = 0.1f) => EngineHost.Step(frameTime, count);

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + ", got " + actual);
	}

	/// <summary>What the action logs.</summary>
	protected static string Log(Action action)
	{
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}
}
