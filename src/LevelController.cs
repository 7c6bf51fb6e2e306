/*
 * Runs one bowling game in a scene. It builds a PlayerCard per seat from PlayerPrefs and drives a
 * string state machine whose state names are broadcast to this object's hierarchy. It scores each
 * ball from pin detection and updates the scorecards, golden pin counts, spin meter, replays and
 * end screens. Init wires up the scene and hands off to the intro camera; FixedUpdate waits for
 * the pins to settle, asks the current PlayerCard to score the ball and enters the state name it
 * returns. The Strike, Spare, Continue and FrameOver methods tally stats, run replays and reach
 * ScoreCardTransition, whose camera calls ResetFrameHelper to start the next frame, while Continue
 * resets through ResetPlayerHelper between balls. GameOver and FinalGameOver rank the players,
 * save totals and high scores, and a social dialog posts the winner's result.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class LevelController : MonoBehaviour
{
	[NonSerialized]
	public static int StartFrame;

	public GameObject PlayerBall;

	public PlayerController Player;

	public Vector3 StartCameraPosition;

	public PinController PinSetup;

	public Cubemap UserMap;

	public Texture2D SphereMap;

	private int OpenFeintID;

	private string GameCenterID;

	public UIBtnChangePanel[] PowerUpButtons;

	private Vector3 PlayerEyePosition;

	private int frameCnt;

	/// <summary>
	/// Name of the current state. setState ignores a repeat of it, and much of the class branches
	/// on it through getState.
	/// </summary>
	private string curState = string.Empty;

	private string prevState = string.Empty;

	/// <summary>
	/// True from determineScore until the ball is scored or a frame handler clears it. FixedUpdate
	/// only polls the pins while it is set.
	/// </summary>
	private bool detectPinsOnUpdate;

	private int pinCount;

	/// <summary>
	/// Time.time at which determineScore started pin detection. FixedUpdate measures its 2 s and 15
	/// s waits from this value.
	/// </summary>
	private float timeComplete;

	private PlayerCard[] PlayerData;

	/// <summary>
	/// Seat index into PlayerData. It is distinct from the user ID saved under the CurrentPlayer
	/// preference.
	/// </summary>
	private int CurrentPlayer;

	/// <summary>
	/// Seat most recently left by SwitchPlayer. The replay option is read for this seat.
	/// </summary>
	private int PrevPlayer;

	private int PlayerCount;

	/// <summary>
	/// Normal game speed of twice real time. UnPauseGame, Init and OnDestroy restore it.
	/// </summary>
	private float DefaultTimeScale = 2;

	private bool IsGamePaused;

	/// <summary>
	/// State at the moment of pausing. UnPauseGame uses it to pick which panel to restore.
	/// </summary>
	public string PausedState = string.Empty;

	public UIPanelManager PanelMgr;

	public UIPanelManager OptionsPanelMgr;

	public PowerBallMgr PowerUpMgr;

	public SpriteText SplitType;

	public SpriteText EndGameScore;

	public SpriteText EndGameGPins;

	public SpriteText EndGameStrikes;

	public SpriteText EndGameSpares;

	public DynamicFontSizeSpriteText EndGameName;

	public GameObject DisplayBallParent;

	public LeftPanel PinDisplay;

	/// <summary>
	/// Time.time when a camera path last ended, or −1 when none is pending.
	/// </summary>
	private float camTimeComplete = -1;

	public GameObject ScorePanel;

	/// <summary>
	/// Seat whose golden pin count-up the scorecard shows. It is set whenever a frame is reset.
	/// </summary>
	private int LastPlayer;

	private SpriteText[] ScoreFrames;

	private SpriteText[] Scores;

	private GameObject GameOverPanel;

	public Vector3 DefaultGravity;

	/// <summary>
	/// Pins knocked down by the last scored ball.
	/// </summary>
	public int LastPinKnockdownCount;

	public int LastSetPinKnockdownCount;

	/// <summary>
	/// Golden pins from the last ball. ScoreGoldenPins sets it, ScoreSpinGP multiplies it by spin,
	/// and the scorecard counts it up.
	/// </summary>
	public int LastGPinKnockdownCount;

	private bool IsSplit;

	public string SplitName = string.Empty;

	/// <summary>
	/// Last card cell written by UpdateDisplayCard. It receives the pop animation, and the reset
	/// helpers return it to normal size.
	/// </summary>
	private SpriteText ScoreCardLastText;

	public SpriteText GPTotalText;

	private int GPCountDist;

	/// <summary>
	/// Step reached by the running golden pin count-up.
	/// </summary>
	private int GPCount;

	public float GPSpinFactor;

	/// <summary>
	/// Spin accumulated for the current ball, clamped to 0..3000. Each 1500 adds one to the golden
	/// pin multiplier.
	/// </summary>
	private float GPSpinTotal = 0;

	public GameObject GPSpinBar;

	public GameObject[] EndScoreCards;

	/// <summary>
	/// Cached once every player has finished.
	/// </summary>
	private bool IsGameOver;

	private CamController Replay1Mgr;

	private CamController Replay2Mgr;

	private CamController IntroMgr;

	private CamController EndgameMgr;

	private CamController TransitionMgr;

	public BallSelection BallSelectionMgr;

	public GameObject MenuBgk;

	public int StartReplayFrame;

	/// <summary>
	/// Replay length passed to the replay cameras and used to time the scorecard.
	/// </summary>
	private int ReplayFrames;

	public GameObject ScoreCardGPText;

	public SpriteText GoldpinTotal;

	public SpriteText EndTotalGoldPinsInfoText;

	public SpriteText EndPromptInfo;

	public GameObject SpinMeterParticle;

	public ParticleEmitter SpinMeterParticleBar;

	public ParticleEmitter SpinMeterParticleBar2;

	/// <summary>
	/// Whether the 2x threshold has fired for this ball. PlayerReachedBar2 does the same for 3x.
	/// </summary>
	public bool PlayerReachedBar1;

	public bool PlayerReachedBar2;

	public SpriteText PlayerFrameText;

	public SpriteText GPFrameText;

	public SpriteText GPMultiText;

	public GameObject SpinBar;

	public GameObject SpinBase;

	public GameObject SpinPlate;

	public GameObject SpinMeter;

	public Color SpinMeterStartColor;

	public Color SpinMeterEndColor;

	public GameObject SpinPanel;

	public Achievements AchievementMgr;

	public High_Scores HighScoresMgr;

	private GameObject CurrentReward;

	public GameObject[] StrikeRewards;

	public GameObject[] SpareRewards;

	public GameObject[] SplitRewards;

	public GameObject[] TurkeyRewards;

	public Material RewardMaterial;

	public Texture DefaultRewardTexture;

	public GameObject GameCenterBtn;

	public GameObject AchievementBtn;

	public GameObject HighScoreBtn;

	public GameObject InviteBtn;

	public LocalHighscore LocalHighScoreRef;

	public GameObject GPBtn;

	/// <summary>
	/// Set by Strike and Spare so that the scorecard hides every pin.
	/// </summary>
	private bool HidePins;

	public playState Rolling_SND;

	public GameObject HighLightButton;

	public GameObject[] OptionsButtons;

	public GameObject[] Panels;

	public GameObject Firework1;

	public GameObject Firework2;

	/// <summary>
	/// Local table ranks from FinalGameOver for each rank position: the A tables here, the D tables
	/// below. Each stays −1 until set.
	/// </summary>
	private int PlayerHL1A = -1;

	private int PlayerHL2A = -1;

	private int PlayerHL3A = -1;

	private int PlayerHL4A = -1;

	private int PlayerHL1D = -1;

	private int PlayerHL2D = -1;

	private int PlayerHL3D = -1;

	private int PlayerHL4D = -1;

	/// <summary>
	/// Last full-screen setting seen by FixedUpdate.
	/// </summary>
	private bool fullScreenChanged;

	public GameObject SocialDialog;

	public GameObject UserBkg;

	public Etcetera Email;

	public SpriteText OutputText;

	public SpriteText OutputDetailText;

	private string FacebookID;

	/// <summary>
	/// Share text built by UpdateOutput and shown after a successful post.
	/// </summary>
	private string Output;

	public GameObject F_Checkbox;

	public GameObject T_Checkbox;

	public virtual void HLBtn1()
	{
		// Moves the highlight onto the first options button, then sets it 10 units farther along z
		// than the button. The other HLBtn methods do the same for their own button index.
		HighLightButton.transform.position = OptionsButtons[0].transform.position;
		float z = HighLightButton.transform.position.z + 10;
		Vector3 temp = HighLightButton.transform.position;
		temp.z = z;
		HighLightButton.transform.position = temp;
	}

	public virtual void HLBtn2()
	{
		HighLightButton.transform.position = OptionsButtons[1].transform.position;
		float z = HighLightButton.transform.position.z + 10;
		Vector3 temp = HighLightButton.transform.position;
		temp.z = z;
		HighLightButton.transform.position = temp;
	}

	public virtual void HLBtn3()
	{
		HighLightButton.transform.position = OptionsButtons[2].transform.position;
		float z = HighLightButton.transform.position.z + 10;
		Vector3 temp = HighLightButton.transform.position;
		temp.z = z;
		HighLightButton.transform.position = temp;
	}

	public virtual void HLBtn4()
	{
		// Besides moving the highlight, opens an analytics session named for the help screen.
		LocalyticsBinding.startSession("Help_Screen");
		HighLightButton.transform.position = OptionsButtons[3].transform.position;
		float z = HighLightButton.transform.position.z + 10;
		Vector3 temp = HighLightButton.transform.position;
		temp.z = z;
		HighLightButton.transform.position = temp;
	}

	public virtual void OnDestroy()
	{
		// CleanUp is broadcast to the hierarchy like any other state name.
		setState("CleanUp");
		IsGamePaused = false;
		iTween.Stop();
		// Time.timeScale and Physics.gravity are engine-wide settings that outlive this scene.
		// They are put back to DefaultTimeScale and to the gravity captured in Init.
		Time.timeScale = DefaultTimeScale;
		Physics.gravity = DefaultGravity;
	}

	public virtual void PauseGame()
	{
		// The banner request comes before the state check, so it runs even when the pause is
		// refused below.
		ShowBannerAd();
		// No pause while a ball is being thrown, rolling, aimed or charged.
		if (getState() == "Throw" || getState() == "Rolling" || getState() == "Aiming" || getState() == "Charging")
		{
			return;
		}
		Debug.Log("Pause Game");
		IsGamePaused = true;
		PausedState = getState();
		MenuBgk.SetActiveRecursively(true);
		// Hides the spin meter at once, with no tween, as the menu appears immediately.
		MoveMeterOutImmediate();
		// Spendable golden pins are purchased plus earned minus spent, all read from PlayerPrefs.
		// For example, 1500 + 200 − 400 gives 1300.
		int spendablePins = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		// The lookahead puts a comma after each digit that is followed by whole groups of three
		// digits up to the end. So 1234567 becomes 1,234,567 and 999 stays 999.
		GoldpinTotal.Text = Regex.Replace(spendablePins + string.Empty, "(\\d)(?=(\\d{3})+$)", "$1,");
		OptionsPanelMgr.BringInImmediate("BallSelect_Panel");
		BallSelectionMgr.SetPanel();
		Message("Pause");
	}

	public virtual void BringUpUpsell()
	{
		OptionsPanelMgr.BringInImmediate("Confirm_Upgrade");
	}

	/// <summary>
	/// Unlike PauseGame, this has no state guard. It tweens the meter out instead of hiding it and
	/// opens the power-up panel inside the options panel.
	/// </summary>
	public virtual void PowerUpPause()
	{
		Debug.Log("Pause Game");
		IsGamePaused = true;
		PausedState = getState();
		MenuBgk.SetActiveRecursively(true);
		MoveMeterOut();
		int spendablePins = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		GoldpinTotal.Text = Regex.Replace(spendablePins + string.Empty, "(\\d)(?=(\\d{3})+$)", "$1,");
		PanelMgr.BringInImmediate("Options_Panel");
		OptionsPanelMgr.BringInImmediate("PowerUp_Panel");
		PowerUpMgr.SetCounters();
		Message("Pause");
	}

	public virtual void SelectUnPause()
	{
		// The chosen ball is applied before the game resumes.
		BallSelectionMgr.SelectBall();
		UnPauseGame();
	}

	public virtual void UnPauseGame()
	{
		Debug.Log("UnPause Game");
		IsGamePaused = false;
		// Speed returns to DefaultTimeScale whatever it was while paused.
		Time.timeScale = DefaultTimeScale;
		Message("UnPause");
		MoveMeterIn();
		MenuBgk.SetActiveRecursively(false);
		// If the player was still lining up the ball, the left panel comes back with the current
		// bowler's name. Any other paused state just closes the panels.
		if (PausedState == "Hold" || PausedState == "Moving" || PausedState == "Aiming" || PausedState == "Charging")
		{
			PanelMgr.BringIn("Left_Panel");
			PinDisplay.CurrentName = PlayerData[CurrentPlayer].PlayerName;
		}
		else
		{
			PanelMgr.Dismiss();
		}
	}

	public virtual bool GetIsGamePaused()
	{
		return IsGamePaused;
	}

	/// <summary>
	/// Builds a text dump of the current player's frames up to CurrentFrame and writes it to the
	/// log. It changes no game state.
	/// </summary>
	public virtual void PrintPlayerCard()
	{
		PlayerCard currentPlayerCard = PlayerData[CurrentPlayer];
		string output = "Player Card : " + currentPlayerCard.PlayerName + " ----------------------------- \n ";
		int i = 0;
		Frame frame = null;
		int j;
		for (j = 0; j <= currentPlayerCard.CurrentFrame; j++)
		{
			frame = currentPlayerCard.FrameData[j];
			output = output + ("\n  Frame " + (j + 1) + " ------ \n");
			if (frame.ScoreIndex.Count > 0)
			{
				int scoreindex = frame.ScoreIndex[0];
				// In the tenth frame every recorded ball is printed, with a 10 as X. Earlier
				// frames print a single X for a first-ball strike, otherwise each ball's count.
				if (frame.LastFrame)
				{
					output = output + "         ";
					for (i = 0; i < frame.ScoreIndex.Count; i++)
					{
						scoreindex = frame.ScoreIndex[i];
						// Score indexes past the end of Sets are balls not yet thrown and are
						// skipped.
						if (scoreindex < currentPlayerCard.Sets.Count)
						{
							if (currentPlayerCard.Sets[scoreindex] == 10)
							{
								output = output + "   X";
							}
							else
							{
								output = output + ("   " + currentPlayerCard.Sets[scoreindex]);
							}
						}
					}
					output = output + " \n";
				}
				else
				{
					output = output + "         ";
					if (scoreindex < currentPlayerCard.Sets.Count && currentPlayerCard.Sets[scoreindex] == 10)
					{
						output = output + "X";
					}
					else
					{
						for (i = 0; i < frame.ScoreIndex.Count; i++)
						{
							scoreindex = frame.ScoreIndex[i];
							if (scoreindex < currentPlayerCard.Sets.Count)
							{
								output = output + ("   " + currentPlayerCard.Sets[scoreindex]);
							}
						}
					}
					output = output + " \n";
				}
				output = output + " \n";
			}
			output = output + (" " + frame.Score + " \n");
		}
		MonoBehaviour.print(output + "\n\n");
	}

	/// <summary>
	/// Redraws the current player's card. CardFrame[0] is the running total, [1] and [2] the balls,
	/// and [3] the tenth frame's third ball. When inbetweenframe is true, balls are shown but
	/// totals are left blank.
	/// </summary>
	public virtual void UpdateDisplayCard(bool inbetweenframe)
	{
		Debug.Log("UpdateDisplayCard");
		PlayerCard currentPlayerCard = PlayerData[CurrentPlayer];
		int i = 0;
		Frame frame = null;
		int j = 0;
		int frameIndex = 0;
		SpriteText scorecardname = (SpriteText)ScorePanel.transform.Find("ScoreCardName").GetComponent("SpriteText");
		scorecardname.Text = currentPlayerCard.PlayerName;
		// At GameOver the card shows the final golden pin total. Otherwise it shows
		// PrevGoldenPins, the total before this frame, which CountTotalGPCount then counts up
		// from.
		if (getState() == "GameOver")
		{
			GPTotalText.Text = PlayerData[CurrentPlayer].GoldenPins + string.Empty;
		}
		else
		{
			GPTotalText.Text = PlayerData[CurrentPlayer].PrevGoldenPins + string.Empty;
		}
		// Every cell of all ten frames is blanked first, so frames beyond CurrentFrame stay empty.
		// Only the tenth frame has a fourth cell.
		for (frameIndex = 0; frameIndex < 10; frameIndex++)
		{
			frame = currentPlayerCard.FrameData[frameIndex];
			frame.CardFrame[0].Text = string.Empty;
			frame.CardFrame[1].Text = string.Empty;
			frame.CardFrame[2].Text = string.Empty;
			if (frameIndex == 9)
			{
				frame.CardFrame[3].Text = string.Empty;
			}
		}
		for (frameIndex = 0; frameIndex <= currentPlayerCard.CurrentFrame; frameIndex++)
		{
			frame = currentPlayerCard.FrameData[frameIndex];
			j = 0;
			if (frame.ScoreIndex.Count > 0)
			{
				int scoreindex = frame.ScoreIndex[0];
				// Cells may still be scaled from an earlier pop animation, so they are reset to
				// normal size before new text goes in.
				frame.CardFrame[1].transform.localScale = new Vector3(1, 1, 1);
				frame.CardFrame[2].transform.localScale = new Vector3(1, 1, 1);
				if (frame.LastFrame)
				{
					frame.CardFrame[1].Text = string.Empty;
					frame.CardFrame[2].Text = string.Empty;
					frame.CardFrame[3].Text = string.Empty;
					frame.CardFrame[3].transform.localScale = new Vector3(1, 1, 1);
					// Variable i keeps the first ball's count for the spare test on the second
					// ball.
					for (j = 0; j < frame.ScoreIndex.Count; j++)
					{
						scoreindex = frame.ScoreIndex[j];
						if (j == 0)
						{
							i = currentPlayerCard.Sets[scoreindex];
							if (currentPlayerCard.Sets[scoreindex] == 10)
							{
								frame.CardFrame[1].Text = "X";
							}
							else if (currentPlayerCard.Sets[scoreindex] == 0)
							{
								frame.CardFrame[1].Text = "-";
							}
							else
							{
								frame.CardFrame[1].Text = currentPlayerCard.Sets[scoreindex] + string.Empty;
							}
							ScoreCardLastText = frame.CardFrame[1];
						}
						else if (j == 1)
						{
							// A second ball that makes ten with the first is a spare unless the
							// frame's award is Strike. After a first-ball 10, a gutter second ball
							// also sums to 10 and shows '-'; 7 then 3 shows '/', and 10 then 10
							// shows X.
							if (i + currentPlayerCard.Sets[scoreindex] == 10 && frame.FrameAward != "Strike")
							{
								frame.CardFrame[2].Text = "/";
							}
							else if (currentPlayerCard.Sets[scoreindex] == 10)
							{
								frame.CardFrame[2].Text = "X";
							}
							else if (currentPlayerCard.Sets[scoreindex] == 0)
							{
								frame.CardFrame[2].Text = "-";
							}
							else if (i + currentPlayerCard.Sets[scoreindex] == 10 && frame.FrameAward != "Strike")
							{
								frame.CardFrame[2].Text = "/";
							}
							else if (currentPlayerCard.Sets[scoreindex] == 10)
							{
								frame.CardFrame[2].Text = "X";
							}
							else if (currentPlayerCard.Sets[scoreindex] == 0)
							{
								frame.CardFrame[2].Text = "-";
							}
							else
							{
								frame.CardFrame[2].Text = currentPlayerCard.Sets[scoreindex] + string.Empty;
							}
							ScoreCardLastText = frame.CardFrame[2];
						}
						else if (j == 2)
						{
							// After a strike and a second ball short of ten, the third ball can make a spare.
							if (i == 10 && currentPlayerCard.Sets[frame.ScoreIndex[1]] != 10 && currentPlayerCard.Sets[frame.ScoreIndex[1]] + currentPlayerCard.Sets[scoreindex] == 10)
							{
								frame.CardFrame[3].Text = "/";
								ScoreCardLastText = frame.CardFrame[3];
							}
							else if (currentPlayerCard.Sets[scoreindex] == 10)
							{
								frame.CardFrame[3].Text = "X";
								ScoreCardLastText = frame.CardFrame[3];
							}
							else if (currentPlayerCard.Sets[scoreindex] == 0)
							{
								frame.CardFrame[3].Text = "-";
								ScoreCardLastText = frame.CardFrame[3];
							}
							else
							{
								frame.CardFrame[3].Text = currentPlayerCard.Sets[scoreindex] + string.Empty;
								ScoreCardLastText = frame.CardFrame[3];
							}
						}
					}
					// The tenth frame's total appears once any ball is scored in it, except
					// between balls.
					if (!inbetweenframe)
					{
						frame.CardFrame[0].Text = frame.Score + string.Empty;
					}
				}
				else
				{
					frame.CardFrame[0].Text = string.Empty;
					frame.CardFrame[1].Text = string.Empty;
					frame.CardFrame[2].Text = string.Empty;
					// A first-ball 10 in frames one to nine shows X in the right cell and leaves
					// the left cell blank.
					if (scoreindex < currentPlayerCard.Sets.Count && currentPlayerCard.Sets[scoreindex] == 10)
					{
						frame.CardFrame[1].Text = string.Empty;
						frame.CardFrame[2].Text = "X";
						ScoreCardLastText = frame.CardFrame[2];
					}
					else
					{
						for (j = 0; j < frame.ScoreIndex.Count; j++)
						{
							scoreindex = frame.ScoreIndex[j];
							if (scoreindex < currentPlayerCard.Sets.Count)
							{
								if (j == 0)
								{
									i = currentPlayerCard.Sets[scoreindex];
									if (i == 0)
									{
										frame.CardFrame[1].Text = "-";
									}
									else
									{
										frame.CardFrame[1].Text = i + string.Empty;
									}
									ScoreCardLastText = frame.CardFrame[1];
								}
								else if (j == 1)
								{
									// A second ball that completes ten shows '/', and the first
									// cell is rewritten with 0 shown as '-'.
									if (currentPlayerCard.Sets[scoreindex] + i == 10)
									{
										if (i == 0)
										{
											frame.CardFrame[1].Text = "-";
										}
										else
										{
											frame.CardFrame[1].Text = i + string.Empty;
										}
										frame.CardFrame[2].Text = "/";
										ScoreCardLastText = frame.CardFrame[2];
									}
									else if (currentPlayerCard.Sets[scoreindex] == 0)
									{
										frame.CardFrame[2].Text = "-";
										ScoreCardLastText = frame.CardFrame[2];
									}
									else
									{
										frame.CardFrame[2].Text = currentPlayerCard.Sets[scoreindex] + string.Empty;
										ScoreCardLastText = frame.CardFrame[2];
									}
								}
							}
						}
					}
					if (!inbetweenframe)
					{
						// Strike and spare totals wait for their bonus ball: the total appears
						// only when ScoreIndex has a third entry and that ball exists in Sets. For
						// example, ScoreIndex 2, 3, 4 with four entries in Sets stays blank until
						// a fifth ball is recorded.
						if (frame.FrameState == "Strike")
						{
							if (frame.ScoreIndex.Count >= 3 && frame.ScoreIndex[2] < currentPlayerCard.Sets.Count)
							{
								frame.CardFrame[0].Text = frame.Score + string.Empty;
							}
							else
							{
								frame.CardFrame[0].Text = string.Empty;
							}
						}
						else if (frame.FrameState == "Spare")
						{
							if (frame.ScoreIndex.Count >= 3 && frame.ScoreIndex[2] < currentPlayerCard.Sets.Count)
							{
								frame.CardFrame[0].Text = frame.Score + string.Empty;
							}
							else
							{
								frame.CardFrame[0].Text = string.Empty;
							}
						}
						else if (frame.ScoreIndex.Count != 0)
						{
							frame.CardFrame[0].Text = frame.Score + string.Empty;
						}
					}
				}
			}
			// Each frame's last-written cell is stopped mid-tween and set back to unit x and y
			// scale, so only the final cell below gets the pop.
			if ((bool)ScoreCardLastText)
			{
				iTween.Stop(ScoreCardLastText.gameObject);
				Vector3 localScale = ScoreCardLastText.transform.localScale;
				localScale.x = 1;
				ScoreCardLastText.transform.localScale = localScale;
				localScale = ScoreCardLastText.transform.localScale;
				localScale.y = 1;
				ScoreCardLastText.transform.localScale = localScale;
			}
		}
		// No pop when nothing was written, at game over, or between balls of a frame.
		if (!(bool)ScoreCardLastText || !(getState() != "GameOver") || inbetweenframe)
		{
			return;
		}
		// The newest cell shrinks to nothing, then grows after a delay over 0.25 s: X to 3x size
		// after 6 s, '/' to 2.5x, '-' to 2x and a number to 1.5x after 4 s. OnPunchScaleComplete
		// then eases it back to normal.
		if (ScoreCardLastText.Text == "X")
		{
			ScoreCardLastText.transform.localScale = new Vector3(0, 0, 0);
			Hashtable args = new Hashtable();
			args.Add("scale", new Vector3(3, 3, 3));
			args.Add("delay", 6);
			args.Add("time", 0.25f);
			args.Add("easetype", "linear");
			args.Add("oncomplete", "OnPunchScaleComplete");
			args.Add("oncompletetarget", gameObject);
			iTween.ScaleTo(ScoreCardLastText.gameObject, args);
		}
		else if (ScoreCardLastText.Text == "/")
		{
			ScoreCardLastText.transform.localScale = new Vector3(0, 0, 0);
			Hashtable args = new Hashtable();
			args.Add("scale", new Vector3(2.5f, 2.5f, 2.5f));
			args.Add("delay", 4);
			args.Add("time", 0.25f);
			args.Add("easetype", "linear");
			args.Add("oncomplete", "OnPunchScaleComplete");
			args.Add("oncompletetarget", gameObject);
			iTween.ScaleTo(ScoreCardLastText.gameObject, args);
		}
		else if (ScoreCardLastText.Text == "-")
		{
			ScoreCardLastText.transform.localScale = new Vector3(0, 0, 0);
			Hashtable args = new Hashtable();
			args.Add("scale", new Vector3(2, 2, 2));
			args.Add("delay", 4);
			args.Add("time", 0.25f);
			args.Add("easetype", "linear");
			args.Add("oncomplete", "OnPunchScaleComplete");
			args.Add("oncompletetarget", gameObject);
			iTween.ScaleTo(ScoreCardLastText.gameObject, args);
		}
		else
		{
			ScoreCardLastText.transform.localScale = new Vector3(0, 0, 0);
			Hashtable args = new Hashtable();
			args.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
			args.Add("delay", 4);
			args.Add("time", 0.25f);
			args.Add("easetype", "linear");
			args.Add("oncomplete", "OnPunchScaleComplete");
			args.Add("oncompletetarget", gameObject);
			iTween.ScaleTo(ScoreCardLastText.gameObject, args);
		}
	}

	public virtual void ShowScoreCardGoldenPins()
	{
		// Nothing to count when no golden pins fell this frame, or at game over, where the card
		// already shows the final total.
		if (LastGPinKnockdownCount == 0 || getState() == "GameOver")
		{
			return;
		}
		// Invoke delays run on scaled time, so at the usual time scale of 2 the count starts after
		// 0.75 real seconds.
		Invoke("StartTotalGPCount", 1.5f);
	}

	public virtual void StartTotalGPCount()
	{
		GPCount = 0;
		CountTotalGPCount();
	}

	/// <summary>
	/// Each call advances the count by one and reschedules itself, speeding up as it goes: 0.1 s
	/// per step up to 10, then 0.08 to 40, 0.06 to 70, 0.04 to 100, then 0.02. For 50 pins the
	/// steps take 10×0.1 + 30×0.08 + 9×0.06 = 3.94 s of game time.
	/// </summary>
	public virtual void CountTotalGPCount()
	{
		GPCount++;
		// On the final step the total jumps to the stored GoldenPins, which ScoreSpinGP already
		// raised. The frame counter reads 0 and both texts get a punch.
		if (GPCount >= LastGPinKnockdownCount)
		{
			// LastPlayer is used because the frame handlers may already have called SwitchPlayer,
			// moving CurrentPlayer on to the next bowler.
			GPTotalText.Text = PlayerData[LastPlayer].GoldenPins + string.Empty;
			GPFrameText.Text = "0";
			Hashtable totalArgs = new Hashtable();
			totalArgs.Add("amount", new Vector3(1.5f, 1.5f, 1.5f));
			totalArgs.Add("time", 0.5f);
			iTween.PunchScale(GPTotalText.gameObject, totalArgs);
			Hashtable frameArgs = new Hashtable();
			frameArgs.Add("amount", new Vector3(0.8f, 0.8f, 0.8f));
			frameArgs.Add("time", 0.5f);
			iTween.PunchScale(GPFrameText.gameObject, frameArgs);
			return;
		}
		// Shows the pre-frame total plus the count so far, with the pins still to count in the
		// frame counter.
		GPTotalText.Text = PlayerData[LastPlayer].PrevGoldenPins + GPCount + string.Empty;
		GPFrameText.Text = LastGPinKnockdownCount - GPCount + string.Empty;
		if (GPCount <= 10)
		{
			Invoke("CountTotalGPCount", 0.1f);
		}
		else if (GPCount <= 40)
		{
			Invoke("CountTotalGPCount", 0.08f);
		}
		else if (GPCount <= 70)
		{
			Invoke("CountTotalGPCount", 0.06f);
		}
		else if (GPCount <= 100)
		{
			Invoke("CountTotalGPCount", 0.04f);
		}
		else
		{
			Invoke("CountTotalGPCount", 0.02f);
		}
	}

	/// <summary>
	/// Called by the grow tween in UpdateDisplayCard. It eases the cell back to normal size on an
	/// elastic curve.
	/// </summary>
	public virtual void OnPunchScaleComplete()
	{
		if ((bool)ScoreCardLastText)
		{
			Hashtable args = new Hashtable();
			args.Add("scale", new Vector3(1, 1, 1));
			args.Add("time", 0.5f);
			args.Add("easetype", "elastic");
			iTween.ScaleTo(ScoreCardLastText.gameObject, args);
		}
	}

	public virtual void IncreaseTipCounter()
	{
		PlayerData[CurrentPlayer].TipNum = PlayerData[CurrentPlayer].TipNum + 1;
	}

	public virtual int GetTipNumber()
	{
		return PlayerData[CurrentPlayer].TipNum;
	}

	/// <summary>
	/// Only the top-ranked player's score is submitted, both for score achievements and to the
	/// leaderboard ID taken from LevelSettings.
	/// </summary>
	public virtual void SubmitHighScore()
	{
		int[] array = BringInRank();
		int psit = array[0];
		PlayerCard pc = PlayerData[psit];
		int score = pc.GetCurrentScore();
		Debug.Log("Submitting Score : " + score + " to ID " + GameCenterID);
		AchievementMgr.GameScoreAchievement(score);
		HighScoresMgr.SubmitScore(score, GameCenterID);
	}

	public virtual int GetCurPlayerStrikeStreak()
	{
		PlayerCard currentPlayerCard = PlayerData[CurrentPlayer];
		Debug.Log("Strike Streak: " + currentPlayerCard.StrikeStreak);
		return currentPlayerCard.StrikeStreak;
	}

	/// <summary>
	/// Builds one PlayerCard per seat. The preference Player{n}On, with n counting from 1, holds
	/// the seat's user ID, and User_{id}stName holds the player's name. Every card is bound to the
	/// same ScorePanel cells, which UpdateDisplayCard rewrites for whichever player is current.
	/// </summary>
	public virtual void InitPlayerHashData(int NumPlayers)
	{
		Debug.Log("Init Player Hash Data :" + NumPlayers);
		PlayerCount = NumPlayers;
		PlayerData = new PlayerCard[NumPlayers];
		GameOverPanel = GameObject.Find("GameOver_Panel");
		for (int i = 0; i < NumPlayers; i++)
		{
			PlayerData[i] = new PlayerCard();
			PlayerData[i].PlayerPos = i;
			PlayerData[i].FinalScoreCard = GameObject.Find("Player" + (i + 1) + "_Scorecard");
			PlayerData[i].ID = PlayerPrefs.GetInt("Player" + (i + 1) + "On");
			PlayerData[i].PlayerName = PlayerPrefs.GetString("User_" + PlayerData[i].ID + "stName");
			SetScoreCardSprites(PlayerData[i], ScorePanel, i + 1);
		}
	}

	/// <summary>
	/// Shows only the winner's end card and plays the matching end commentary. The card starts at x
	/// −600, y 160 and springs to x 0 over 1 s. EndScoreCards is indexed by seat, so the ranking
	/// supplies the index.
	/// </summary>
	public virtual void BringInWinningCard()
	{
		int i = 0;
		int[] array = BringInRank();
		CallEndGameCom(array[0]);
		int index = array[i];
		GameObject card = EndScoreCards[index];
		card.SetActiveRecursively(true);
		Vector3 localPosition = card.transform.localPosition;
		localPosition.z = 0;
		card.transform.localPosition = localPosition;
		localPosition = card.transform.localPosition;
		localPosition.y = 160;
		card.transform.localPosition = localPosition;
		localPosition = card.transform.localPosition;
		localPosition.x = -600;
		card.transform.localPosition = localPosition;
		Hashtable args = new Hashtable();
		args.Add("x", 0);
		args.Add("islocal", true);
		args.Add("delay", 0.1f);
		args.Add("time", 1);
		args.Add("easetype", "spring");
		iTween.MoveTo(card, args);
	}

	/// <summary>
	/// Slides every card in rank order: the j-th card sits at y 160 − 60j and z −10j and starts j
	/// seconds later. With three players the cards land at y 160, 100 and 40.
	/// </summary>
	public virtual void BringInOtherCards()
	{
		int j = 0;
		int[] array = BringInRank();
		CallEndGameCom(array[0]);
		for (j = 0; j < PlayerCount; j++)
		{
			int index = array[j];
			GameObject card = EndScoreCards[index];
			card.SetActiveRecursively(true);
			Vector3 localPosition = card.transform.localPosition;
			localPosition.z = j * -10;
			card.transform.localPosition = localPosition;
			localPosition = card.transform.localPosition;
			localPosition.y = 160 - j * 60;
			card.transform.localPosition = localPosition;
			localPosition = card.transform.localPosition;
			localPosition.x = -600;
			card.transform.localPosition = localPosition;
			Hashtable args = new Hashtable();
			args.Add("x", 0);
			args.Add("islocal", true);
			args.Add("delay", j * 1);
			args.Add("time", 1);
			args.Add("easetype", "spring");
			iTween.MoveTo(card, args);
		}
	}

	/// <summary>
	/// CurrentPlayer is pointed at each seat in turn, because SetScoreCardSprites and
	/// UpdateDisplayCard read the current player. SetGameOverCard rebinds that seat's cells to its
	/// end card, so the redraw writes there.
	/// </summary>
	public virtual void GameOverScoreCards()
	{
		int i;
		for (i = 0; i < PlayerCount; i++)
		{
			CurrentPlayer = i;
			// Inside SetScoreCardSprites, each call also adds that seat's golden pins to the saved
			// skPinsEarned total.
			SetGameOverCard(PlayerData[i], i + 1);
			UpdateDisplayCard(false);
		}
		int[] array = BringInRank();
		int earnedPins = 0;
		i = 0;
		for (; i < PlayerCount; i++)
		{
			int index = array[i];
			earnedPins += PlayerData[index].GoldenPins;
		}
		// Read after the loop, so it already includes the pins just added.
		int spendablePins = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		EndTotalGoldPinsInfoText.Text = Regex.Replace(earnedPins + string.Empty, "(\\d)(?=(\\d{3})+$)", "$1,") + " Golden Pins Earned";
		EndPromptInfo.Text = "You have " + Regex.Replace(spendablePins + string.Empty, "(\\d)(?=(\\d{3})+$)", "$1,") + " golden pins to spend!";
		// With four players the golden pin line is moved off screen to y −5000.
		if (PlayerCount == 4)
		{
			Vector3 position = EndTotalGoldPinsInfoText.transform.position;
			position.y = -5000;
			EndTotalGoldPinsInfoText.transform.position = position;
		}
		AchievementMgr.GoldPinsAchievement(earnedPins);
		SubmitHighScore();
	}

	/// <summary>
	/// Picks end-game commentary from the seat's score: 300 plays the perfect sound, 225 and up
	/// ENDGREAT, 150 and up ENDGOOD, 100 and up ENDOK, and anything lower ENDBAD. A score of 224
	/// gives ENDGOOD.
	/// </summary>
	public virtual void CallEndGameCom(int iPlayer)
	{
		int score = PlayerData[iPlayer].GetCurrentScore();
		if (score == 300)
		{
			playSound("Perfect_SND");
		}
		else if (score >= 225)
		{
			Message("ENDGREAT");
		}
		else if (score >= 150)
		{
			Message("ENDGOOD");
		}
		else if (score >= 100)
		{
			Message("ENDOK");
		}
		else
		{
			Message("ENDBAD");
		}
	}

	/// <summary>
	/// Returns seat indexes from best to worst by score, with more golden pins breaking a score
	/// tie. With one player the result is [0].
	/// </summary>
	public virtual int[] BringInRank()
	{
		int[] ranking = new int[PlayerCount];
		int rank = 0;
		rank = 0;
		for (; rank < PlayerCount; rank++)
		{
			ranking[rank] = rank;
		}
		int[] result;
		if (PlayerCount == 1)
		{
			result = ranking;
		}
		else
		{
			int seat = 0;
			int score = 0;
			int rankScore = 0;
			rank = 0;
			for (; rank < PlayerCount - 1; rank++)
			{
				// A selection-style pass: each later entry that beats the entry at position rank is
				// swapped into it. For scores 120, 180, 150 the result is [1, 2, 0].
				for (int i = rank; i < PlayerCount - 1; i++)
				{
					score = PlayerData[ranking[i + 1]].GetCurrentScore();
					rankScore = PlayerData[ranking[rank]].GetCurrentScore();
					// A tie in both score and golden pins makes no swap.
					if (score > rankScore || (score == rankScore && PlayerData[ranking[i + 1]].GoldenPins > PlayerData[ranking[rank]].GoldenPins))
					{
						seat = ranking[rank];
						ranking[rank] = ranking[i + 1];
						ranking[i + 1] = seat;
					}
				}
			}
			result = ranking;
		}
		return result;
	}

	public virtual void SetGameOverCard(PlayerCard pc, int pIndex)
	{
		SetScoreCardSprites(pc, EndScoreCards[pIndex - 1], pIndex);
	}

	/// <summary>
	/// Binds a PlayerCard's frame cells to a score card's SpriteTexts. ScoreFrame_1 to
	/// ScoreFrame_10 give cell 0, their Set_1 and Set_2 children cells 1 and 2, and Set_3, where
	/// present, cell 3. Existing entries are overwritten in place, otherwise appended, so the index
	/// order is the same on first binding and on rebinding.
	/// </summary>
	public virtual void SetScoreCardSprites(PlayerCard pc, GameObject sc, int PlayerIndex)
	{
		int i = 0;
		GameObject frame;
		SpriteText spritetext;
		for (i = 0; i < 10; i++)
		{
			frame = sc.transform.Find("ScoreFrame_" + (i + 1)).gameObject;
			spritetext = (SpriteText)frame.GetComponent("SpriteText");
			if (pc.FrameData[i].CardFrame.Count > 0 && (bool)pc.FrameData[i].CardFrame[0])
			{
				pc.FrameData[i].CardFrame[0] = spritetext;
			}
			else
			{
				pc.FrameData[i].CardFrame.Add(spritetext);
			}
			spritetext.Text = string.Empty;
			spritetext = (SpriteText)frame.transform.Find("Set_1").GetComponent("SpriteText");
			if (pc.FrameData[i].CardFrame.Count > 1 && (bool)pc.FrameData[i].CardFrame[1])
			{
				pc.FrameData[i].CardFrame[1] = spritetext;
			}
			else
			{
				pc.FrameData[i].CardFrame.Add(spritetext);
			}
			spritetext.Text = string.Empty;
			spritetext = (SpriteText)frame.transform.Find("Set_2").GetComponent("SpriteText");
			if (pc.FrameData[i].CardFrame.Count > 2 && (bool)pc.FrameData[i].CardFrame[2])
			{
				pc.FrameData[i].CardFrame[2] = spritetext;
			}
			else
			{
				pc.FrameData[i].CardFrame.Add(spritetext);
			}
			spritetext.Text = string.Empty;
			if ((bool)frame.transform.Find("Set_3"))
			{
				spritetext = (SpriteText)frame.transform.Find("Set_3").GetComponent("SpriteText");
				if (pc.FrameData[i].CardFrame.Count > 3 && (bool)pc.FrameData[i].CardFrame[3])
				{
					pc.FrameData[i].CardFrame[3] = spritetext;
				}
				else
				{
					pc.FrameData[i].CardFrame.Add(spritetext);
				}
				spritetext.Text = string.Empty;
			}
			spritetext = (SpriteText)sc.transform.Find("ScoreCardName").GetComponent("SpriteText");
			// The name and golden pin total come from PlayerData[CurrentPlayer], not from pc.
			// GameOverScoreCards sets CurrentPlayer to the seat before calling.
			spritetext.Text = PlayerData[CurrentPlayer].PlayerName;
		}
		SpriteText gpSpriteText = (SpriteText)sc.transform.Find("GoldPinTotal").GetComponent("SpriteText");
		gpSpriteText.Text = PlayerData[CurrentPlayer].GoldenPins + string.Empty;
		// Each call adds the current player's GoldenPins to the saved skPinsEarned total; a
		// missing key counts as 0.
		int num = PlayerData[CurrentPlayer].GoldenPins;
		if (PlayerPrefs.HasKey("skPinsEarned"))
		{
			num += PlayerPrefs.GetInt("skPinsEarned");
		}
		PlayerPrefs.SetInt("skPinsEarned", num);
	}

	public virtual void initPlayerData(int pos, string playerName)
	{
		Debug.Log("Init " + playerName + " data");
		PlayerData[pos].PlayerName = playerName;
	}

	/// <summary>
	/// Copies per-level values from the LevelSettings component on the object named LevelSettings.
	/// These are the cubemaps, IDs, ambient light, the skybox if set, and the reward texture, with
	/// DefaultRewardTexture as fallback.
	/// </summary>
	public virtual void SetLevelSettings()
	{
		Debug.Log("Set Level Settings");
		LevelSettings levelSettings = (LevelSettings)GameObject.Find("LevelSettings").GetComponent("LevelSettings");
		UserMap = levelSettings.UserMap;
		SphereMap = levelSettings.SphereMap;
		OpenFeintID = levelSettings.OpenFeintID;
		GameCenterID = levelSettings.GameCenterID;
		if ((bool)levelSettings.Skybox)
		{
			RenderSettings.skybox = levelSettings.Skybox;
		}
		if ((bool)levelSettings.RewardTexture)
		{
			RewardMaterial.mainTexture = levelSettings.RewardTexture;
		}
		else
		{
			RewardMaterial.mainTexture = DefaultRewardTexture;
		}
		RenderSettings.ambientLight = levelSettings.AmbientLight;
	}

	public virtual void Start()
	{
		StartCoroutine_Auto(Init());
	}

	/// <summary>
	/// Time is frozen while the scene is wired up, then restored to DefaultTimeScale before the
	/// short wait.
	/// </summary>
	public virtual IEnumerator Init()
	{
		Debug.Log("Init Level");
		// Saves the loaded scene name; FinalGameOver and UpdateOutput read it back as the level
		// key.
		PlayerPrefs.SetString("SelectedLevel", Application.loadedLevelName);
		Time.timeScale = 0;
		int NumPlayers = PlayerPrefs.GetInt("NumberPlayers");
		// Captured so that OnDestroy can restore gravity.
		DefaultGravity = Physics.gravity;
		InitPlayerHashData(NumPlayers);
		// Without the invite button, the achievement and high score buttons are moved to x −74 and
		// 74.
		if (PlayerPrefs.GetInt("inviteBtnEnabled") != 1)
		{
			UnityEngine.Object.Destroy(InviteBtn);
			Vector3 position = AchievementBtn.transform.position;
			position.x = -74;
			AchievementBtn.transform.position = position;
			position = HighScoreBtn.transform.position;
			position.x = 74;
			HighScoreBtn.transform.position = position;
			position = GameCenterBtn.transform.position;
			position.x = 74;
			GameCenterBtn.transform.position = position;
		}
		UnityEngine.Object.Destroy(GameCenterBtn);
		GreystripeManager.fetchAd();
		// When pinPurchase is 0, the golden pin button loses its collider and cannot be tapped.
		if (PlayerPrefs.GetInt("pinPurchase") == 0)
		{
			UnityEngine.Object.Destroy(GPBtn.collider);
		}
		SetLevelSettings();
		HideRewardText();
		// Parenting these objects under this one puts them inside the hierarchy that Message and
		// setState broadcast to.
		Player.transform.parent = transform;
		PanelMgr.transform.parent = transform;
		PinSetup = (PinController)GameObject.Find("PinSetup").GetComponent("PinController");
		PinSetup.transform.parent = transform;
		Replay1Mgr = (CamController)GameObject.Find("Replay1").GetComponent("CamController");
		Replay2Mgr = (CamController)GameObject.Find("Replay2").GetComponent("CamController");
		IntroMgr = (CamController)GameObject.Find("Intro").GetComponent("CamController");
		EndgameMgr = (CamController)GameObject.Find("EndGame").GetComponent("CamController");
		TransitionMgr = (CamController)GameObject.Find("Transition").GetComponent("CamController");
		MenuBgk.SetActiveRecursively(false);
		// Hides score cards for unused seats, counting down from 4. With two players,
		// Player4_Scorecard and Player3_Scorecard are deactivated and moved to x −7000.
		int j = 4;
		while (j > NumPlayers)
		{
			GameObject scorecard = GameObject.Find("Player" + j + "_Scorecard");
			if ((bool)scorecard)
			{
				scorecard.SetActiveRecursively(false);
				Vector3 scorecardPosition = scorecard.transform.position;
				scorecardPosition.x = -7000;
				scorecard.transform.position = scorecardPosition;
				scorecard.active = false;
			}
			j--;
		}
		// The commentator object is moved under this object too, so broadcast commentary messages
		// reach it.
		CommentatorMgr commentatorMgr = (CommentatorMgr)GameObject.Find("Commentators").GetComponent("CommentatorMgr");
		if ((bool)commentatorMgr)
		{
			commentatorMgr.gameObject.transform.parent = transform;
			commentatorMgr.Init();
		}
		setState("InitGame");
		Vector3 localScale = SpinPlate.transform.localScale;
		localScale.z = 0;
		SpinPlate.transform.localScale = localScale;
		BallSelectionMgr.gameObject.SetActiveRecursively(false);
		for (int i = 0; i < Panels.Length; i++)
		{
			Panels[i].SetActiveRecursively(false);
		}
		// The CurrentPlayer preference holds a user ID, here seat one's, while the CurrentPlayer
		// field holds seat index 0.
		PlayerPrefs.SetInt("CurrentPlayer", PlayerPrefs.GetInt("Player1On"));
		CurrentPlayer = 0;
		Time.timeScale = DefaultTimeScale;
		GameObject[] SoundObjects = GameObject.FindGameObjectsWithTag("Sound");
		int l = 0;
		int m;
		// SOUND and COMM are stored as integers and used directly as volume, so 0 mutes and 1 is
		// full volume. Music plays at 0.4 when MUSIC is on.
		for (m = SoundObjects.Length; l < m; l++)
		{
			SoundObjects[l].audio.volume = PlayerPrefs.GetInt("SOUND");
		}
		SoundObjects = GameObject.FindGameObjectsWithTag("Commentators");
		int n = 0;
		for (m = SoundObjects.Length; n < m; n++)
		{
			SoundObjects[n].audio.volume = PlayerPrefs.GetInt("COMM");
		}
		SoundObjects = GameObject.FindGameObjectsWithTag("Music");
		int k = 0;
		for (m = SoundObjects.Length; k < m; k++)
		{
			if (PlayerPrefs.GetInt("MUSIC") != 0)
			{
				SoundObjects[k].audio.volume = 0.4f;
			}
			else
			{
				SoundObjects[k].audio.volume = 0;
			}
		}
		GameObject levelSettingsObject = GameObject.Find("LevelSettings");
		if ((bool)levelSettingsObject)
		{
			levelSettingsObject.transform.parent = transform;
		}
		changeCubemaps();
		LastPlayer = CurrentPlayer;
		InitRewards();
		PowerUpMgr.SetCounters();
		// The social dialog's backdrop starts fully transparent; StartSocialEntry fades it in.
		Color bkgColor = UserBkg.renderer.material.color;
		bkgColor.a = 0;
		UserBkg.renderer.material.color = bkgColor;
		// Waits a tenth of a second of scaled time before choosing between the tutorial prompt and
		// the intro.
		yield return new WaitForSeconds(0.1f);
		// With the tutorial flag set, the game freezes on the Confirm_Tutorial panel until SkipTut
		// or ShowTut starts the intro.
		if (PlayerPrefs.GetInt("TUTORIAL") != 0)
		{
			Time.timeScale = 0;
			PanelMgr.BringInImmediate("Confirm_Tutorial");
		}
		else
		{
			IntroTransition();
			PlayMusic();
			setState("Intro");
		}
		PinDisplay.CurrentName = PlayerData[CurrentPlayer].PlayerName;
	}

	public virtual void Rolling()
	{
		PanelMgr.Dismiss();
	}

	public virtual int GetCurrentFrame()
	{
		return PlayerData[CurrentPlayer].CurrentFrame;
	}

	/// <summary>
	/// Prepares the next frame. It is the transition camera's callback from ScoreCardTransition and
	/// is also reached by tapping in FixedUpdate. It clears the spin meter, golden pin counters and
	/// reward, redraws the card, then enters GameOver or ResetFrame.
	/// </summary>
	public virtual void ResetFrameHelper()
	{
		Debug.Log("ResetFrameHelper");
		// LastPlayer keeps the seat whose golden pin count the scorecard animates, even after
		// CurrentPlayer changes.
		LastPlayer = CurrentPlayer;
		PlayerPrefs.SetString("CurrentPowerUp", string.Empty);
		Hashtable args = new Hashtable();
		args.Add("alpha", 1);
		args.Add("time", 0);
		args.Add("easetype", "linear");
		iTween.FadeTo(SpinMeter, args);
		GPFrameText.Text = "0";
		Vector3 localScale = GPSpinBar.transform.localScale;
		localScale.z = 0;
		GPSpinBar.transform.localScale = localScale;
		GPMultiText.Text = "1x";
		GPFrameText.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		GPMultiText.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		ScoreCardGPText.transform.localScale = new Vector3(1, 1, 1);
		GoldpinTotal.transform.localScale = new Vector3(1, 1, 1);
		camTimeComplete = -1;
		GPSpinFactor = 0;
		GPSpinTotal = 0;
		StopBallRollingSound();
		localScale = GPSpinBar.transform.localScale;
		localScale.z = 0;
		GPSpinBar.transform.localScale = localScale;
		SpinMeterParticleBar.emit = false;
		SpinMeterParticleBar2.emit = false;
		PlayerReachedBar1 = false;
		PlayerReachedBar2 = false;
		LastGPinKnockdownCount = 0;
		LastPinKnockdownCount = 0;
		IsSplit = false;
		HideRewardText();
		HidePins = false;
		// PrevGoldenPins snapshots the total before the coming frame. The next count-up starts
		// from it, and the card shows it before the frame ends.
		PlayerData[CurrentPlayer].PrevGoldenPins = PlayerData[CurrentPlayer].GoldenPins;
		PlayerFrameText.Text = "Score:" + PlayerData[CurrentPlayer].GetCurrentScore();
		UpdateDisplayCard(false);
		if (IsSplit)
		{
			Invoke("HideSplitText", 2);
		}
		// Speed goes back to 2, since replays run at time scale 1.
		Time.timeScale = 2;
		StopAllSounds();
		IntroMgr.StopAllCams();
		// Pins are reset for a new frame unless every player has finished, in which case only the
		// recording is cleared.
		if (!CheckPlayerGameOver())
		{
			Message("PinsResetFrame");
		}
		else
		{
			Message("ClearRecording");
		}
		if ((bool)ScoreCardLastText)
		{
			ScoreCardLastText.transform.localScale = new Vector3(1, 1, 1);
		}
		if (CheckPlayerGameOver())
		{
			setState("GameOver");
			return;
		}
		// SpinBase at y 65 is the closed meter position, and LateUpdate then flattens SpinPlate.
		Vector3 localPosition = SpinBase.transform.localPosition;
		localPosition.y = 65;
		SpinBase.transform.localPosition = localPosition;
		setState("ResetFrame");
		EnableSmoothFollowLocked();
	}

	public virtual void InitRewards()
	{
		int i = 0;
		for (i = 0; i < StrikeRewards.Length; i++)
		{
			StrikeRewards[i].SetActiveRecursively(false);
		}
		for (i = 0; i < SpareRewards.Length; i++)
		{
			SpareRewards[i].SetActiveRecursively(false);
		}
		for (i = 0; i < SplitRewards.Length; i++)
		{
			SplitRewards[i].SetActiveRecursively(false);
		}
		for (i = 0; i < TurkeyRewards.Length; i++)
		{
			TurkeyRewards[i].SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Activates and animates a random effect from the matching array. Random.Range with integer
	/// bounds excludes the upper bound, so any index from 0 to Length − 1 can be drawn. An
	/// unrecognised name replays whatever CurrentReward already holds.
	/// </summary>
	public virtual void PlayReward(string reward)
	{
		Debug.Log("Play Reward " + reward);
		if (reward == "Strike")
		{
			CurrentReward = StrikeRewards[UnityEngine.Random.Range(0, StrikeRewards.Length)];
		}
		else if (reward == "Spare")
		{
			CurrentReward = SpareRewards[UnityEngine.Random.Range(0, SpareRewards.Length)];
		}
		else if (reward == "Split")
		{
			CurrentReward = SplitRewards[UnityEngine.Random.Range(0, SplitRewards.Length)];
		}
		else if (reward == "Turkey")
		{
			CurrentReward = TurkeyRewards[UnityEngine.Random.Range(0, TurkeyRewards.Length)];
		}
		CurrentReward.SetActiveRecursively(true);
		CurrentReward.animation.Play();
	}

	/// <summary>
	/// Prepares the next ball of the same frame and serves as the intro camera's callback. It
	/// resets the spin meter like ResetFrameHelper but keeps golden pin totals, and redraws with
	/// inbetweenframe true so frame totals stay hidden.
	/// </summary>
	public virtual void ResetPlayerHelper()
	{
		Debug.Log("ResetPlayerHelper");
		Hashtable args = new Hashtable();
		args.Add("alpha", 1);
		args.Add("time", 0);
		args.Add("easetype", "linear");
		iTween.FadeTo(SpinMeter, args);
		GPFrameText.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		GPMultiText.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		Vector3 localScale = GPSpinBar.transform.localScale;
		localScale.z = 0;
		GPSpinBar.transform.localScale = localScale;
		GPMultiText.Text = "1x";
		GPSpinFactor = 0;
		GPSpinTotal = 0;
		IntroMgr.StopAllCams();
		StopBallRollingSound();
		SpinMeterParticleBar.emit = false;
		SpinMeterParticleBar2.emit = false;
		PlayerReachedBar1 = false;
		PlayerReachedBar2 = false;
		HidePins = false;
		camTimeComplete = -1;
		ScoreCardGPText.transform.localScale = new Vector3(1, 1, 1);
		StopSpecSound("Gutter_SND");
		// A split label stays up for 3 s before HideSplitText clears it; other rewards are cleared
		// at once.
		if (IsSplit)
		{
			Invoke("HideSplitText", 3);
		}
		else
		{
			HideRewardText();
		}
		GPSpinFactor = 0;
		Time.timeScale = 2;
		if ((bool)ScoreCardLastText)
		{
			ScoreCardLastText.transform.localScale = new Vector3(1, 1, 1);
		}
		if (CheckPlayerGameOver())
		{
			setState("GameOver");
			return;
		}
		UpdateDisplayCard(true);
		Vector3 localPosition = SpinBase.transform.localPosition;
		localPosition.y = 65;
		SpinBase.transform.localPosition = localPosition;
		Message("ClearRecording");
		PlayerPrefs.SetString("CurrentPowerUp", string.Empty);
		// Between balls the pin message is PinsResetPlayer rather than PinsResetFrame.
		Message("PinsResetPlayer");
		setState("ResetPlayer");
		EnableSmoothFollowLocked();
	}

	/// <summary>
	/// Advances to the next seat, wrapping after the last: with three players, 0 → 1 → 2 → 0.
	/// PrevPlayer keeps the seat left behind, and the CurrentPlayer preference gets the new seat's
	/// user ID. With one player nothing changes, PrevPlayer included.
	/// </summary>
	public virtual void SwitchPlayer()
	{
		if (PlayerData.Length == 1)
		{
			return;
		}
		PrevPlayer = CurrentPlayer;
		if (CurrentPlayer < PlayerData.Length - 1)
		{
			CurrentPlayer++;
			int userId = PlayerPrefs.GetInt("Player" + (CurrentPlayer + 1) + "On");
			PlayerPrefs.SetInt("CurrentPlayer", userId);
			PinDisplay.CurrentName = PlayerData[CurrentPlayer].PlayerName;
		}
		else
		{
			CurrentPlayer = 0;
			int userId = PlayerPrefs.GetInt("Player" + (CurrentPlayer + 1) + "On");
			PlayerPrefs.SetInt("CurrentPlayer", userId);
			PinDisplay.CurrentName = PlayerData[CurrentPlayer].PlayerName;
		}
		Debug.Log("Switching to player " + (CurrentPlayer + 1));
	}

	public virtual void Message(string func)
	{
		// Reaches this object and every child; nobody implementing func is not an error.
		gameObject.BroadcastMessage(func, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void ballSelect()
	{
		setState("BallSelect");
	}

	/// <summary>
	/// Setting the state already held does nothing, so each change is broadcast once. Otherwise the
	/// old state moves to prevState and the new name is broadcast, which is how names such as
	/// Strike, Spare, Continue and GameOver reach the methods of the same name.
	/// </summary>
	public virtual void setState(string s)
	{
		if (curState == s)
		{
			return;
		}
		Debug.Log("Go to state: " + s + " from " + curState);
		prevState = curState;
		curState = s;
		BroadcastMessage(curState, SendMessageOptions.DontRequireReceiver);
	}

	public virtual string getState()
	{
		return curState;
	}

	public virtual string getPrevState()
	{
		return prevState;
	}

	public virtual void PlayMusic()
	{
		// Music-tagged objects are messaged one by one as well as this object's own tree, so music
		// objects outside the hierarchy also start.
		GameObject[] musicObjects = GameObject.FindGameObjectsWithTag("Music");
		int i = 0;
		for (int j = musicObjects.Length; i < j; i++)
		{
			musicObjects[i].gameObject.BroadcastMessage("PlaySound", "Music", SendMessageOptions.DontRequireReceiver);
		}
		gameObject.BroadcastMessage("PlaySound", "Music", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void playSound(string snd)
	{
		// Plays only when the SOUND preference is non-zero.
		if (PlayerPrefs.GetInt("SOUND") != 0)
		{
			gameObject.BroadcastMessage("PlaySound", snd, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void playRandomSound(string snd)
	{
		if (PlayerPrefs.GetInt("SOUND") != 0)
		{
			gameObject.BroadcastMessage("PlayRandomSound", snd, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void StopAllSounds()
	{
		// Passes an empty name to every StopSound receiver, while StopSpecSound passes a specific
		// sound.
		gameObject.BroadcastMessage("StopSound", string.Empty, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void StopSpecSound(string snd)
	{
		gameObject.BroadcastMessage("StopSound", snd, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void StopBallRollingSound()
	{
		// Stops the rolling sound through its own playState reference instead of a broadcast.
		Rolling_SND.StopSound("Rolling_SND");
	}

	public virtual void StopCrowdRollingSound()
	{
		gameObject.BroadcastMessage("StopSound", "Crowd_Rolling", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void playStrike()
	{
		PlayReward("Strike");
	}

	public virtual void playTurkey()
	{
		PlayReward("Turkey");
	}

	public virtual void playSpare()
	{
		PlayReward("Spare");
	}

	public virtual void HideRewardText()
	{
		if ((bool)CurrentReward)
		{
			CurrentReward.SetActiveRecursively(false);
		}
	}

	public virtual void HideSplitText()
	{
		if ((bool)CurrentReward)
		{
			CurrentReward.SetActiveRecursively(false);
		}
	}

	public virtual void playGutterball()
	{
		gameObject.BroadcastMessage("Play", "Gutterball", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void changeCubemaps()
	{
		// Only when SetLevelSettings supplied a sphere map.
		if ((bool)SphereMap)
		{
			gameObject.BroadcastMessage("changeTexture", SphereMap, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void playCrowdSound()
	{
		gameObject.BroadcastMessage("PlayRandomSound", "CrowdTrigger_SND", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void playCheerSound()
	{
		gameObject.BroadcastMessage("PlayRandomSound", "Cheer_SND", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Starts pin detection: FixedUpdate polls the pins from the next physics step and times its
	/// waits from now.
	/// </summary>
	public virtual void determineScore()
	{
		detectPinsOnUpdate = true;
		timeComplete = Time.time;
	}

	/// <summary>
	/// Marks when a camera path finished. If pin detection is not running, FixedUpdate scores the
	/// ball once more than 15 s have passed since.
	/// </summary>
	public virtual void CamReachedEnd()
	{
		camTimeComplete = Time.time;
	}

	public virtual void Throw()
	{
		OpenMeter();
	}

	/// <summary>
	/// True once every PlayerCard reports game over. The result is then cached in IsGameOver, and
	/// the cards are not asked again.
	/// </summary>
	public virtual bool CheckPlayerGameOver()
	{
		Debug.Log("Check Player GameOver");
		bool result;
		if (IsGameOver)
		{
			result = true;
		}
		else
		{
			for (int i = 0; i < PlayerData.Length; i++)
			{
				if (!PlayerData[i].IsPlayerGameOver())
				{
					IsGameOver = false;
					result = false;
					return result;
				}
			}
			IsGameOver = true;
			result = IsGameOver;
		}
		return result;
	}

	/// <summary>
	/// Handles the FrameOver result: commentary by pin count, golden pins and card update, frame
	/// advance with a possible player switch, then a replay or straight to the scorecard.
	/// </summary>
	public virtual IEnumerator FrameOver()
	{
		Debug.Log("Frame over");
		detectPinsOnUpdate = false;
		// No pins sends Miss, one pin One, 2 to 4 Few, and 6 or more Most.
		if (LastPinKnockdownCount == 0)
		{
			Message("Miss");
		}
		else if (LastPinKnockdownCount == 1)
		{
			Message("One");
		}
		else if (LastPinKnockdownCount >= 6)
		{
			Message("Most");
		}
		else if (LastPinKnockdownCount > 1 && LastPinKnockdownCount < 5)
		{
			Message("Few");
		}
		PlayerBall.BroadcastMessage("TurnOffParticles", SendMessageOptions.DontRequireReceiver);
		// Golden pins are banked before the card redraw and before IncFrame can move CurrentPlayer
		// on to the next bowler.
		ScoreSpinGP("FrameOver");
		UpdateDisplayCard(false);
		if (PlayerData[CurrentPlayer].IncFrame())
		{
			SwitchPlayer();
		}
		BallController bowlingball = PlayerController.BallCtrl;
		TransformRecord bTrans = (TransformRecord)bowlingball.GetComponent("TransformRecord");
		bowlingball.IgnoreCollider = true;
		// Replay length is a tenth of the ball's recorded positions, or 5 when the ball has no
		// TransformRecord. For example, 240 recorded positions give 24.
		ReplayFrames = 5;
		if ((bool)bTrans)
		{
			ReplayFrames = (int)(bTrans.GetCurrentRecordingPosition() * 0.1f);
		}
		DisableSmoothFollowLocked();
		Message("ResetCameraSettings");
		setState("Replay");
		// Replays run at normal speed. Invoke delays follow the time scale, so the scorecard comes
		// 0.25 s per replay frame later: 6 s for 24.
		Time.timeScale = 1;
		// The replay option is read for PrevPlayer, the seat SwitchPlayer last moved away from.
		if (PlayerPrefs.GetInt("REPLAY_" + PlayerData[PrevPlayer].ID) != 0)
		{
			Replay1();
			Invoke("ScoreCardTransition", ReplayFrames * 0.25f);
			yield return new WaitForSeconds(1);
		}
		else
		{
			ScoreCardTransition();
		}
	}

	/// <summary>
	/// Waits 1 s, then, with the option on, plays two replays. The second starts after ReplayFrames
	/// × 0.25 s and the scorecard after twice that, so 24 frames give 6 s and 12 s.
	/// </summary>
	public virtual IEnumerator StrikeReplay()
	{
		yield return new WaitForSeconds(1);
		BallController bowlingball = PlayerController.BallCtrl;
		TransformRecord bTrans = (TransformRecord)bowlingball.GetComponent("TransformRecord");
		bowlingball.IgnoreCollider = true;
		ReplayFrames = 5;
		if ((bool)bTrans)
		{
			ReplayFrames = (int)(bTrans.GetCurrentRecordingPosition() * 0.1f);
		}
		DisableSmoothFollowLocked();
		Message("ResetCameraSettings");
		setState("Replay");
		if (PlayerPrefs.GetInt("REPLAY_" + PlayerData[PrevPlayer].ID) != 0)
		{
			Time.timeScale = 1;
			Replay1();
			Invoke("Replay2", ReplayFrames * 0.25f);
			Invoke("ScoreCardTransition", ReplayFrames * 0.5f);
		}
		else
		{
			ScoreCardTransition();
		}
	}

	/// <summary>
	/// Stores the recording position from which both replays start.
	/// </summary>
	public virtual void SetCurrentRecordingPos()
	{
		TransformRecord tr = (TransformRecord)Player.BowlingBall.GetComponent("TransformRecord");
		if ((bool)tr)
		{
			StartReplayFrame = tr.GetCurrentRecordingPosition();
		}
	}

	/// <summary>
	/// Same as StrikeReplay, but with a single replay.
	/// </summary>
	public virtual IEnumerator SpareReplay()
	{
		yield return new WaitForSeconds(1);
		BallController bowlingball = PlayerController.BallCtrl;
		TransformRecord bTrans = (TransformRecord)bowlingball.GetComponent("TransformRecord");
		bowlingball.IgnoreCollider = true;
		ReplayFrames = 5;
		if ((bool)bTrans)
		{
			ReplayFrames = (int)(bTrans.GetCurrentRecordingPosition() * 0.1f);
		}
		DisableSmoothFollowLocked();
		Message("ResetCameraSettings");
		setState("Replay");
		if (PlayerPrefs.GetInt("REPLAY_" + PlayerData[PrevPlayer].ID) != 0)
		{
			Time.timeScale = 1;
			Replay1();
			Invoke("ScoreCardTransition", ReplayFrames * 0.25f);
		}
		else
		{
			ScoreCardTransition();
		}
	}

	public virtual IEnumerator Strike()
	{
		Debug.Log("Strike");
		detectPinsOnUpdate = false;
		// HidePins makes ScoreCardTransition hide every pin, not only the fallen ones.
		HidePins = true;
		AchievementMgr.StrikeAchievement(PlayerData[CurrentPlayer].StrikeStreak);
		// Stats are written before IncFrame and SwitchPlayer, so the user ID in the CurrentPlayer
		// preference is still the bowler's.
		int userId = PlayerPrefs.GetInt("CurrentPlayer");
		int strikes = PlayerPrefs.GetInt("User_" + userId + "stStrikesTotal");
		PlayerPrefs.SetInt("User_" + userId + "stStrikesTotal", strikes + 1);
		PlayerBall.BroadcastMessage("TurnOffParticles", SendMessageOptions.DontRequireReceiver);
		PlayerPrefs.SetInt("StrikeTotal", 0);
		PlayerData[CurrentPlayer].NumStrikes = PlayerData[CurrentPlayer].NumStrikes + 1;
		// A streak of 2 announces a double and 3 a turkey with the turkey reward. Any other streak
		// uses the ordinary strike audio and reward.
		if (PlayerData[CurrentPlayer].StrikeStreak == 2)
		{
			Message("Double");
			playStrike();
		}
		else if (PlayerData[CurrentPlayer].StrikeStreak == 3)
		{
			Message("Turkey");
			playTurkey();
		}
		else
		{
			Message("StrikeAudio");
			playStrike();
		}
		playCheerSound();
		// The power-up active for this ball earns its strike achievement.
		string CurPowerUp = PlayerPrefs.GetString("CurrentPowerUp");
		if (CurPowerUp == "PowerUpBomb")
		{
			AchievementMgr.AwardAchievement("pow_bomb1", 100);
		}
		else if (CurPowerUp == "PowerUpSplit")
		{
			AchievementMgr.AwardAchievement("pow_splits1", 100);
		}
		else if (CurPowerUp == "PowerUpSteer")
		{
			AchievementMgr.AwardAchievement("pow_steer1", 100);
		}
		ScoreSpinGP("Strike");
		UpdateDisplayCard(false);
		if (PlayerData[CurrentPlayer].IncFrame())
		{
			SwitchPlayer();
		}
		// The replay coroutine runs on its own; the 3 s wait afterwards only delays the end of
		// this coroutine.
		StartCoroutine_Auto(StrikeReplay());
		yield return new WaitForSeconds(3);
	}

	/// <summary>
	/// Counts the split in the global and the per-user split totals.
	/// </summary>
	public virtual void SPLIT()
	{
		IsSplit = true;
		PlayReward("Split");
		int splitTotal = PlayerPrefs.GetInt("stSplitTotal") + 1;
		PlayerPrefs.SetInt("stSplitTotal", splitTotal);
		int userId = PlayerPrefs.GetInt("CurrentPlayer");
		int userSplits = PlayerPrefs.GetInt("User_" + userId + "stSplitTotal");
		PlayerPrefs.SetInt("User_" + userId + "stSplitTotal", userSplits + 1);
	}

	/// <summary>
	/// Reached by the SPLIT710 message from Continue, and records the split the same way as SPLIT.
	/// </summary>
	public virtual void SPLIT710()
	{
		IsSplit = true;
		PlayReward("Split");
		int splitTotal = PlayerPrefs.GetInt("stSplitTotal") + 1;
		PlayerPrefs.SetInt("stSplitTotal", splitTotal);
		int userId = PlayerPrefs.GetInt("CurrentPlayer");
		int userSplits = PlayerPrefs.GetInt("User_" + userId + "stSplitTotal");
		PlayerPrefs.SetInt("User_" + userId + "stSplitTotal", userSplits + 1);
	}

	public virtual IEnumerator Spare()
	{
		Debug.Log("Spare");
		detectPinsOnUpdate = false;
		HidePins = true;
		AchievementMgr.SpareAchievement();
		PlayerData[CurrentPlayer].NumSpares = PlayerData[CurrentPlayer].NumSpares + 1;
		int userId = PlayerPrefs.GetInt("CurrentPlayer");
		int spares = PlayerPrefs.GetInt("User_" + userId + "stSparesTotal");
		PlayerPrefs.SetInt("User_" + userId + "stSparesTotal", spares + 1);
		playSpare();
		PlayerBall.BroadcastMessage("TurnOffParticles", SendMessageOptions.DontRequireReceiver);
		// If a split was left on this frame, the spare counts as a pickup. That sends SPLITPICKUP
		// commentary, checks the split achievement for SplitName and raises both pickup totals.
		if (IsSplit)
		{
			Message("SPLITPICKUP");
			AchievementMgr.SplitAchievement(SplitName);
			int splitPicks = PlayerPrefs.GetInt("stSplitPicksTotal") + 1;
			PlayerPrefs.SetInt("stSplitPicksTotal", splitPicks);
			int userSplitPicks = PlayerPrefs.GetInt("User_" + userId + "stSplitPicksTotal");
			PlayerPrefs.SetInt("User_" + userId + "stSplitPicksTotal", userSplitPicks + 1);
		}
		else
		{
			Message("SpareAudio");
		}
		playCheerSound();
		ScoreSpinGP("Spare");
		UpdateDisplayCard(false);
		if (PlayerData[CurrentPlayer].IncFrame())
		{
			SwitchPlayer();
		}
		StartCoroutine_Auto(SpareReplay());
		yield return new WaitForSeconds(3);
	}

	/// <summary>
	/// Fades the label in over 0.5 s and starts the fade-out 3 s later over 1 s. DisableText then
	/// turns its renderer off.
	/// </summary>
	public virtual void FadeInSplitText()
	{
		SplitType.renderer.enabled = true;
		Hashtable args = new Hashtable();
		args.Add("alpha", 1);
		args.Add("time", 0.5f);
		args.Add("easetype", "linear");
		iTween.FadeTo(SplitType.gameObject, args);
		Invoke("FadeOutText", 3);
	}

	public virtual void FadeOutText()
	{
		Hashtable args = new Hashtable();
		args.Add("alpha", 0);
		args.Add("time", 1);
		args.Add("easetype", "linear");
		args.Add("oncomplete", "DisableText");
		args.Add("oncompletetarget", gameObject);
		iTween.FadeTo(SplitType.gameObject, args);
	}

	public virtual void DisableText()
	{
		SplitType.renderer.enabled = false;
	}

	/// <summary>
	/// Handles the Continue result. Split detection runs only when BaseCurrentSet is 1.
	/// </summary>
	public virtual IEnumerator Continue()
	{
		Debug.Log("Continue");
		string split = string.Empty;
		if (PlayerData[CurrentPlayer].BaseCurrentSet == 1)
		{
			split = PinSetup.CheckForSplits();
		}
		// A split replaces the pin count commentary. SPLIT710 from CheckForSplits is shown as
		// '7-10 Split' and other names as returned, but the name Split gets no fading label.
		if (split != string.Empty)
		{
			if (split == "SPLIT710")
			{
				Message("SPLIT710");
				SplitType.Text = "7-10 Split";
			}
			else
			{
				Message("SPLIT");
				SplitType.Text = split;
			}
			SplitName = SplitType.Text;
			if (split != "Split")
			{
				FadeInSplitText();
			}
		}
		else if (LastPinKnockdownCount == 0)
		{
			Message("Miss");
		}
		else if (LastPinKnockdownCount == 1)
		{
			Message("One");
		}
		else if (LastPinKnockdownCount >= 6)
		{
			Message("Most");
		}
		else if (LastPinKnockdownCount > 1 && LastPinKnockdownCount < 5)
		{
			Message("Few");
		}
		// If this ball ended the player's game, the frame is closed directly with a switch and the
		// scorecard and no replay. Otherwise the next ball is set up 1 s later.
		if (PlayerData[CurrentPlayer].IsPlayerGameOver())
		{
			ScoreSpinGP("FrameOver");
			UpdateDisplayCard(false);
			SwitchPlayer();
			ScoreCardTransition();
		}
		else
		{
			ScoreSpinGP("Continue");
			yield return new WaitForSeconds(1);
			ResetPlayerHelper();
		}
	}

	/// <summary>
	/// Clears the tutorial flag so later games skip the prompt. ShowTut starts the same intro but
	/// keeps the flag.
	/// </summary>
	public virtual void SkipTut()
	{
		PlayerPrefs.SetInt("TUTORIAL", 0);
		Time.timeScale = 2;
		IntroTransition();
		PlayMusic();
		setState("Intro");
	}

	public virtual void ShowTut()
	{
		Time.timeScale = 2;
		IntroTransition();
		PlayMusic();
		setState("Intro");
	}

	public virtual void TutDialog()
	{
		PanelMgr.BringInImmediate("Confirm_Tutorial");
	}

	public virtual void IntroTransition()
	{
		// The intro camera calls ResetPlayerHelper when it ends, which sets up the first ball.
		IntroMgr.SetCurrentCamera(-1, gameObject, "ResetPlayerHelper");
		PanelMgr.Dismiss();
	}

	public virtual IEnumerator EndGame()
	{
		yield return new WaitForSeconds(1);
		EndgameMgr.SetCurrentCamera(-1);
	}

	/// <summary>
	/// The main camera's follow script is off during replays and the scorecard, and back on after
	/// ResetFrameHelper or ResetPlayerHelper.
	/// </summary>
	public virtual void DisableSmoothFollowLocked()
	{
		SmoothFollowLocked followLocked = (SmoothFollowLocked)Camera.main.GetComponent("SmoothFollowLocked");
		if ((bool)followLocked)
		{
			followLocked.enabled = false;
		}
	}

	public virtual void EnableSmoothFollowLocked()
	{
		SmoothFollowLocked followLocked = (SmoothFollowLocked)Camera.main.GetComponent("SmoothFollowLocked");
		if ((bool)followLocked)
		{
			followLocked.enabled = true;
		}
	}

	/// <summary>
	/// Plays the recording from StartReplayFrame on the first replay camera for ReplayFrames and
	/// shows the replay panel. Replay2 uses the second camera without the panel.
	/// </summary>
	public virtual void Replay1()
	{
		Message("Replay");
		PanelMgr.BringInImmediate("Replay_Panel");
		PlayerBall.BroadcastMessage("ResetParticles", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("ReplayRecordingFromIndex", StartReplayFrame, SendMessageOptions.DontRequireReceiver);
		Replay1Mgr.SetCurrentCamera(ReplayFrames);
	}

	public virtual void Replay2()
	{
		Message("Replay");
		PlayerBall.BroadcastMessage("ResetParticles", SendMessageOptions.DontRequireReceiver);
		gameObject.BroadcastMessage("ReplayRecordingFromIndex", StartReplayFrame, SendMessageOptions.DontRequireReceiver);
		Replay2Mgr.SetCurrentCamera(ReplayFrames);
	}

	public virtual void ScoreCardTransition()
	{
		Debug.Log("Transition, Display ScoreCard");
		// HidePins, set by Strike and Spare, hides all pins; otherwise only the knocked-down ones
		// are hidden.
		if (HidePins)
		{
			PinSetup.hideAllPins();
		}
		else
		{
			PinSetup.hideOffPins();
		}
		Message("ClearRecording");
		Message("ResetCameraSettings");
		DisableSmoothFollowLocked();
		TransitionMgr.StopAllCams();
		setState("ScoreCard");
		detectPinsOnUpdate = false;
		Time.timeScale = 2;
		// The transition camera calls ResetFrameHelper when done, while the golden pin count-up
		// starts alongside.
		TransitionMgr.SetCurrentCamera(-1, gameObject, "ResetFrameHelper");
		PanelMgr.BringIn("Score_Panel");
		ShowScoreCardGoldenPins();
	}

	public virtual void BringInScoreCard()
	{
		Debug.Log("BringInScoreCard");
		setState("ScoreCardShow");
		MoveMeterOut();
		PanelMgr.BringIn("Score_Panel");
	}

	/// <summary>
	/// FixedUpdate calls this right after SetScore, while LastGPinKnockdownCount still holds the
	/// total pins down and before ScoreGoldenPins replaces it. The last check therefore fires when
	/// no pins fall on a ball after one of the listed splits, unless the state is Gutterball.
	/// </summary>
	public virtual void CheckForAchievements()
	{
		if (PlayerData[CurrentPlayer].OpenFrameStreak == 3)
		{
			AchievementMgr.AwardAchievement("miss_3", 100);
		}
		if (PlayerData[CurrentPlayer].NonOpenFrameStreak >= 10)
		{
			AchievementMgr.AwardAchievement("game_clean", 100);
		}
		if (LastGPinKnockdownCount == 0 && IsSplit)
		{
			if ((SplitName == "2-10 Split" || SplitName == "3-10 Split" || SplitName == "7-10 Split" || SplitName == "4-10 Split" || SplitName == "6-7 Split") && getState() != "Gutterball")
			{
				AchievementMgr.AwardAchievement("miss_1", 100);
			}
		}
	}

	public virtual void LowerSpinBar()
	{
		SpinMeterParticleBar.emit = false;
		SpinMeterParticleBar2.emit = false;
	}

	public virtual void MoveSpinBarOut()
	{
	}

	/// <summary>
	/// Gives the meter one more turn scaled by GPSpinFactor and the frame time, then eases it with
	/// an elastic rotation. The sign of localScale.x sets the direction.
	/// </summary>
	public virtual void StopSpinFactor()
	{
		SpinMeterParticleBar.emit = false;
		SpinMeter.transform.Rotate(0, 0, 500 * GPSpinFactor * Time.deltaTime * SpinMeter.transform.localScale.x);
		Hashtable args = new Hashtable();
		args.Add("z", 1000 * GPSpinFactor * Time.deltaTime * SpinMeter.transform.localScale.x);
		args.Add("time", 1);
		args.Add("easetype", "elastic");
		iTween.RotateTo(SpinMeter.gameObject, args);
	}

	/// <summary>
	/// A negative x scale mirrors the meter and reverses the rotation direction used in
	/// UpdateSpinFactor and StopSpinFactor.
	/// </summary>
	public virtual void ScaleLeft()
	{
		Vector3 localScale = SpinMeter.transform.localScale;
		localScale.x = -1;
		SpinMeter.transform.localScale = localScale;
	}

	public virtual void ScaleRight()
	{
		Vector3 localScale = SpinMeter.transform.localScale;
		localScale.x = 1;
		SpinMeter.transform.localScale = localScale;
	}

	/// <summary>
	/// Adds spin scaled by GPSpinFactor and clamps the total to 0..3000. fill is the fill fraction
	/// 0..1 that drives the bar length, its colour and the 2x/3x thresholds.
	/// </summary>
	public virtual void UpdateSpinFactor(float SpinAdd)
	{
		int oldWholeTotal = (int)GPSpinTotal;
		// With GPSpinFactor 2, adding 300 to a total of 0 gives 600 and a fill of 0.2. At 1500
		// (fill 0.5) the 2x pop is scheduled, and at 3000 the 3x pop.
		GPSpinTotal += SpinAdd * GPSpinFactor;
		GPSpinTotal = Mathf.Clamp(GPSpinTotal, 0, 3000);
		float fill = GPSpinTotal / 3000;
		int wholeTotal = (int)GPSpinTotal;
		// A total of 0 only empties the bar, with no rotation, particles or colour change.
		if (GPSpinTotal == 0)
		{
			Vector3 localScale = GPSpinBar.transform.localScale;
			localScale.z = 0;
			GPSpinBar.transform.localScale = localScale;
			return;
		}
		SpinMeter.transform.Rotate(0, 0, 500 * GPSpinFactor * Time.deltaTime * SpinMeter.transform.localScale.x);
		// The first particle bar emits only on calls where the whole-number total changed and is
		// above 1. The second emits while the total is strictly between 1 and 3000.
		SpinMeterParticleBar.emit = oldWholeTotal != wholeTotal && wholeTotal > 1;
		SpinMeterParticleBar2.emit = !(GPSpinTotal <= 1) && !(GPSpinTotal >= 3000);
		// PlayerReachedBar1 and PlayerReachedBar2 make each threshold fire once per ball; the
		// reset helpers clear them.
		if (!PlayerReachedBar1 && !(fill < 0.5f))
		{
			PlayerReachedBar1 = true;
			Invoke("PopMeterx2", 0.25f);
			UnityEngine.Object.Instantiate(SpinMeterParticle, GPMultiText.transform.position + new Vector3(-5, 5, 0), transform.rotation);
		}
		if (!PlayerReachedBar2 && !(fill < 1))
		{
			PlayerReachedBar2 = true;
			Invoke("PopMeterx3", 0.25f);
			UnityEngine.Object.Instantiate(SpinMeterParticle, GPMultiText.transform.position, transform.rotation);
		}
		GPSpinBar.renderer.material.color = Color.Lerp(SpinMeterStartColor, SpinMeterEndColor, fill);
		// The bar grows along negative z in step with fill, from 0 to −1.
		float barZ = fill * -1;
		Vector3 localScale2 = GPSpinBar.transform.localScale;
		localScale2.z = barZ;
		GPSpinBar.transform.localScale = localScale2;
	}

	public virtual void PopMeterx2()
	{
		GPMultiText.Text = "2x";
		gameObject.BroadcastMessage("PlaySound", "SpinMeter1_SND", SendMessageOptions.DontRequireReceiver);
		Hashtable args = new Hashtable();
		args.Add("amount", new Vector3(2, 2, 2));
		args.Add("time", 1.25f);
		iTween.PunchScale(GPMultiText.gameObject, args);
	}

	public virtual void PopMeterx3()
	{
		GPMultiText.Text = "3x";
		gameObject.BroadcastMessage("PlaySound", "SpinMeter2_SND", SendMessageOptions.DontRequireReceiver);
		Hashtable args = new Hashtable();
		args.Add("amount", new Vector3(2, 2, 2));
		args.Add("time", 1.25f);
		iTween.PunchScale(GPMultiText.gameObject, args);
	}

	/// <summary>
	/// Fills the end screen from the top-ranked player. It places a display copy of that player's
	/// last used ball, loaded from Resources/BowlingBalls by the name in User_{id}stLastBall, under
	/// DisplayBallParent.
	/// </summary>
	public virtual void GameOver()
	{
		Debug.Log("GameOver");
		int[] array = BringInRank();
		int psit = array[0];
		PlayerCard pc = PlayerData[psit];
		int score = pc.GetCurrentScore();
		EndGameScore.Text = "Score: " + score;
		EndGameGPins.Text = "GP: " + pc.GoldenPins;
		EndGameStrikes.Text = "Strikes: " + pc.NumStrikes;
		EndGameSpares.Text = "Spares: " + pc.NumSpares;
		EndGameName.Text = pc.PlayerName + string.Empty;
		string SelectedBall = PlayerPrefs.GetString("User_" + pc.ID + "stLastBall");
		GameObject ba = UnityEngine.Object.Instantiate(Resources.Load("BowlingBalls/" + SelectedBall, typeof(GameObject))) as GameObject;
		ba.transform.parent = DisplayBallParent.transform;
		ba.transform.localPosition = default(Vector3);
		ba.transform.localScale = new Vector3(200, 200, 200);
		// Gravity is off and the BallController is removed, leaving a model that FixedUpdate spins
		// with DisplayBallParent while the state is GameOver.
		ba.rigidbody.useGravity = false;
		ba.rigidbody.isKinematic = false;
		UnityEngine.Object.Destroy(ba.GetComponent("BallController"));
		ba.name = SelectedBall;
		ba.layer = LayerMask.NameToLayer("UI");
		ba.BroadcastMessage("InitCustomBall", SendMessageOptions.DontRequireReceiver);
		ba.BroadcastMessage("MatchLayer", SendMessageOptions.DontRequireReceiver);
		ba.BroadcastMessage("DisableMeshScaling", SendMessageOptions.DontRequireReceiver);
		ba.BroadcastMessage("ScaleParticles", 6.5f, SendMessageOptions.DontRequireReceiver);
		ba.BroadcastMessage("Play", "idle", SendMessageOptions.DontRequireReceiver);
		ChangeCubemap cub = (ChangeCubemap)ba.GetComponent("ChangeCubemap");
		// The sphere map from LevelSettings is preferred, then the one held in SphereMap.
		if ((bool)cub)
		{
			GameObject LSetting = GameObject.Find("LevelSettings");
			if ((bool)LSetting)
			{
				LevelSettings levelSettings = (LevelSettings)LSetting.GetComponent("LevelSettings");
				cub.changeTexture(levelSettings.SphereMap);
			}
			else if ((bool)SphereMap)
			{
				cub.changeTexture(SphereMap);
			}
		}
		StartFireworks();
		MoveMeterOut();
		StartCoroutine_Auto(EndGame());
		PanelMgr.BringIn("PreGameOver_Panel");
		// GameOverScoreCards adds every seat's golden pins to skPinsEarned and submits the
		// winner's score.
		GameOverScoreCards();
		ShowBannerAd();
	}

	public virtual void StartFireworks()
	{
		Firework1 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Firework_01", typeof(GameObject)), new Vector3(100, -200, 670), new Quaternion(-1, 0, 0, 0)) as GameObject;
		Firework1.transform.Rotate(new Vector3(1, 0, 0), 90);
		// The second firework appears 0.1 to 1 s later at the mirrored x position.
		Invoke("StartFireworks2", UnityEngine.Random.Range(0.1f, 1));
	}

	public virtual void StartFireworks2()
	{
		Firework2 = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Firework_03", typeof(GameObject)), new Vector3(-100, -200, 670), new Quaternion(-1, 0, 0, 0)) as GameObject;
		Firework2.transform.Rotate(new Vector3(1, 0, 0), 90);
	}

	public virtual void StopFireworks()
	{
		if ((bool)Firework1)
		{
			Firework1.active = false;
		}
		if ((bool)Firework2)
		{
			Firework2.active = false;
		}
	}

	public virtual void ShowBannerAd()
	{
		// Only when gameFree is 1; the extra ad call also needs the AndroidAdsDiabled key to
		// exist.
		if (PlayerPrefs.GetInt("gameFree") == 1)
		{
			Debug.Log("Creating iAd now... ");
			AdBinding.createAdBanner(true);
			if (PlayerPrefs.HasKey("AndroidAdsDiabled"))
			{
				GreystripeManager.displayAd();
			}
		}
		else
		{
			Debug.Log("Full Game, no iAds");
		}
	}

	/// <summary>
	/// Saves each player's results in rank order. Averages use integer division after the games
	/// count is incremented, so the divisor is at least 1: a score total of 1530 over 10 games
	/// stores 153.
	/// </summary>
	public virtual void FinalGameOver()
	{
		Debug.Log("FinalGameOver");
		AchievementMgr.CheckAchievementsEarned();
		int[] ranking = BringInRank();
		int userId = 0;
		int gamesPlayed = 0;
		int storedValue = 0;
		int score = 0;
		string level = PlayerPrefs.GetString("SelectedLevel");
		PlayerPrefs.SetString("ScoreHighlightsLevel", level);
		LocalHighScoreRef.SetCurrentTable(level);
		string highlightsA = string.Empty;
		string highlightsD = string.Empty;
		for (int i = 0; i < PlayerCount; i++)
		{
			int index = ranking[i];
			userId = PlayerData[index].ID;
			gamesPlayed = PlayerPrefs.GetInt("User_" + userId + "stTotalGamesPlayed") + 1;
			PlayerPrefs.SetInt("User_" + userId + "stTotalGamesPlayed", gamesPlayed);
			storedValue = PlayerPrefs.GetInt("User_" + userId + "stHighScore");
			score = PlayerData[index].GetCurrentScore();
			if (score > storedValue)
			{
				PlayerPrefs.SetInt("User_" + userId + "stHighScore", score);
			}
			storedValue = PlayerPrefs.GetInt("User_" + userId + "stGPHigh");
			if (PlayerData[index].GoldenPins > storedValue)
			{
				PlayerPrefs.SetInt("User_" + userId + "stGPHigh", PlayerData[index].GoldenPins);
			}
			storedValue = PlayerPrefs.GetInt("User_" + userId + "stScoreTotal");
			PlayerPrefs.SetInt("User_" + userId + "stScoreTotal", storedValue + score);
			storedValue = PlayerPrefs.GetInt("User_" + userId + "skPinsEarned");
			PlayerPrefs.SetInt("User_" + userId + "skPinsEarned", storedValue + PlayerData[index].GoldenPins);
			PlayerPrefs.SetInt("User_" + userId + "stScoreAverage", PlayerPrefs.GetInt("User_" + userId + "stScoreTotal") / gamesPlayed);
			PlayerPrefs.SetInt("User_" + userId + "stGPAverage", PlayerPrefs.GetInt("User_" + userId + "skPinsEarned") / gamesPlayed);
			// Each score goes into two local tables, named by the level key with A and with D
			// appended. The returned ranks are kept per rank position in the PlayerHL fields.
			int rankA = LocalHighScoreRef.SubmitScore(PlayerData[index].PlayerName, score, level + "A");
			int rankD = LocalHighScoreRef.SubmitScore(PlayerData[index].PlayerName, score, level + "D");
			if (i == 0)
			{
				PlayerHL1A = rankA;
				PlayerHL1D = rankD;
			}
			else if (i == 1)
			{
				PlayerHL2A = rankA;
				PlayerHL2D = rankD;
			}
			else if (i == 2)
			{
				PlayerHL3A = rankA;
				PlayerHL3D = rankD;
			}
			else if (i == 3)
			{
				PlayerHL4A = rankA;
				PlayerHL4D = rankD;
			}
			// The rank lists grow with a trailing comma, such as '3,7,' for two players. They are
			// saved on each pass, so the last write holds every player.
			highlightsA = highlightsA + (rankA + ",");
			highlightsD = highlightsD + (rankD + ",");
			PlayerPrefs.SetString("ScoreHighlightsA", highlightsA);
			PlayerPrefs.SetString("ScoreHighlightsD", highlightsD);
		}
		StopFireworks();
		BringInOtherCards();
		PanelMgr.BringIn("GameOver_Panel");
		Debug.Log("Destroy iAd...");
		AdBinding.destroyAdBanner();
	}

	public virtual void AskForReview()
	{
	}

	public virtual void GoBackToEndGameScreen()
	{
		// Puts every card back at x 0, with no tween.
		AchievementMgr.StopPanelMovement();
		for (int i = 0; i < PlayerCount; i++)
		{
			GameObject card = EndScoreCards[i];
			Vector3 localPosition = card.transform.localPosition;
			localPosition.x = 0;
			card.transform.localPosition = localPosition;
		}
	}

	public virtual void ScoreSpinGP(string framestate)
	{
		Debug.Log("ScoreSpinGP " + framestate + " " + LastPinKnockdownCount);
		// For a frame-ending result, the golden pins from ScoreGoldenPins are multiplied by the
		// spin level and banked. The multiplier is 1 below 1500, 2 from 1500 and 3 at 3000. Eight
		// gold pins on a strike give 80 from ScoreGoldenPins and 160 at 2x.
		if (framestate == "Strike" || framestate == "Spare" || framestate == "FrameOver")
		{
			int spinMultiplier = (int)(GPSpinTotal / 1500 + 1);
			// LastGPinKnockdownCount is changed in place, so the later scorecard count-up uses the
			// multiplied value.
			LastGPinKnockdownCount *= spinMultiplier;
			PlayerData[CurrentPlayer].GoldenPins = PlayerData[CurrentPlayer].GoldenPins + LastGPinKnockdownCount;
			GPFrameText.Text = LastGPinKnockdownCount + string.Empty;
			Hashtable args = new Hashtable();
			args.Add("amount", new Vector3(spinMultiplier, spinMultiplier, spinMultiplier));
			args.Add("time", 1.25f);
			iTween.PunchScale(GPFrameText.gameObject, args);
			if (spinMultiplier == 3 && framestate == "Strike")
			{
				AchievementMgr.AwardAchievement("spin_x_3", 100);
			}
			else if (spinMultiplier == 2 && framestate == "Strike")
			{
				AchievementMgr.AwardAchievement("spin_x_2", 100);
			}
			else if (spinMultiplier == 3 && framestate == "Spare")
			{
				AchievementMgr.AwardAchievement("spin_spare_3X", 100);
			}
			else if (spinMultiplier == 2 && framestate == "Spare")
			{
				AchievementMgr.AwardAchievement("spin_spare_2X", 100);
			}
		}
		// Every call, Continue included, adds the unrounded multiplier to the user's stSpinTotal:
		// a spin total of 750 adds 1.5.
		float fractionalMultiplier = GPSpinTotal / 1500 + 1f;
		int userId = PlayerPrefs.GetInt("CurrentPlayer");
		float spinTotal = PlayerPrefs.GetFloat("User_" + userId + "stSpinTotal");
		PlayerPrefs.SetFloat("User_" + userId + "stSpinTotal", spinTotal + fractionalMultiplier);
		CloseMeter();
	}

	/// <summary>
	/// Raises the shown golden pin count when PinSetup's quick check finds more. It never lowers
	/// the count.
	/// </summary>
	public virtual void DoFastScoreGP()
	{
		int shownCount = UnityScript.Lang.UnityBuiltins.parseInt(GPFrameText.Text);
		int quickCount = PinSetup.QuickGPCheck();
		if (quickCount > shownCount)
		{
			GPFrameText.Text = quickCount + string.Empty;
			Hashtable args = new Hashtable();
			args.Add("amount", new Vector3(1.1f, 1.1f, 1.1f));
			args.Add("time", 1.25f);
			iTween.PunchScale(GPFrameText.gameObject, args);
		}
	}

	/// <summary>
	/// Golden pins knocked down count ten times on a strike, five times on a spare and once
	/// otherwise, so 3 gold pins on a spare give 15. The counter is punched only when its text
	/// changes.
	/// </summary>
	public virtual void ScoreGoldenPins(string framestate)
	{
		Debug.Log("ScoreGoldenPins " + framestate + " " + LastPinKnockdownCount);
		int frameMultiplier = 1;
		if (framestate == "Strike")
		{
			frameMultiplier *= 10;
		}
		else if (framestate == "Spare")
		{
			frameMultiplier *= 5;
		}
		Debug.Log("Frame Multiplier " + frameMultiplier);
		LastGPinKnockdownCount = PinSetup.GoldPinsKnockedDown() * frameMultiplier;
		if (GPFrameText.Text != LastGPinKnockdownCount + string.Empty)
		{
			GPFrameText.Text = LastGPinKnockdownCount + string.Empty;
			Hashtable args = new Hashtable();
			args.Add("amount", new Vector3(2, 2, 2));
			args.Add("time", 1.25f);
			iTween.PunchScale(GPFrameText.gameObject, args);
		}
		Debug.Log("ScoreGoldenPins " + PinSetup.GoldPinsKnockedDown() + " Bonus " + LastGPinKnockdownCount + " NewTotal: " + PlayerData[CurrentPlayer].GoldenPins);
	}

	public virtual void FixedUpdate()
	{
		// Tracks the last full-screen setting seen and asks the hierarchy to reposition on each
		// change.
		if (fullScreenChanged != Screen.fullScreen)
		{
			fullScreenChanged = Screen.fullScreen;
			gameObject.BroadcastMessage("PositionOnScreen");
		}
		if (getState() == "GameOver" || getState() == "Menu")
		{
			// Spins the end-screen ball 7 degrees per second of game time and skips all scoring.
			DisplayBallParent.transform.Rotate(0, Time.deltaTime * 7f, 0);
			return;
		}
		if (getState() == "Replay" || getState() == "ScoreCard")
		{
			// Tapping during a replay or the scorecard cancels every pending Invoke, including the
			// scheduled scorecard and count-up, and jumps to the next frame. ResetFrameHelper
			// leaves these states, so a held button does not repeat it.
			if (Input.GetMouseButton(0))
			{
				Debug.Log("Quick Reset");
				CancelInvoke();
				Message("ResetCameraSettings");
				if (!CheckPlayerGameOver() && getState() == "Replay")
				{
					Message("PinsResetFrame");
				}
				ResetFrameHelper();
			}
		}
		if (getState() == "ScoreCardShow" && Input.GetMouseButton(0))
		{
			Debug.Log("Remove Scorecard");
			CancelInvoke();
			PanelMgr.BringIn("Left_Panel");
			MoveMeterIn();
		}
		if (getState() == "Intro" && Input.GetMouseButton(0))
		{
			Debug.Log("Quick Reset");
			CancelInvoke();
			Message("ResetCameraSettings");
			ResetPlayerHelper();
		}
		// No scoring once the game is over, or while a frame, ball or ready state is being set up.
		if (IsGameOver)
		{
			return;
		}
		if (getState() == "ResetFrame" || getState() == "ResetPlayer" || getState() == "Ready" || getState() == "Continue")
		{
			return;
		}
		// Fallback scoring runs more than 15 s after a camera path ended, when pin detection is
		// not running. camTimeComplete goes back to −1, so it fires only once.
		if (!(camTimeComplete >= Time.time - 15) && camTimeComplete != -1 && !detectPinsOnUpdate)
		{
			// LastGPinKnockdownCount first holds the total pins down for CheckForAchievements,
			// then ScoreGoldenPins overwrites it. The state named by SetScore is entered last.
			LastGPinKnockdownCount = PinSetup.pinsKnockedDown();
			LastPinKnockdownCount = LastGPinKnockdownCount;
			string setResult = PlayerData[CurrentPlayer].SetScore(LastGPinKnockdownCount);
			CheckForAchievements();
			ScoreGoldenPins(setResult);
			setState(setResult);
			camTimeComplete = -1;
			StopBallRollingSound();
		}
		if (!detectPinsOnUpdate)
		{
			return;
		}
		// Scores once all pins are asleep and more than 2 s have passed since determineScore, or
		// after 15 s regardless. With determineScore at 10 s, sleeping pins are scored just after
		// 12 s and still-moving ones just after 25 s.
		if ((PinSetup.AllPinsAsleep() && !(timeComplete >= Time.time - 2) && timeComplete != -1) || (!(timeComplete >= Time.time - 15) && timeComplete != -1))
		{
			LastGPinKnockdownCount = PinSetup.pinsKnockedDown();
			// Nine pins while BaseCurrentSet is 0 awards the miss_2 achievement.
			if (LastGPinKnockdownCount == 9 && PlayerData[CurrentPlayer].BaseCurrentSet == 0)
			{
				AchievementMgr.AwardAchievement("miss_2", 100);
			}
			LastPinKnockdownCount = LastGPinKnockdownCount;
			camTimeComplete = -1;
			string setResult2 = PlayerData[CurrentPlayer].SetScore(LastGPinKnockdownCount);
			CheckForAchievements();
			ScoreGoldenPins(setResult2);
			setState(setResult2);
			StopBallRollingSound();
			detectPinsOnUpdate = false;
		}
	}

	public virtual void LateUpdate()
	{
		if (!SpinBase)
		{
			return;
		}
		// SpinPlate's z scale follows how far SpinBase has moved from 65. With the base open at
		// −265, the depth is (65 − (−265)) × −1 = −330.
		if (SpinBase.transform.localPosition.y == 65)
		{
			Vector3 localScale = SpinPlate.transform.localScale;
			localScale.z = 0;
			SpinPlate.transform.localScale = localScale;
			return;
		}
		float depth = (65 - SpinBase.transform.localPosition.y) * -1f;
		Vector3 localScale2 = SpinPlate.transform.localScale;
		localScale2.z = depth;
		SpinPlate.transform.localScale = localScale2;
	}

	public virtual void MoveMeterOutImmediate()
	{
		// Hides the meter and parks the base and panel at their closed positions in one step, with
		// no tween.
		Color color = SpinMeter.renderer.material.color;
		color.a = 0;
		SpinMeter.renderer.material.color = color;
		Vector3 localPosition = SpinBase.transform.localPosition;
		localPosition.y = 65;
		SpinBase.transform.localPosition = localPosition;
		Vector3 localPosition2 = SpinPanel.transform.localPosition;
		localPosition2.y = -185;
		SpinPanel.transform.localPosition = localPosition2;
	}

	public virtual void MoveMeterOut()
	{
		// Closes the meter, then springs the spin panel to y −185; MoveMeterIn brings it back to y
		// −285.
		CloseMeter();
		Hashtable args = new Hashtable();
		args.Add("islocal", true);
		args.Add("y", -185);
		args.Add("time", 0.5f);
		args.Add("easetype", "spring");
		iTween.MoveTo(SpinPanel, args);
	}

	public virtual void MoveMeterIn()
	{
		Hashtable args = new Hashtable();
		args.Add("islocal", true);
		args.Add("y", -285);
		args.Add("time", 1);
		args.Add("easetype", "spring");
		iTween.MoveTo(SpinPanel, args);
	}

	public virtual void CloseMeter()
	{
		// Fades the meter out, springs SpinBase to the closed y of 65 and stops the bar particles
		// 0.5 s later.
		Invoke("LowerSpinBar", 0.5f);
		Hashtable meterArgs = new Hashtable();
		meterArgs.Add("alpha", 0);
		meterArgs.Add("time", 0.25f);
		meterArgs.Add("easetype", "linear");
		iTween.FadeTo(SpinMeter, meterArgs);
		Hashtable baseArgs = new Hashtable();
		baseArgs.Add("islocal", true);
		baseArgs.Add("y", 65);
		baseArgs.Add("time", 0.5f);
		baseArgs.Add("easetype", "spring");
		iTween.MoveTo(SpinBase, baseArgs);
	}

	public virtual void OpenMeter()
	{
		// Fades the meter in and springs SpinBase to y −265.
		Hashtable meterArgs = new Hashtable();
		meterArgs.Add("alpha", 1);
		meterArgs.Add("time", 0.25f);
		meterArgs.Add("easetype", "linear");
		iTween.FadeTo(SpinMeter, meterArgs);
		Hashtable baseArgs = new Hashtable();
		baseArgs.Add("islocal", true);
		baseArgs.Add("y", -265);
		baseArgs.Add("time", 1);
		baseArgs.Add("easetype", "spring");
		iTween.MoveTo(SpinBase, baseArgs);
	}

	/// <summary>
	/// Each handler is added on open and removed in HideSocialEntry.
	/// </summary>
	public virtual void StartSocialEntry()
	{
		// The checkboxes show current logins. The dialog starts at y −400 and springs to 0 while
		// the backdrop fades to 0.75 alpha, both on unscaled time.
		CheckSocialLogIns();
		Time.timeScale = 2f;
		Vector3 localPosition = SocialDialog.transform.localPosition;
		localPosition.x = 0;
		SocialDialog.transform.localPosition = localPosition;
		localPosition = SocialDialog.transform.localPosition;
		localPosition.y = -400;
		SocialDialog.transform.localPosition = localPosition;
		SocialTextColor();
		SocialDetailTextColor();
		UserBkg.collider.enabled = true;
		OutputText.Text = string.Empty;
		OutputDetailText.Text = string.Empty;
		Hashtable dialogArgs = new Hashtable();
		dialogArgs.Add("y", 0);
		dialogArgs.Add("time", 0.5f);
		dialogArgs.Add("easetype", "spring");
		dialogArgs.Add("ignoretimescale", true);
		iTween.MoveTo(SocialDialog, dialogArgs);
		Hashtable bkgArgs = new Hashtable();
		bkgArgs.Add("alpha", 0.75f);
		bkgArgs.Add("time", 0.5f);
		bkgArgs.Add("easetype", "linear");
		bkgArgs.Add("ignoretimescale", true);
		iTween.FadeTo(UserBkg, bkgArgs);
		// A Twitter login failure goes to T_Postfailed, the same handler as a failed request.
		TwitterAndroidManager.requestFailedEvent += T_Postfailed;
		TwitterAndroidManager.requestSucceededEvent += T_Post;
		TwitterAndroidManager.loginDidSucceedEvent += T_Login;
		TwitterAndroidManager.loginDidFailEvent += T_Postfailed;
		FacebookManager.loginFailedEvent += F_LoginFailed;
		FacebookManager.loginSucceededEvent += F_Login;
	}

	public virtual void HideSocialEntry()
	{
		TwitterAndroidManager.requestFailedEvent -= T_Postfailed;
		TwitterAndroidManager.requestSucceededEvent -= T_Post;
		TwitterAndroidManager.loginDidSucceedEvent -= T_Login;
		TwitterAndroidManager.loginDidFailEvent -= T_Postfailed;
		FacebookManager.loginSucceededEvent -= F_Login;
		FacebookManager.loginFailedEvent -= F_LoginFailed;
		UserBkg.collider.enabled = false;
		OutputText.Text = string.Empty;
		OutputDetailText.Text = string.Empty;
		Hashtable dialogArgs = new Hashtable();
		dialogArgs.Add("y", -400);
		dialogArgs.Add("time", 0.5f);
		dialogArgs.Add("easetype", "linear");
		dialogArgs.Add("ignoretimescale", true);
		iTween.MoveTo(SocialDialog, dialogArgs);
		Hashtable bkgArgs = new Hashtable();
		bkgArgs.Add("alpha", 0);
		bkgArgs.Add("time", 0.5f);
		bkgArgs.Add("easetype", "linear");
		bkgArgs.Add("ignoretimescale", true);
		iTween.FadeTo(UserBkg, bkgArgs);
	}

	public virtual void SubmitScoreToTwitter()
	{
		Debug.Log("Submit to twitter ");
		SocialFadeDetailTextOut();
		SocialTextColor();
		OutputText.Text = "Submitting to Twitter...";
		// The post happens through TwitterHelper 0.1 s later.
		Invoke("TwitterHelper", 0.1f);
	}

	public virtual void TwitterHelper()
	{
		// When not logged in, only the login dialog opens, and T_Login then just reports the
		// login.
		if (TwitterAndroid.isLoggedIn())
		{
			UpdateOutput();
			TwitterAndroid.postUpdate(Output);
		}
		else
		{
			TwitterAndroid.showLoginDialog();
		}
	}

	public virtual void UpdateOutput()
	{
		// Builds the share text from the top-ranked player's score and golden pins and the level's
		// display name, read from the preference '<level>Name'. A score of 300 gets the
		// perfect-game wording and exactly one pin the singular.
		int[] ranking = BringInRank();
		int psit = ranking[0];
		int score = PlayerData[psit].GetCurrentScore();
		int goldenPins = PlayerData[psit].GoldenPins;
		string level = PlayerPrefs.GetString("SelectedLevel");
		string levelName = PlayerPrefs.GetString(level + "Name");
		if (score == 300)
		{
			Output = "Scored a perfect game (300) in " + levelName + " on Gutterball - Golden Pin Bowling! Collecting ";
		}
		else
		{
			Output = "Scored " + score + " in " + levelName + " on Gutterball - Golden Pin Bowling! Collecting ";
		}
		if (goldenPins == 1)
		{
			Output = Output + "1 gold pin.";
		}
		else
		{
			Output = Output + (goldenPins + " gold pins.");
		}
	}

	public virtual void SubmitScoreToEmail()
	{
		Debug.Log("Submit to email ");
		OutputText.Text = string.Empty;
		OutputDetailText.Text = string.Empty;
		// The dialog closes first, and the mail composer opens 1 s later through SocialEmail.
		HideSocialEntry();
		Invoke("SocialEmail", 1);
	}

	public virtual void EmailHelper()
	{
	}

	public virtual void SubmitScoreToFacebook()
	{
		Debug.Log("Submit to facebook ");
		SocialFadeDetailTextOut();
		SocialTextColor();
		OutputText.Text = "Submitting to Facebook...";
		Invoke("FacebookHelper", 0.1f);
	}

	public virtual void FacebookHelper()
	{
		// With no valid session it requests a login with the listed permissions; F_Login only
		// reports the login.
		if (FacebookAndroid.isSessionValid())
		{
			Debug.Log("FacebookHelper");
			UpdateOutput();
			Facebook.instance.postMessage(Output, FB_PostMessage);
		}
		else
		{
			string[] permissions = new string[8] { "publish_actions", "user_games_activity", "photo_upload", "status_update", "share_item", "create_note", "publish_stream", "video_upload" };
			FacebookAndroid.loginWithRequestedPermissions(permissions);
		}
	}

	public virtual void T_Post(object result)
	{
		OutputText.Text = "Message Sent";
		SocialDetailTextColor();
		OutputDetailText.Text = Output;
		LocalyticsBinding.tagEvent("Social_TwitterSent");
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void FB_PostUserID(string error, object @object)
	{
		Debug.Log("FB_PostMUserID");
		// A null error means success, and the share text is then posted.
		if (!(error != (string)null))
		{
			UpdateOutput();
			Facebook.instance.postMessage(Output, FB_PostMessage);
		}
	}

	public virtual void FB_PostMessage(string error, object @object)
	{
		Debug.Log("FB_PostMessage: " + error);
		// A null error means success. Either way, both status lines fade 5 s later.
		if (error != (string)null)
		{
			F_Postfailed(error);
		}
		else
		{
			OutputText.Text = "Message Sent";
			LocalyticsBinding.tagEvent("Social_FacebookSent");
			SocialDetailTextColor();
			OutputDetailText.Text = Output;
		}
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void FB_PostScore(bool error)
	{
		Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("FB_PostScore: ", error));
		// A true flag takes the Message Sent branch, and false reports 'Unable to post score'.
		if (error != true)
		{
			F_Postfailed("Unable to post score");
		}
		else
		{
			OutputText.Text = "Message Sent";
			OutputDetailText.Text = Output;
			LocalyticsBinding.tagEvent("Social_FacebookSent");
		}
		SocialDetailTextColor();
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void T_Postfailed(string error)
	{
		OutputText.Text = "Error";
		OutputDetailText.Text = error;
		SocialDetailTextColor();
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void F_Postfailed(string error)
	{
		OutputText.Text = "Error";
		OutputDetailText.Text = error;
		SocialDetailTextColor();
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void T_Login(string username)
	{
		OutputText.Text = "Logged in to Twitter";
		LocalyticsBinding.tagEvent("Social_TwitterLogin");
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void F_Login()
	{
		OutputText.Text = "Logged in to  Facebook";
		LocalyticsBinding.tagEvent("Social_FacebookLogin");
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void T_LoginFailed(string error)
	{
		OutputText.Text = "Error";
		OutputDetailText.Text = error;
		SocialDetailTextColor();
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void F_LoginFailed(string error)
	{
		OutputText.Text = "Error";
		OutputDetailText.Text = error;
		SocialDetailTextColor();
		Invoke("SocialFadeDetailTextOut", 5);
		Invoke("SocialFadeTextOut", 5);
	}

	public virtual void CheckSocialLogIns()
	{
		if (TwitterAndroid.isLoggedIn())
		{
			T_Checkbox.renderer.enabled = true;
		}
		else
		{
			T_Checkbox.renderer.enabled = false;
		}
		if (FacebookAndroid.isSessionValid())
		{
			F_Checkbox.renderer.enabled = true;
		}
		else
		{
			F_Checkbox.renderer.enabled = false;
		}
	}

	public virtual void SocialDetailTextColor()
	{
		// Any running fade on the text is stopped first, so a tween still in progress does not
		// overwrite the grey colour.
		iTween.Stop(OutputDetailText.gameObject);
		OutputDetailText.gameObject.renderer.material.color = Color.gray;
	}

	public virtual void SocialTextColor()
	{
		iTween.Stop(OutputText.gameObject);
		OutputText.gameObject.renderer.material.color = Color.gray;
	}

	public virtual void SocialFadeDetailTextOut()
	{
		iTween.FadeTo(OutputDetailText.gameObject, 0, 1f);
	}

	public virtual void SocialFadeTextOut()
	{
		iTween.FadeTo(OutputText.gameObject, 0, 1f);
	}

	public virtual void SocialEmail()
	{
		// Composes a mail whose body holds the share text and a link, separated by HTML line
		// breaks, with a screenshot saved under the temporary cache path attached.
		UpdateOutput();
		string subject = "Gutterball - Golden Pin Bowling";
		string body = "<br><br>" + Output;
		string link = "http://www.bowling-studio.example/";
		body = body + "<br><br>Here's the link to get it for your iPad, iPhone, or iPod touch!<br>" + link;
		LocalyticsBinding.tagEvent("Social_EmailSent");
		string screenshotPath = Application.temporaryCachePath + "/Screenshot.png";
		Application.CaptureScreenshot(screenshotPath);
		EtceteraAndroid.showEmailComposer(string.Empty, subject, body, true, screenshotPath);
		Debug.Log("Tell A Friend Screenshot");
	}
}
