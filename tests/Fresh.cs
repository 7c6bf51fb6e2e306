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

	/// <summary>A fresh world as the intro's first start leaves it (defaults, data file), player 1's last
	/// ball Classic Red and the given golden pins; the menu loaded and the pro shop brought in, its first-visit
	/// custom-ball info closed.</summary>
	public static void Shop(int pins)
	{
		World();
		Engine.BuildScene(IntroScene.Build);
		PlayerPrefs.SetString("User_1stLastBall", "BowlingBall_17");
		PlayerPrefs.SetInt("skPinsEarned", pins);
		MenuScene.Register();
		Engine.LoadLevel(MenuScene.Name);
		Engine.Step();
		Taps("ProShop", "CloseFirstTimeCustomDialog");
	}

	/// <summary>Taps the buttons of these methods, each named after its method with "_Btn".</summary>
	public static void Taps(params string[] methods) { foreach (string m in methods) LanePlay.Tap(m + "_Btn"); }
}
