using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The host: plays the game from its intro with the game's log on the console. The intro (no splash
// images in branding/, so it does not wait) loads the menu; the first slot is made a profile and
// seated when nobody is; the lane is loaded, the tip prompt answered, and each pin count on the
// command line is a throw that knocks down that many standing pins. PlayerPrefs stay in prefs/
// next to the program, so the next run finds the profile and the high scores.
public static class Program
{
	public static int Main(string[] args)
	{
		string name = "PLAYER";
		var counts = new List<int>();
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--name") name = args[++i];
			else counts.Add(int.Parse(args[i]));
		PlayerPrefs.UseFolder(Path.Combine(AppContext.BaseDirectory, "prefs"));
		IntroScene.Register();
		MenuScene.Register();
		LaneScene.Register();
		Engine.LoadLevel(IntroScene.Name);

		Engine.Run(1);
		if (Application.loadedLevelName == IntroScene.Name) Host("tap the intro");
		Engine.SetMouse(Vector3.zero, Application.loadedLevelName == IntroScene.Name);
		bool menu = Engine.RunUntil(() => Application.loadedLevelName == MenuScene.Name, 5);
		Engine.SetMouse(Vector3.zero, false);
		if (!menu) return Fail("the intro did not load " + MenuScene.Name);
		Engine.Step();
		if (PlayerPrefs.GetInt("Player1On") == 0)
		{
			bool made = !PlayerPrefs.HasKey("User_1stName");
			Host("tap Name_Selection1");
			((UIButton)MenuScene.Slots[0].GetComponent(typeof(UIButton))).Tap();
			if (made)
			{
				Host("type " + name + ", tap Done");
				Engine.TypeText(name);
				Engine.Step();
				MenuScene.Done.Tap();
			}
			Engine.Step();
		}
		if (!MenuScene.Menu.ReadyBtn.active) return Fail("the menu seated nobody");

		Host("tap the lane " + LaneScene.Name);
		Engine.LoadLevel(LaneScene.Name);
		Engine.RunUntil(() => GameObject.Find("Confirm_Tutorial") || LanePlay.State == "Hold", 30, LanePlay.WaitStep);
		if (GameObject.Find("Confirm_Tutorial"))
		{
			Host("tips? tap SkipTut_Btn");
			LanePlay.Tap("SkipTut_Btn");
		}
		if (!LanePlay.WaitForBall()) return Fail("no ball came to the bowler");
		foreach (int n in counts)
		{
			if (LanePlay.State == "GameOver") break;
			Host("throw, " + n + " pins down");
			LanePlay.RollCount(n);
			if (LanePlay.State != "Hold" && LanePlay.State != "GameOver") return Fail("the throw did not end (" + LanePlay.State + ")");
		}

		bool over = LanePlay.State == "GameOver";
		Console.WriteLine();
		if (!over) Card(LaneScene.Card);
		else for (int i = 0; i < PlayerPrefs.GetInt("NumberPlayers"); i++) Card(LaneScene.EndCards[i]);
		if (!over) return Done();
		Engine.Run(3, LanePlay.WaitStep);
		LevelController level = LaneScene.Level;
		Console.WriteLine(level.EndGameName.Text + "  " + level.EndGameScore.Text + "  " + level.EndGameGPins.Text + "  " + level.EndGameStrikes.Text + "  " + level.EndGameSpares.Text);
		Host("tap FinalGameOver_Btn");
		LanePlay.Tap("FinalGameOver_Btn");
		Engine.Step();
		level.LocalHighScoreRef.SetAllTimeMode();
		LocalHighscore table = level.LocalHighScoreRef;
		Console.WriteLine();
		Console.WriteLine(table.TitleName.Text + " high scores (" + table.LaneSub.Text + ")");
		string[] names = Plain(table.NameField.Text), scores = Plain(table.ScoreField.Text);
		for (int i = 0; i < names.Length; i++) Console.WriteLine(string.Format("{0,-24}{1,5}", names[i], i < scores.Length ? scores[i] : ""));
		return Done();
	}

	// The run fails when a script threw (the loop logs it and goes on, as Unity does).
	static int Done() { return Engine.Exceptions.Count == 0 ? 0 : Fail(Engine.Exceptions.Count + " script exception(s), see the log"); }

	static int Fail(string why)
	{
		Console.Error.WriteLine("The example failed: " + why);
		return 1;
	}

	// What the host's hands do, among the game's log lines.
	static void Host(string action) { Console.WriteLine("> " + action); }

	// A score card: each frame's ball marks and its total, the name and the golden pins.
	static void Card(GameObject card)
	{
		string marks = "", totals = "";
		for (int f = 1; f <= 10; f++)
		{
			Transform frame = card.transform.Find("ScoreFrame_" + f);
			string m = "";
			for (int s = 1; s <= (f == 10 ? 3 : 2); s++) m += " " + Text(frame.Find("Set_" + s)).PadLeft(1);
			marks += "|" + m.PadRight(7);
			totals += "|" + Text(frame).PadLeft(6) + " ";
		}
		Console.WriteLine(Text(card.transform.Find("ScoreCardName")) + "  golden pins: " + Text(card.transform.Find("GoldPinTotal")));
		Console.WriteLine(marks + "|");
		Console.WriteLine(totals + "|");
	}

	static string Text(Component c) { return ((SpriteText)c.GetComponent(typeof(SpriteText))).Text; }

	// A table column's lines without their colour tags; the highlighted (newly placed) rows marked.
	static string[] Plain(string text)
	{
		text = text.Replace(Color.white.ToString(), "  ").Replace(Color.yellow.ToString(), "* ");
		return text.TrimEnd('\n').Split('\n');
	}
}
