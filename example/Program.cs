using System;
using System.IO;
using UnityEngine;

// The host: keeps the game's PlayerPrefs next to the program, registers the lane and loads it, with
// one player seated when the menu has seated none.
public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.UseFolder(Path.Combine(AppContext.BaseDirectory, "prefs"));
		if (PlayerPrefs.GetInt("NumberPlayers") == 0) LaneScene.SeatPlayers(false, "Player");
		LaneScene.Register();
		Engine.LoadLevel(LaneScene.Name);
		LanePlay.WaitForBall();
	}
}
