using System;
using UnityEngine;

/// <summary>
/// The main menu's player selection. The match seats are the PlayerPrefs keys Player1On to
/// Player4On (a profile ID, 0 when free), kept contiguous from seat 1 because LevelController reads
/// Player1On to Player&lt;NumberPlayers&gt;On; Player1 to Player4 are the checkboxes of the slots in
/// those seats.
/// </summary>
[Serializable]
public class Main_Menu : MonoBehaviour
{
	public NameSelect[] NameSelections;

	public GameObject ReadyBtn;

	public UIPanelManager PanelMgr;

	public string NameEntryPanel;

	public string StatsPanel;

	public NameEntry NameEntry;

	public SpriteText StatsName;

	public SpriteText StatsAverage;

	public SpriteText StatsHighScore;

	public SpriteText StatsGamesPlayed;

	public SpriteText StatsGPAverage;

	public SpriteText StatsGPHigh;

	public bool StatsOpen;

	public UIStateToggleBtn Player1;

	public UIStateToggleBtn Player2;

	public UIStateToggleBtn Player3;

	public UIStateToggleBtn Player4;

	public Main_Menu()
	{
		NameEntryPanel = "NameEntry_Panel";
		StatsPanel = "Stats_Panel";
	}

	/// <summary>
	/// Seats kept from the last visit show as checked boxes, so tapping such a slot frees its seat
	/// rather than taking a second one.
	/// </summary>
	public virtual void Start()
	{
		InitPlayerSelection();
		UIStateToggleBtn[] players = new UIStateToggleBtn[4];
		for (int i = 0; i < NameSelections.Length; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				if (NameSelections[i].PlayerID != 0 && PlayerPrefs.GetInt("Player" + (j + 1) + "On") == NameSelections[i].PlayerID)
				{
					NameSelections[i].CheckBox.SetToggleState(1);
					players[j] = NameSelections[i].CheckBox;
				}
			}
		}
		SetPlayers(players);
		NonFullGame();
	}

	/// <summary>
	/// NumberPlayers follows the seats taken; while the stats panel is shown it shows CurrentPlayer,
	/// which a tap on another profile's slot changes.
	/// </summary>
	public virtual void Update()
	{
		int seatsTaken = 0;
		while (seatsTaken < 4 && PlayerPrefs.GetInt("Player" + (seatsTaken + 1) + "On") != 0)
		{
			seatsTaken++;
		}
		if (PlayerPrefs.GetInt("NumberPlayers") != seatsTaken)
		{
			PlayerPrefs.SetInt("NumberPlayers", seatsTaken);
		}
		StatsOpen = PanelMgr.CurrentPanel && PanelMgr.CurrentPanel.name == StatsPanel;
		if (StatsOpen)
		{
			string user = "User_" + PlayerPrefs.GetInt("CurrentPlayer");
			StatsName.Text = PlayerPrefs.GetString(user + "stName");
			StatsAverage.Text = PlayerPrefs.GetInt(user + "stScoreAverage").ToString();
			StatsHighScore.Text = PlayerPrefs.GetInt(user + "stHighScore").ToString();
			StatsGamesPlayed.Text = PlayerPrefs.GetInt(user + "stTotalGamesPlayed").ToString();
			StatsGPAverage.Text = PlayerPrefs.GetInt(user + "stGPAverage").ToString();
			StatsGPHigh.Text = PlayerPrefs.GetInt(user + "stGPHigh").ToString();
		}
	}

	public virtual void InitPlayerSelection()
	{
		for (int i = 0; i < NameSelections.Length; i++)
		{
			NameSelections[i].Init();
		}
	}

	public virtual void EnableReadyBtn()
	{
		ReadyBtn.SetActiveRecursively(true);
	}

	/// <summary>
	/// Seat 4 is taken: the slots read their profiles again and lock those not in the game.
	/// </summary>
	public virtual void FullGame()
	{
		InitPlayerSelection();
	}

	public virtual void NonFullGame()
	{
		InitPlayerSelection();
		ReadyBtn.SetActiveRecursively(PlayerPrefs.GetInt("Player1On") != 0);
	}

	public virtual void RemoveGamePlayer1()
	{
		RemoveGamePlayer(1);
	}

	public virtual void RemoveGamePlayer2()
	{
		RemoveGamePlayer(2);
	}

	public virtual void RemoveGamePlayer3()
	{
		RemoveGamePlayer(3);
	}

	public virtual void RemoveGamePlayer4()
	{
		RemoveGamePlayer(4);
	}

	/// <summary>
	/// Frees the seat and moves each later seat up one; there is no fifth seat, so seat 4 reads 0.
	/// </summary>
	private void RemoveGamePlayer(int seat)
	{
		UIStateToggleBtn[] players = new UIStateToggleBtn[] { Player1, Player2, Player3, Player4, null };
		players[seat - 1].SetToggleState(0);
		for (int i = seat; i <= 4; i++)
		{
			PlayerPrefs.SetInt("Player" + i + "On", PlayerPrefs.GetInt("Player" + (i + 1) + "On"));
			players[i - 1] = players[i];
		}
		SetPlayers(players);
	}

	private void SetPlayers(UIStateToggleBtn[] players)
	{
		Player1 = players[0];
		Player2 = players[1];
		Player3 = players[2];
		Player4 = players[3];
	}

	public virtual void StartNameEntry()
	{
		PanelMgr.BringIn(NameEntryPanel);
		NameEntry.StartNameEntry();
	}

	/// <summary>
	/// The steering toggle on the name-entry panel takes the keyboard away; it opens again on the
	/// name typed so far, which NameEntry keeps in the profile.
	/// </summary>
	public virtual void GiveFocusBackToNameEntry()
	{
		NameEntry.StartNameEntry();
	}

	public virtual void OpenStats()
	{
		PanelMgr.BringIn(StatsPanel);
		StatsOpen = true;
	}
}
