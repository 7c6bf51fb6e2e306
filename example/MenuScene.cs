using UnityEngine;
using static SceneParts;

/// <summary>
/// The main menu "Main_Menu" as the host builds it in place of Unity's scene file: Main_Menu with the
/// ten profile slots (each a NameSelect with its name, average and checkbox, a tap on the slot
/// selecting it for a game and a Stats button on it), the name entry, the ready button, the stats
/// texts and the panels they bring in.
/// </summary>
public static class MenuScene
{
	public const string Name = "Main_Menu";

	public static Main_Menu Menu;
	public static NameSelect[] Slots;
	public static UIPanelManager Panels;
	// The name entry panel's Done button, back to the players' panel.
	public static UIButton Done;

	public static void Register() { Engine.RegisterScene(Name, Build); }

	public static void Build()
	{
		Menu = (Main_Menu)new GameObject("Main_Menu").AddComponent(typeof(Main_Menu));
		Panels = Menu.PanelMgr = (UIPanelManager)new GameObject("Panels").AddComponent(typeof(UIPanelManager));
		Panel("Players_Panel", Panels.gameObject);
		GameObject entry = Panel("NameEntry_Panel", Panels.gameObject);
		GameObject stats = Panel("Stats_Panel", Panels.gameObject);
		Panels.BringIn("Players_Panel");
		UIBtnChangePanel done = Wire<UIBtnChangePanel>(Obj("Done", entry), Menu, "InitPlayerSelection");
		done.panel = "Players_Panel";
		Done = done;
		Menu.NameEntry = (NameEntry)new GameObject("NameEntry").AddComponent(typeof(NameEntry));
		Menu.NameEntry.NameTextField = (DynamicFontSizeSpriteText)Drawn("NameText", entry).AddComponent(typeof(DynamicFontSizeSpriteText));
		Menu.ReadyBtn = new GameObject("ReadyBtn");
		Menu.StatsName = Text("StatsName", stats);
		Menu.StatsAverage = Text("StatsAverage", stats);
		Menu.StatsHighScore = Text("StatsHighScore", stats);
		Menu.StatsGamesPlayed = Text("StatsGamesPlayed", stats);
		Menu.StatsGPAverage = Text("StatsGPAverage", stats);
		Menu.StatsGPHigh = Text("StatsGPHigh", stats);
		Slots = new NameSelect[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject go = Drawn("Name_Selection" + (i + 1), null, true);
			NameSelect slot = Slots[i] = (NameSelect)go.AddComponent(typeof(NameSelect));
			slot.Menu = Menu;
			slot.Name = Text("Name", go);
			slot.Score = Text("Score", go);
			slot.CheckBox = (UIStateToggleBtn)Drawn("CheckBox", go, true).AddComponent(typeof(UIStateToggleBtn));
			Wire<UIButton>(go, slot, "SelectForGame");
			Button("Stats", go, slot, "ShowStats");
		}
		Menu.NameSelections = Slots;
	}
}
