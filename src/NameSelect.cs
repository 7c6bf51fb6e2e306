/*
 * Drives one of ten profile slots on the player-selection menu. The slot number comes from the
 * object's name, "Name_Selection1" to "Name_Selection10", and every other name is ignored.
 * Profiles live in PlayerPrefs under "User_" + ID + field keys. The four game seats, "Player1On"
 * to "Player4On", hold a profile ID, or 0 when the seat is empty. Init shows the profile or an
 * "ADD PLAYER" prompt. SelectForGame toggles the slot's checkbox and seats or unseats the profile.
 * ShowStats opens the stats view, or creates the profile first. The Main_Menu is told of each
 * change.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class NameSelect : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Dims the slot to dark gray, blanks both labels and turns off its collider so it can't be
	/// tapped; the checkbox, if any, is dimmed and locked too.
	/// </summary>
	public virtual void GrayOut ()
	{
		this.gameObject.renderer.material.color = new UnityEngine.Color(0.2f, 0.2f, 0.2f, 1f);
		this.Name.Text = string.Empty;
		this.Score.Text = string.Empty;
		this.collider.enabled = false;
		if (this.CheckBox)
		{
			this.CheckBox.gameObject.collider.enabled = false;
			this.CheckBox.renderer.material.color = new UnityEngine.Color(0.2f, 0.2f, 0.2f, 1f);
		}
	}

	/// <summary>
	/// Slots 6 to 10 start with their name and score hidden. Update later copies the slot's own
	/// renderer state onto both labels, so they stay hidden only while the slot itself is hidden.
	/// </summary>
	public virtual void Awake ()
	{
		if (this.gameObject.name == "Name_Selection6")
		{
			this.InitAwake();
		}
		else
		{
			if (this.gameObject.name == "Name_Selection7")
			{
				this.InitAwake();
			}
			else
			{
				if (this.gameObject.name == "Name_Selection8")
				{
					this.InitAwake();
				}
				else
				{
					if (this.gameObject.name == "Name_Selection9")
					{
						this.InitAwake();
					}
					else
					{
						if (this.gameObject.name == "Name_Selection10")
						{
							this.InitAwake();
						}
					}
				}
			}
		}
		return;
	}

	public virtual void InitAwake ()
	{
		this.Score.gameObject.renderer.enabled = false;
		this.Name.gameObject.renderer.enabled = false;
		return;
	}

	/// <summary>
	/// Maps the slot name to its ID. For a name outside the ten, only the log line runs.
	/// </summary>
	public virtual void SelectForGame ()
	{
		UnityEngine.Debug.Log("SelectForGame");
		if (this.gameObject.name == "Name_Selection1")
		{
			this.SelectForGameID(1);
		}
		else
		{
			if (this.gameObject.name == "Name_Selection2")
			{
				this.SelectForGameID(2);
			}
			else
			{
				if (this.gameObject.name == "Name_Selection3")
				{
					this.SelectForGameID(3);
				}
				else
				{
					if (this.gameObject.name == "Name_Selection4")
					{
						this.SelectForGameID(4);
					}
					else
					{
						if (this.gameObject.name == "Name_Selection5")
						{
							this.SelectForGameID(5);
						}
						else
						{
							if (this.gameObject.name == "Name_Selection6")
							{
								this.SelectForGameID(6);
							}
							else
							{
								if (this.gameObject.name == "Name_Selection7")
								{
									this.SelectForGameID(7);
								}
								else
								{
									if (this.gameObject.name == "Name_Selection8")
									{
										this.SelectForGameID(8);
									}
									else
									{
										if (this.gameObject.name == "Name_Selection9")
										{
											this.SelectForGameID(9);
										}
										else
										{
											if (this.gameObject.name == "Name_Selection10")
											{
												this.SelectForGameID(10);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return;
	}

	/// <summary>
	/// Checks the seats in order 1 to 4 and frees only the first one holding ID. For example, with
	/// Player3On = 7, ID 7 calls RemoveGamePlayer3. NonFullGame is called even when no seat
	/// matched.
	/// </summary>
	public virtual void DeSelectFromGame (int ID)
	{
		if (UnityEngine.PlayerPrefs.GetInt("Player1On") == ID)
		{
			this.Menu.RemoveGamePlayer1();
			UnityEngine.Debug.Log("DeSelectForGameID " + ID + " " + "Player1On");
		}
		else
		{
			if (UnityEngine.PlayerPrefs.GetInt("Player2On") == ID)
			{
				this.Menu.RemoveGamePlayer2();
			}
			else
			{
				if (UnityEngine.PlayerPrefs.GetInt("Player3On") == ID)
				{
					this.Menu.RemoveGamePlayer3();
					UnityEngine.Debug.Log("DeSelectForGameID " + ID + " " + "Player3On");
				}
				else
				{
					if (UnityEngine.PlayerPrefs.GetInt("Player4On") == ID)
					{
						this.Menu.RemoveGamePlayer4();
						UnityEngine.Debug.Log("DeSelectForGameID " + ID + " " + "Player4On");
					}
				}
			}
		}
		this.Menu.NonFullGame();
		return;
	}

	/// <summary>
	/// A slot with no profile gets one first. CreateUser writes the name key, so the check below
	/// passes in the same tap and the toggle still happens.
	/// </summary>
	private void SelectForGameID (int ID)
	{
		
		UnityEngine.MonoBehaviour.print("SelectForGameID");
		if (false == (UnityEngine.PlayerPrefs.HasKey("User_" + ID + "stName")))
		{
			this.CreateUser(ID);
		}
		// Without a CheckBox, the tap can only create a profile.
		if (UnityEngine.PlayerPrefs.HasKey("User_" + ID + "stName") && this.CheckBox)
		{
			this.CheckBox.ToggleState();
			// StateNum 1 means the toggle just turned on. The profile takes the first seat still
			// holding 0. For example, with Player1On = 2 and Player2On = 0, ID 5 sets Player2On =
			// 5 and hands this checkbox to Menu.Player2.
			if (this.CheckBox.StateNum == 1)
			{
				this.Menu.EnableReadyBtn();
				if (UnityEngine.PlayerPrefs.GetInt("Player1On") == 0)
				{
					UnityEngine.PlayerPrefs.SetInt("Player1On", ID);
					this.Menu.Player1 = this.CheckBox;
					UnityEngine.Debug.Log("SelectForGameID " + ID + " " + "Player1On");
				}
				else
				{
					if (UnityEngine.PlayerPrefs.GetInt("Player2On") == 0)
					{
						UnityEngine.PlayerPrefs.SetInt("Player2On", ID);
						this.Menu.Player2 = this.CheckBox;
						UnityEngine.Debug.Log("SelectForGameID " + ID + " " + "Player2On");
					}
					else
					{
						if (UnityEngine.PlayerPrefs.GetInt("Player3On") == 0)
						{
							UnityEngine.PlayerPrefs.SetInt("Player3On", ID);
							this.Menu.Player3 = this.CheckBox;
							UnityEngine.Debug.Log("SelectForGameID " + ID + " " + "Player3On");
						}
						else
						{
							if (UnityEngine.PlayerPrefs.GetInt("Player4On") == 0)
							{
								UnityEngine.PlayerPrefs.SetInt("Player4On", ID);
								this.Menu.Player4 = this.CheckBox;
								UnityEngine.Debug.Log("SelectForGameID " + ID + " " + "Player4On");
								// Taking seat 4 tells the menu the game is full.
								this.Menu.FullGame();
							}
							else
							{
								// With all four seats taken, the check is undone, so the checkbox
								// never shows selected without a seat.
								this.CheckBox.SetToggleState(0);
							}
						}
					}
				}
			}
			else
			{
				// Unchecking frees whichever seat holds this ID.
				this.DeSelectFromGame(ID);
			}
		}
		return;
	}

	/// <summary>
	/// Every frame, the name, score and checkbox follow the slot's own visibility. The checkbox
	/// stays hidden while PlayerID is 0, that is, on an "ADD PLAYER" slot.
	/// </summary>
	public virtual void Update ()
	{
		if (this.CheckBox)
		{
			if (0 == this.PlayerID)
			{
				this.CheckBox.gameObject.renderer.enabled = false;
			}
			else
			{
				this.CheckBox.gameObject.renderer.enabled = this.gameObject.renderer.enabled;
			}
		}
		this.Score.gameObject.renderer.enabled = this.gameObject.renderer.enabled;
		this.Name.gameObject.renderer.enabled = this.gameObject.renderer.enabled;
		return;
	}

	/// <summary>
	/// Returns whether slot N has a profile, after refreshing its display through InitForID. For an
	/// unknown name, &amp;&amp; short-circuits to false without touching anything.
	/// </summary>
	public virtual bool Init ()
	{
		return this.gameObject.name == "Name_Selection1" ? this.InitForID(1) : !(this.gameObject.name == "Name_Selection2") ? !(this.gameObject.name == "Name_Selection3") ? !(this.gameObject.name == "Name_Selection4") ? !(this.gameObject.name == "Name_Selection5") ? !(this.gameObject.name == "Name_Selection6") ? !(this.gameObject.name == "Name_Selection7") ? !(this.gameObject.name == "Name_Selection8") ? !(this.gameObject.name == "Name_Selection9") ? this.gameObject.name == "Name_Selection10" && this.InitForID(10) : this.InitForID(9) : this.InitForID(8) : this.InitForID(7) : this.InitForID(6) : this.InitForID(5) : this.InitForID(4) : this.InitForID(3) : this.InitForID(2);
	}

	/// <summary>
	/// Same name-to-ID mapping as SelectForGame. Here the ID goes to CreateID, which shows stats or
	/// creates a profile.
	/// </summary>
	public virtual void ShowStats ()
	{
		if (this.gameObject.name == "Name_Selection1")
		{
			this.CreateID(1);
		}
		else
		{
			if (this.gameObject.name == "Name_Selection2")
			{
				this.CreateID(2);
			}
			else
			{
				if (this.gameObject.name == "Name_Selection3")
				{
					this.CreateID(3);
				}
				else
				{
					if (this.gameObject.name == "Name_Selection4")
					{
						this.CreateID(4);
					}
					else
					{
						if (this.gameObject.name == "Name_Selection5")
						{
							this.CreateID(5);
						}
						else
						{
							if (this.gameObject.name == "Name_Selection6")
							{
								this.CreateID(6);
							}
							else
							{
								if (this.gameObject.name == "Name_Selection7")
								{
									this.CreateID(7);
								}
								else
								{
									if (this.gameObject.name == "Name_Selection8")
									{
										this.CreateID(8);
									}
									else
									{
										if (this.gameObject.name == "Name_Selection9")
										{
											this.CreateID(9);
										}
										else
										{
											if (this.gameObject.name == "Name_Selection10")
											{
												this.CreateID(10);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return;
	}

	/// <summary>
	/// A profile counts as present whenever its name key exists, even with the empty name
	/// CreateUser writes. The score label reads the stored average, so 143 shows as "143 Avg.".
	/// </summary>
	private bool InitForID (int ID)
	{
		int hasProfile;
		if (UnityEngine.PlayerPrefs.HasKey("User_" + ID + "stName"))
		{
			this.PlayerID = ID;
			this.Name.Text = UnityEngine.PlayerPrefs.GetString("User_" + ID + "stName");
			this.Score.Text = UnityEngine.PlayerPrefs.GetInt("User_" + ID + "stScoreAverage") + " " + "Avg.";
			this.collider.enabled = true;
			this.gameObject.renderer.material.color = new UnityEngine.Color(125f, 125f, 125f, 255f);
			if (this.CheckBox)
			{
				this.CheckBox.gameObject.renderer.enabled = this.gameObject.renderer.enabled;
				// While seat 4 is occupied, only checked slots stay tappable, so a player can
				// still be unchecked. Unchecked slots are locked and tinted light gray. With seat
				// 4 free, every profile slot can be tapped.
				if (UnityEngine.PlayerPrefs.GetInt("Player4On") != 0)
				{
					if (this.CheckBox.StateNum == 1)
					{
						this.gameObject.collider.enabled = true;
						this.CheckBox.gameObject.collider.enabled = true;
						this.CheckBox.renderer.material.color = this.gameObject.renderer.material.color;
					}
					else
					{
						this.gameObject.collider.enabled = false;
						this.CheckBox.gameObject.collider.enabled = false;
						this.CheckBox.gameObject.renderer.material.color = new UnityEngine.Color(0.75f, 0.75f, 0.75f, 1f);
					}
				}
				else
				{
					this.CheckBox.gameObject.collider.enabled = true;
					this.gameObject.collider.enabled = true;
					this.CheckBox.renderer.material.color = this.gameObject.renderer.material.color;
				}
			}
			hasProfile = 1;
		}
		else
		{
			// PlayerID 0 marks the empty slot; Update uses it to hide the checkbox. The collider
			// stays on so the prompt can be tapped to add a player.
			this.PlayerID = 0;
			this.Name.Text = "ADD PLAYER";
			this.Score.Text = string.Empty;
			this.collider.enabled = true;
			this.gameObject.renderer.material.color = new UnityEngine.Color(125f, 125f, 125f, 255f);
			hasProfile = 0;
		}
		return 0 != hasProfile;
	}

	/// <summary>
	/// Setting "CurrentPlayer" chooses the profile the stats view and NameEntry work on. The
	/// StatsOpen check keeps an open stats view from being opened again.
	/// </summary>
	private void CreateID (int ID)
	{
		if (UnityEngine.PlayerPrefs.HasKey("User_" + ID + "stName"))
		{
			UnityEngine.Debug.Log("Show Stats for : " + ID);
			UnityEngine.PlayerPrefs.SetInt("CurrentPlayer", ID);
			if (!this.Menu.StatsOpen)
			{
				this.Menu.OpenStats();
			}
		}
		else
		{
			this.CreateUser(ID);
		}
		return;
	}

	/// <summary>
	/// Writes a fresh profile: an empty name, every stat at zero, FOLLOW and REPLAY on and STEER
	/// off. It also makes the profile the current player, so name entry edits it. InitForID runs
	/// after the writes so the slot shows the new profile. Then the menu is refreshed and name
	/// entry starts.
	/// </summary>
	public virtual void CreateUser (int ID)
	{
		UnityEngine.Debug.Log("Create User : " + ID);
		UnityEngine.PlayerPrefs.SetInt("CurrentPlayer", ID);
		UnityEngine.PlayerPrefs.SetString("User_" + ID + "stName", string.Empty);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stScoreAverage", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stGPAverage", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stHighScore", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stGPHigh", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stStrikesTotal", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stSparesTotal", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stTotalGamesPlayed", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stSplitTotal", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stSplitPicksTotal", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stGutterballs", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stPowerUpsUsed", 0);
		UnityEngine.PlayerPrefs.SetFloat("User_" + ID + "stSpinTotal", 0f);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stTotalThrows", 0);
		UnityEngine.PlayerPrefs.SetInt("FOLLOW_" + ID, 1);
		UnityEngine.PlayerPrefs.SetInt("REPLAY_" + ID, 1);
		UnityEngine.PlayerPrefs.SetInt("STEER_" + ID, 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "stScoreTotal", 0);
		UnityEngine.PlayerPrefs.SetInt("User_" + ID + "skPinsEarned", 0);
		// The starting ball cycles by ID: 1, 5 and 9 get BowlingBall_17; 2, 6 and 10 get
		// BowlingBall_3; 3 and 7 get BowlingBall_19; 4, 8 and any other ID get BowlingBall_23. For
		// example, ID 6 starts with BowlingBall_3.
		if (ID == 1 || ID == 5 || ID == 9)
		{
			UnityEngine.PlayerPrefs.SetString("User_" + ID + "stLastBall", "BowlingBall_17");
		}
		else
		{
			if (ID == 2 || ID == 6 || ID == 10)
			{
				UnityEngine.PlayerPrefs.SetString("User_" + ID + "stLastBall", "BowlingBall_3");
			}
			else
			{
				if (ID == 3 || ID == 7)
				{
					UnityEngine.PlayerPrefs.SetString("User_" + ID + "stLastBall", "BowlingBall_19");
				}
				else
				{
					UnityEngine.PlayerPrefs.SetString("User_" + ID + "stLastBall", "BowlingBall_23");
				}
			}
		}
		this.InitForID(ID);
		this.Menu.InitPlayerSelection();
		this.Menu.StartNameEntry();
		return;
	}

	public virtual void Main ()
	{
		return;
	}

	public NameSelect ()
	{
	}

	public SpriteText Name;

	public SpriteText Score;

	public UnityEngine.GameObject Bar;

	public Main_Menu Menu;

	/// <summary>
	/// Optional toggle; StateNum 1 means checked. Every use is guarded against a missing one.
	/// </summary>
	public UIStateToggleBtn CheckBox;

	/// <summary>
	/// The profile ID shown in this slot, or 0 when the slot has no profile.
	/// </summary>
	public int PlayerID;
}
