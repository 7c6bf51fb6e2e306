using UnityEngine;
using Xunit;

public class MenuTests
{
	Main_Menu menu;
	NameSelect[] slots;
	UIPanelManager mgr;
	UIButton done;

	static GameObject Drawn(string name)
	{
		var go = new GameObject(name);
		go.AddComponent(typeof(MeshRenderer));
		go.AddComponent(typeof(Collider));
		return go;
	}

	static T Text<T>(string name) where T : SpriteText { return (T)Drawn(name).AddComponent(typeof(T)); }

	static GameObject Panel(UIPanelManager mgr, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = mgr.transform;
		go.AddComponent(typeof(UIPanel));
		go.active = false;
		return go;
	}

	static void Tap(Component c) { ((UIButton)c.GetComponent(typeof(UIButton))).Tap(); }

	// The Main_Menu scene's objects with profiles of the given names in slots 1 to n.
	void Scene(params string[] profiles)
	{
		Fresh.World();
		for (int i = 0; i < profiles.Length; i++) PlayerPrefs.SetString("User_" + (i + 1) + "stName", profiles[i]);
		PlayerPrefs.SetInt("User_1stScoreAverage", 123);
		PlayerPrefs.SetInt("User_1stHighScore", 201);
		Engine.BuildScene(() =>
		{
			menu = (Main_Menu)new GameObject("Main_Menu").AddComponent(typeof(Main_Menu));
			mgr = (UIPanelManager)new GameObject("Panels").AddComponent(typeof(UIPanelManager));
			Panel(mgr, "Players_Panel");
			var entryPanel = Panel(mgr, "NameEntry_Panel");
			Panel(mgr, "Stats_Panel");
			mgr.BringIn("Players_Panel");
			var d = new GameObject("Done");
			d.transform.parent = entryPanel.transform;
			var change = (UIBtnChangePanel)d.AddComponent(typeof(UIBtnChangePanel));
			change.panel = "Players_Panel";
			change.scriptWithMethodToInvoke = menu;
			change.methodToInvoke = "InitPlayerSelection";
			done = change;
			menu.PanelMgr = mgr;
			menu.NameEntry = (NameEntry)new GameObject("NameEntry").AddComponent(typeof(NameEntry));
			menu.NameEntry.NameTextField = Text<DynamicFontSizeSpriteText>("NameText");
			menu.ReadyBtn = new GameObject("ReadyBtn");
			menu.StatsName = Text<SpriteText>("StatsName");
			menu.StatsAverage = Text<SpriteText>("StatsAverage");
			menu.StatsHighScore = Text<SpriteText>("StatsHighScore");
			menu.StatsGamesPlayed = Text<SpriteText>("StatsGamesPlayed");
			menu.StatsGPAverage = Text<SpriteText>("StatsGPAverage");
			menu.StatsGPHigh = Text<SpriteText>("StatsGPHigh");
			slots = new NameSelect[5];
			for (int i = 0; i < 5; i++)
			{
				var go = Drawn("Name_Selection" + (i + 1));
				var s = slots[i] = (NameSelect)go.AddComponent(typeof(NameSelect));
				s.Menu = menu;
				s.Name = Text<SpriteText>("Name");
				s.Score = Text<SpriteText>("Score");
				s.CheckBox = (UIStateToggleBtn)Drawn("CheckBox").AddComponent(typeof(UIStateToggleBtn));
				var select = (UIButton)go.AddComponent(typeof(UIButton));
				select.scriptWithMethodToInvoke = s;
				select.methodToInvoke = "SelectForGame";
				var stats = (UIButton)new GameObject("Stats").AddComponent(typeof(UIButton));
				stats.transform.parent = go.transform;
				stats.scriptWithMethodToInvoke = s;
				stats.methodToInvoke = "ShowStats";
			}
			menu.NameSelections = slots;
		});
		Engine.Step();
	}

	[Fact]
	public void TapOnAnEmptySlotMakesAProfileAndTheTypedNameIsCutToTen()
	{
		Scene();
		Assert.Equal("ADD PLAYER", slots[0].Name.Text);
		Tap(slots[0]);
		Assert.True(PlayerPrefs.HasKey("User_1stName"));
		Assert.Equal("NameEntry_Panel", mgr.CurrentPanel.name);
		Engine.TypeText("Bartholomew");
		Engine.Step();
		Assert.Equal("Bartholome", menu.NameEntry.NameTextField.Text);
		done.Tap();
		Assert.Equal("Players_Panel", mgr.CurrentPanel.name);
		Assert.Equal("Bartholome", slots[0].Name.Text);
		Assert.Equal(1, PlayerPrefs.GetInt("Player1On"));
	}

	[Fact]
	public void TwoSelectionsTakeSeatsOneAndTwo()
	{
		Scene("Ann", "Bob");
		Assert.False(menu.ReadyBtn.active);
		Tap(slots[1]);
		Tap(slots[0]);
		Engine.Step();
		Assert.Equal(2, PlayerPrefs.GetInt("Player1On"));
		Assert.Equal(1, PlayerPrefs.GetInt("Player2On"));
		Assert.Equal(2, PlayerPrefs.GetInt("NumberPlayers"));
		Assert.Equal(1, slots[0].CheckBox.StateNum);
		Assert.True(menu.ReadyBtn.active);
	}

	[Fact]
	public void DroppingSeatOneMovesSeatTwoUp()
	{
		Scene("Ann", "Bob");
		Tap(slots[0]);
		Tap(slots[1]);
		Tap(slots[0]);
		Engine.Step();
		Assert.Equal(2, PlayerPrefs.GetInt("Player1On"));
		Assert.Equal(0, PlayerPrefs.GetInt("Player2On"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumberPlayers"));
		Assert.Equal(0, slots[0].CheckBox.StateNum);
		Tap(slots[1]);
		Engine.Step();
		Assert.Equal(0, PlayerPrefs.GetInt("NumberPlayers"));
		Assert.False(menu.ReadyBtn.active);
	}

	[Fact]
	public void AFifthSelectionIsRefused()
	{
		Scene("Ann", "Bob", "Cy", "Di", "Ed");
		for (int i = 0; i < 4; i++) Tap(slots[i]);
		Engine.Step();
		Assert.Equal(4, PlayerPrefs.GetInt("NumberPlayers"));
		Assert.False(slots[4].collider.enabled);
		Assert.True(slots[3].collider.enabled);
		Tap(slots[4]);
		Assert.Equal(0, slots[4].CheckBox.StateNum);
		Assert.Equal(4, PlayerPrefs.GetInt("Player4On"));
	}

	[Fact]
	public void StatsShowTheProfilesAverageAndHighScore()
	{
		Scene("Ann");
		Tap(slots[0].transform.Find("Stats"));
		Engine.Step();
		Assert.True(menu.StatsOpen);
		Assert.Equal("Ann", menu.StatsName.Text);
		Assert.Equal("123", menu.StatsAverage.Text);
		Assert.Equal("201", menu.StatsHighScore.Text);
	}
}
