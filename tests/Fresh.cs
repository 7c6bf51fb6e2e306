using System.Collections.Generic;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine is static: every test starts from an empty world, a fresh PlayerPrefs folder and a
/// repeatable Random, with the log kept for the test to read.</summary>
static class Fresh
{
	public static readonly List<string> Log = new List<string>();

	public static void World()
	{
		Engine.Reset();
		PlayerPrefs.UseFolder(Path.Combine(Path.GetTempPath(), "bowling-tests", Path.GetRandomFileName()));
		UnityEngine.Random.InitState(1);
		Log.Clear();
		Debug.Sink = Log.Add;
	}

	/// <summary>A fresh world with the players seated and the lane loaded, as the menu leaves it.</summary>
	public static void Lane(bool tips, params string[] names)
	{
		World();
		LaneScene.SeatPlayers(tips, names);
		LaneScene.Register();
		Engine.LoadLevel(LaneScene.Name);
	}
}
