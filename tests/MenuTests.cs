/*
 * Builds the main menu scene from MenuScene.Build after writing profile names into User_{n}stName
 * keys, then taps the slot buttons. Player{k}On holds the slot number, from 1, seated in seat k,
 * or 0 when the seat is empty, and NumberPlayers counts the filled seats. The tests check these
 * keys, the slots' check boxes and colliders, and the Ready button after each tap.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	Main_Menu menu;
	NameSelect[] slots;
	UIPanelManager mgr;
	UIButton done;

	/// <summary>
	/// Taps the UIButton on the component's object; an object without one ends in a
	/// NullReferenceException.
	/// </summary>
	static void Tap(Component c) { ((UIButton)c.GetComponent(typeof(UIButton))).Tap(); }

	// The Main_Menu scene's objects with profiles of the given names in slots 1 to n.
	void Scene(params string[] profiles)
	{
		Fresh.World();
		// Slot i+1 gets profiles[i]; the average and high score are written for slot 1 only, for
		// the stats test.
		for (int i = 0; i < profiles.Length; i++) PlayerPrefs.SetString("User_" + (i + 1) + "stName", profiles[i]);
		PlayerPrefs.SetInt("User_1stScoreAverage", 123);
		PlayerPrefs.SetInt("User_1stHighScore", 201);
		Engine.BuildScene(MenuScene.Build);
		menu = MenuScene.Menu;
		slots = MenuScene.Slots;
		mgr = MenuScene.Panels;
		done = MenuScene.Done;
		// One step so the menu's first update has filled the slots before the test reads them.
		Engine.Step();
	}

	[Fact]
	public void TapOnAnEmptySlotMakesAProfileAndTheTypedNameIsCutToTen()
	{
		Scene();
		// An empty slot shows "ADD PLAYER"; tapping it creates the profile key at once and opens
		// name entry.
		Assert.Equal("ADD PLAYER", slots[0].Name.Text);
		Tap(slots[0]);
		Assert.True(PlayerPrefs.HasKey("User_1stName"));
		Assert.Equal("NameEntry_Panel", mgr.CurrentPanel.name);
		Engine.TypeText("Bartholomew");
		Engine.Step();
		// "Bartholomew" has eleven letters and the entry keeps the first ten.
		Assert.Equal("Bartholome", menu.NameEntry.NameTextField.Text);
		done.Tap();
		Assert.Equal("Players_Panel", mgr.CurrentPanel.name);
		Assert.Equal("Bartholome", slots[0].Name.Text);
		// Finishing name entry also seats the new profile, storing slot 1 in seat 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Player1On"));
	}

	[Fact]
	public void TwoSelectionsTakeSeatsOneAndTwo()
	{
		Scene("Ann", "Bob");
		// Ready shows only while at least one seat is filled.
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
		// Dropping seat 1 moves slot 2 from seat 2 up to seat 1 and leaves seat 2 at 0.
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
		// With four seats filled, unseated slots have their colliders disabled while seated slots
		// keep theirs, so a seated slot can still be dropped.
		Assert.False(slots[4].collider.enabled);
		Assert.True(slots[3].collider.enabled);
		// A direct tap on the disabled fifth slot still changes neither its box nor the seats.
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
		LanePlay.Tap("Back_Btn");
		Assert.Equal("Players_Panel", mgr.CurrentPanel.name);
	}
}
