using UnityEngine;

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
		Panel("Players_Panel");
		GameObject entry = Panel("NameEntry_Panel");
		GameObject stats = Panel("Stats_Panel");
		Panels.BringIn("Players_Panel");
		UIBtnChangePanel done = (UIBtnChangePanel)Child("Done", entry).AddComponent(typeof(UIBtnChangePanel));
		done.panel = "Players_Panel";
		Done = Button(done, Menu, "InitPlayerSelection");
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
			Button((UIButton)go.AddComponent(typeof(UIButton)), slot, "SelectForGame");
			Button((UIButton)Child("Stats", go).AddComponent(typeof(UIButton)), slot, "ShowStats");
		}
		Menu.NameSelections = Slots;
	}

	static GameObject Child(string name, GameObject parent)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	// An object that is drawn (a renderer), and tapped when it has a collider.
	static GameObject Drawn(string name, GameObject parent, bool tapped = false)
	{
		GameObject go = Child(name, parent);
		go.AddComponent(typeof(MeshRenderer));
		if (tapped) go.AddComponent(typeof(Collider));
		return go;
	}

	static SpriteText Text(string name, GameObject parent) { return (SpriteText)Drawn(name, parent).AddComponent(typeof(SpriteText)); }

	static GameObject Panel(string name)
	{
		GameObject go = Child(name, Panels.gameObject);
		go.AddComponent(typeof(UIPanel));
		go.active = false;
		return go;
	}

	static UIButton Button(UIButton button, MonoBehaviour target, string method)
	{
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		return button;
	}
}
