using System;
using System.IO;
using UnityEngine;

// The host: keeps the game's PlayerPrefs next to the program, registers the lane and loads it.
public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.UseFolder(Path.Combine(AppContext.BaseDirectory, "prefs"));
		LaneScene.Register();
		Engine.LoadLevel(LaneScene.Name);
		Engine.Run(1);
	}
}
