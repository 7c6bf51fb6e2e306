/*
 * Builds the Lotus lane's scene in code for the Engine. Register files Build under Name, and
 * Engine.LoadLevel later runs it inside BuildScene, which holds back every Awake and OnEnable
 * until Build has returned, so the game's scripts only wake once all their fields are wired. Build
 * lays out the pause menu and the shop first, then the in-play panels, the bowler, pins, lane
 * colliders, cameras, sounds and the level's helper scripts. It ends with Settings, which looks up
 * panels made earlier by name. SeatPlayers only writes PlayerPrefs keys, which outlast both
 * Engine.Reset and scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using static SceneParts;

/// <summary>
/// The lane "06_Lotus_Lane" as the host builds it in place of Unity's scene file: the objects the
/// lane's code uses, with the game's own classes and their inspector fields wired. The lane runs
/// along -z: the bowler stands at z = 0, the pins at z = -1800.
/// </summary>
public static class LaneScene
{
	/// <summary>
	/// The key Register files Build under and Engine.LoadLevel looks up. Engine.Reset clears the
	/// registered scenes, so Register has to be called again after a reset.
	/// </summary>
	public const string Name = "06_Lotus_Lane";

	// The pins' places, in half pin spacings across (bowler's left negative) and rows back from
	// the head pin.
	static readonly int[] PinColumn = { 0, -1, 1, -2, 0, 2, -3, -1, 1, 3 };
	/// <summary>
	/// Read together with PinColumn by index, index i being the pin named Pin_ plus i + 1. For
	/// example, index 4 is column 0, row 2, so Pin_5 stands straight behind the head pin, two rows
	/// back.
	/// </summary>
	static readonly int[] PinRow = { 0, 1, 1, 2, 2, 2, 3, 3, 3, 3 };

	/// <summary>
	/// Build sets these on every build. Between builds they still point at the objects of the last
	/// one.
	/// </summary>
	public static LevelController Level;
	public static PlayerController Player;
	public static PinController Pins;
	// The score card on the score panel, and the four cards of the game over panel.
	public static GameObject Card;
	/// <summary>
	/// Player1_Scorecard to Player4_Scorecard in order, so index i is seat i + 1.
	/// </summary>
	public static GameObject[] EndCards;

	/// <summary>
	/// Only stores the builder: nothing is created until a level load of Name runs Build.
	/// </summary>
	public static void Register() { Engine.RegisterScene(Name, Build); }

	/// <summary>The seats of a game as the menu leaves them: player i has the profile id i, a name
	/// and a ball, with replays and the follow camera on and steering off (a new profile's
	/// settings); tips off unless asked for, sound and commentary on.</summary>
	public static void SeatPlayers(bool tips, params string[] names)
	{
		PlayerPrefs.SetInt("NumberPlayers", names.Length);
		// Seats past the number of names are written 0, switching off any seat left from an
		// earlier game. With two names, Player1On is 1, Player2On is 2, and Player3On and
		// Player4On are 0.
		for (int id = 1; id <= 4; id++) PlayerPrefs.SetInt("Player" + id + "On", id <= names.Length ? id : 0);
		for (int id = 1; id <= names.Length; id++)
		{
			// Seat ids count from 1, so names[id - 1] puts the first name in seat 1's keys.
			PlayerPrefs.SetString("User_" + id + "stName", names[id - 1]);
			// Every seat gets the same last-used ball.
			PlayerPrefs.SetString("User_" + id + "stLastBall", "BowlingBall_17");
			PlayerPrefs.SetInt("REPLAY_" + id, 1);
			PlayerPrefs.SetInt("FOLLOW_" + id, 1);
			PlayerPrefs.SetInt("STEER_" + id, 0);
		}
		PlayerPrefs.SetInt("TUTORIAL", tips ? 1 : 0);
		PlayerPrefs.SetInt("SOUND", 1);
		PlayerPrefs.SetInt("COMM", 1);
		// Music is switched on as well.
		PlayerPrefs.SetInt("MUSIC", 1);
	}

	public static void Build()
	{
		// The pause menu, the pro shop's ball selection and the power-up panel, first: the shop
		// sets itself up as the lane starts, before the level puts it away. The menu's panels are
		// behind MenuBgk, which the level shows on a pause and hides in play.
		GameObject gui = Obj("GUI", null);
		GameObject menuBgk = Obj("MenuBgk", gui);
		// Every pause-menu panel is made under options, which also carries the menu's
		// UIPanelManager. Settings later finds Confirm_NoGP and Confirm_Upgrade among its
		// children.
		GameObject options = Obj("OptionsPanels", menuBgk);
		// This camera is not tagged here, and Camera.main only takes cameras tagged MainCamera, so
		// the engine's mouse ray never starts from it.
		Add<Camera>(Obj("GUI_Camera", null));
		Obj("PageIndicators", options);
		SpriteText pinTotal = Text("GoldpinTotal_Text", options);
		GameObject shopPanel = Panel("BallSelect_Panel", options);
		// Made active explicitly: the engine's Activate skips components on an inactive object, so
		// this lets the BallSelection added to it wake with the scene.
		shopPanel.active = true;
		BallSelection shop = Shop(shopPanel, pinTotal);
		GameObject level = Obj("LevelController", null);
		Level = Add<LevelController>(level);
		// Shop and level point at each other. Both references are set before Build returns, which
		// is when the held-back Awake calls run.
		shop.LevelControl = Level;
		Level.BallSelectionMgr = shop;
		// This one manager on options is shared later by the power-ups and the settings, so the
		// whole pause menu switches panels through it.
		Level.OptionsPanelMgr = Add<UIPanelManager>(options);
		Level.GoldpinTotal = pinTotal;
		// Confirming a ball calls the level's SelectUnPause, not the shop. The shop keeps only the
		// button's object.
		shop.SelectBtn = Button("Select_Btn", shopPanel, Level, "SelectUnPause").gameObject;
		GameObject powerPanel = Panel("PowerUp_Panel", options);
		// Settings finds this panel and Confirm_NoGP by name directly under options. Their names
		// and parent must stay as they are, and they must exist before Settings runs at the end of
		// Build.
		Panel("Confirm_Upgrade", options);
		Panel("Confirm_NoGP", options);
		// The back button of Confirm_GPins calls MoveBack on the options' panel manager rather
		// than a method of the level.
		Button("Back_Btn", Panel("Confirm_GPins", options), Level.OptionsPanelMgr, "MoveBack");

		// The panels in play.
		Level.PanelMgr = Add<UIPanelManager>(gui);
		GameObject confirm = Panel("Confirm_Tutorial", gui);
		Button("ShowTut_Btn", confirm, Level, "ShowTut");
		Button("SkipTut_Btn", confirm, Level, "SkipTut");
		GameObject left = Panel("Left_Panel", gui);
		Button("Pause_Btn", left, Level, "PauseGame");
		Card = Panel("Score_Panel", gui);
		ScoreCard(Card);
		Level.ScorePanel = Card;
		// Relies on ScoreCard having just made the GoldPinTotal text under the card. If that name
		// or this order changed, Find would give null and the GetComponent call would throw,
		// stopping Build.
		Level.GPTotalText = (SpriteText)Card.transform.Find("GoldPinTotal").GetComponent(typeof(SpriteText));
		Panel("Replay_Panel", gui);
		GameObject preGameOver = Panel("PreGameOver_Panel", gui);
		Button("FinalGameOver_Btn", preGameOver, Level, "FinalGameOver");
		GameObject gameOver = Panel("GameOver_Panel", gui);
		EndCards = new GameObject[4];
		// Each end card is a plain object under GameOver_Panel with the same frames and texts as
		// the score panel's card.
		for (int i = 0; i < 4; i++) ScoreCard(EndCards[i] = Obj("Player" + (i + 1) + "_Scorecard", gameOver));
		Level.EndScoreCards = EndCards;
		Panel("Options_Panel", gui);
		Level.SplitType = Text("SplitType", gui);
		Level.EndGameScore = Text("EndGameScore", gui);
		Level.EndGameGPins = Text("EndGameGPins", gui);
		Level.EndGameStrikes = Text("EndGameStrikes", gui);
		Level.EndGameSpares = Text("EndGameSpares", gui);
		Level.EndGameName = Add<DynamicFontSizeSpriteText>(Obj("EndGameName", gui));
		Level.EndTotalGoldPinsInfoText = Text("EndTotalGoldPinsInfo", gui);
		Level.EndPromptInfo = Text("EndPromptInfo", gui);
		Level.PlayerFrameText = Text("PlayerFrameText", gui);
		Level.GPFrameText = Text("GPFrameText", gui);
		Level.GPFrameText.Text = "0";
		Level.GPMultiText = Text("GPMultiText", gui);
		Level.GPMultiText.Text = "1x";
		Level.OutputText = Text("OutputText", gui);
		Level.OutputDetailText = Text("OutputDetailText", gui);
		Level.ScoreCardGPText = Obj("ScoreCardGPText", gui);
		Level.DisplayBallParent = Obj("DisplayBallParent", gui);
		Level.MenuBgk = menuBgk;
		// The unpause button sits right on MenuBgk, beside the options panels.
		Button("UnPause_Btn", Level.MenuBgk, Level, "UnPauseGame");
		Level.UserBkg = Drawn("UserBkg", gui, true);
		Level.SocialDialog = Obj("SocialDialog", gui);
		Level.SocialDialog.transform.localPosition = new Vector3(0, -400, 0);
		Button("Share_Btn", gameOver, Level, "StartSocialEntry");
		// Each service's button calls the level method with the same suffix; for example,
		// Email_Btn calls SubmitScoreToEmail. The two names must change together.
		foreach (string to in new[] { "Twitter", "Facebook", "Email" }) Button(to + "_Btn", Level.SocialDialog, Level, "SubmitScoreTo" + to);
		Button("CloseSocial_Btn", Level.SocialDialog, Level, "HideSocialEntry");
		Level.F_Checkbox = Drawn("F_Checkbox", gui);
		Level.T_Checkbox = Drawn("T_Checkbox", gui);
		Level.GameCenterBtn = Obj("GameCenter_Btn", gui);
		Level.HighScoreBtn = Obj("HighScore_Btn", gui);
		Level.InviteBtn = Obj("Invite_Btn", gui);
		Level.GPBtn = Obj("GP_Btn", gui);
		// These four buttons are made with Obj rather than Button, and only GP_Btn gets a
		// Collider. The engine's OnMouse events only reach objects whose collider the mouse ray
		// hits.
		Add<Collider>(Level.GPBtn);
		Level.HighLightButton = Obj("HighLight", options);
		Level.OptionsButtons = new GameObject[4];
		for (int i = 0; i < 4; i++) Level.OptionsButtons[i] = Obj("Option_Btn" + (i + 1), options);
		// OptionsButtons[2] is left unwired here; Settings wires it to Settings_Panel at the end
		// of Build.
		Wire<UIBtnChangePanel>(Level.OptionsButtons[0], shop, "SetPanel").panel = "BallSelect_Panel";
		Wire<UIBtnChangePanel>(Level.OptionsButtons[1], Level, "HLBtn2").panel = "PowerUp_Panel";
		// The fourth option brings in the help: a blank panel, as the code names none.
		Panel("Help_Panel", options);
		Wire<UIBtnChangePanel>(Level.OptionsButtons[3], Level, "HLBtn4").panel = "Help_Panel";
		Level.Panels = new GameObject[0];

		// The spin meter.
		Level.SpinPanel = Obj("SpinPanel", gui);
		// SpinBase holds the plate, the meter, the golden pin bar and both particle bars as its
		// children.
		Level.SpinBase = Obj("SpinBase", Level.SpinPanel);
		Level.SpinPlate = Obj("SpinPlate", Level.SpinBase);
		Level.SpinMeter = Drawn("SpinMeter", Level.SpinBase);
		Level.SpinMeterStartColor = Color.yellow;
		Level.SpinMeterEndColor = Color.red;
		Level.GPSpinBar = Drawn("GPSpinBar", Level.SpinBase);
		Level.SpinMeterParticle = Obj("SpinMeterParticle", null);
		// Made at the scene root and left inactive, unlike the two particle bars below, which sit
		// under SpinBase.
		Level.SpinMeterParticle.active = false;
		Level.SpinMeterParticleBar = Add<ParticleEmitter>(Obj("SpinMeterParticleBar", Level.SpinBase));
		Level.SpinMeterParticleBar2 = Add<ParticleEmitter>(Obj("SpinMeterParticleBar2", Level.SpinBase));

		// Strike, spare, split and turkey rewards.
		Level.StrikeRewards = Rewards("Strike", level);
		Level.SpareRewards = Rewards("Spare", level);
		Level.SplitRewards = Rewards("Split", level);
		Level.TurkeyRewards = Rewards("Turkey", level);
		Level.RewardMaterial = new Material(Shader.Find("Diffuse"));
		Level.DefaultRewardTexture = new Texture2D(2, 2);

		// The bowler, with the lane camera looking down the lane.
		GameObject player = Obj("Player", null);
		// The bowler stands 16 units up at the lane's head. With the camera's offset below and the
		// player unrotated, the lane camera ends up at world (0, 90, 400).
		player.transform.position = new Vector3(0, 16, 0);
		Player = Add<PlayerController>(player);
		Player.LevelControl = Level;
		Level.Player = Player;
		GameObject eye = Obj("LaneCamera", player);
		// Tagged MainCamera and enabled, so Camera.main finds it. Once Camera.main has cached this
		// camera, it keeps returning it while it stays enabled, active and tagged, even if another
		// tagged camera is enabled.
		eye.tag = "MainCamera";
		eye.transform.localPosition = new Vector3(0, 74, 400);
		// Turned 180 degrees about y so it looks down -z toward the pins, and tipped 10 degrees
		// down.
		eye.transform.localEulerAngles = new Vector3(10, 180, 0);
		// From z = 400 the head pin at z = -1800 is 2200 units away, beyond the default far plane
		// of 1000. While this is the main camera, the engine's mouse ray reaches the same
		// distance.
		Add<Camera>(eye).farClipPlane = 5000;
		Add<SmoothFollowLocked>(eye);

		// The pins, the lane and its triggers.
		GameObject pinSetup = Obj("PinSetup", null);
		pinSetup.transform.position = new Vector3(0, 0, -1800);
		Pins = Add<PinController>(pinSetup);
		// These must match the Pin_ names built below, here the 5 and 7 pins.
		Pins.GoldenPins = new[] { "Pin_5", "Pin_7" };
		for (int i = 0; i < 10; i++)
		{
			GameObject pin = Drawn("Pin_" + (i + 1), pinSetup);
			pin.tag = "Pins";
			// Columns are negated because, looking down -z, the bowler's left is +x. Pin_7 (index
			// 6) has column -3 and row 3, so it sits at local (45.72, 0, -79.2), world (45.72, 0,
			// -1879.2).
			pin.transform.localPosition = new Vector3(-15.24f * PinColumn[i], 0, -26.4f * PinRow[i]);
			Collider box = Add<Collider>(pin);
			box.center = new Vector3(0, 19, 0);
			// The box stands on the pin's base: centred 19 up and 38 tall, it spans y 0 to 38 and
			// is 12 by 12 across.
			box.size = new Vector3(12, 38, 12);
			Add<Rigidbody>(pin);
			TransformRecord record = Add<TransformRecord>(pin);
			record.RecordOnStart = false;
			record.LoopReplay = false;
		}
		// Centred at z = -1000 and 2000 long, the lane's box runs from z = 0 to -2000, with its
		// top at y = 0 and its sides at x = ±52.5.
		Box("LaneCollider", new Vector3(0, -1, -1000), new Vector3(105, 2, 2000), false);
		// Each gutter is 15 wide at x = ±60, spanning 52.5 to 67.5 from the centre. It starts at
		// the lane's edge, with its top 4 below the lane's.
		Box("gutter", new Vector3(60, -5, -1000), new Vector3(15, 2, 2000), false);
		Box("gutter", new Vector3(-60, -5, -1000), new Vector3(15, 2, 2000), false);
		// Two trigger planes, one unit thick, 150 wide and 100 high from the floor: one at z =
		// -1500 before the pins, one at z = -2000 at the lane's far end.
		Box("CamStopPlane", new Vector3(0, 50, -1500), new Vector3(150, 100, 1), true);
		GameObject laneEnd = Box("BallStopPlane", new Vector3(0, 50, -2000), new Vector3(150, 100, 1), true);

		// The cameras the level hands the view to.
		foreach (string cam in new[] { "Replay1", "Replay2", "Intro", "EndGame", "Transition" })
		{
			GameObject go = Obj(cam, null);
			go.tag = "MainCamera";
			// Disabled, so Camera.main passes over them even though they share the lane camera's
			// tag.
			Add<Camera>(go).enabled = false;
			Add<CamController>(go);
		}

		// The commentators, each event's lines on a sound object of its name.
		GameObject commentators = Obj("Commentators", null);
		Add<CommentatorMgr>(commentators);
		foreach (string line in new[] { "Miss", "One", "Few", "Most", "StrikeAudio", "Double", "Turkey", "SpareAudio", "SPLIT", "SPLIT710", "SPLITPICKUP", "Gutterball", "ENDGREAT", "ENDGOOD", "ENDOK", "ENDBAD" })
		{
			GameObject go = Obj(line, commentators);
			go.tag = "Commentators";
			Add<AudioSource>(go);
			// One clip per event, named after its object with _1 added, for example StrikeAudio_1.
			Add<TriggerState>(go).sounds = new[] { new AudioClip { name = line + "_1" } };
		}
		// Rolling_SND hangs under the level object, and its playState is kept on the level.
		GameObject rolling = Obj("Rolling_SND", level);
		rolling.tag = "Sound";
		Add<AudioSource>(rolling);
		Level.Rolling_SND = Add<playState>(rolling);

		// The lane's settings and the Lotus lane's doors and gong.
		GameObject settingsGo = Obj("LevelSettings", null);
		LevelSettings settings = Add<LevelSettings>(settingsGo);
		settings.SphereMap = new Texture2D(2, 2) { name = "LotusSphereMap" };
		settings.GameCenterID = "lotus_lane";
		// LotusLevel shares its object with LevelSettings; the doors, gong sound and gong are made
		// as that object's children.
		LotusLevel lotus = Add<LotusLevel>(settingsGo);
		lotus.LeftDoor = Obj("LeftDoor", settingsGo);
		lotus.RightDoor = Obj("RightDoor", settingsGo);
		lotus.GongSound = Obj("GongSound", settingsGo);
		Add<AudioSource>(lotus.GongSound);
		lotus.Gong = Obj("Gong", settingsGo);
		lotus.GongShaker = Obj("GongShaker", lotus.Gong);
		lotus.GongFX = Add<ParticleSystem>(Obj("GongFX", lotus.Gong));
		// The trigger on BallStopPlane, at the lane's far end, is aimed at that shared object.
		Add<ActivateTrigger>(laneEnd).target = settingsGo;

		// The tips.
		GameObject tutGo = Obj("Tutorial", level);
		Tutorial tut = Add<Tutorial>(tutGo);
		tut.LevelControl = Level;
		tut.Hand = Drawn("Hand", tutGo);
		tut.TutText = Text("TutText", tutGo);
		// The video button calls the tutorial's own OpenYoutubeVideo.
		tut.YouTubeBtn = Button("YouTube_Btn", tutGo, tut, "OpenYoutubeVideo").gameObject;
		tut.VideoBoxBase = Obj("VideoBoxBase", tutGo);
		tut.VideoBox = Obj("VideoBox", tutGo);
		tut.VideoTexture = Obj("VideoTexture", tutGo);
		tut.YoutubeLinks = new string[6];
		// Six entries, the entry at index i ending in i + 1.
		for (int i = 0; i < 6; i++) tut.YoutubeLinks[i] = "http://www.studio.example/tips/" + (i + 1);

		// The power-ups.
		GameObject powerGo = Obj("PowerUps", level);
		PowerBallMgr power = Level.PowerUpMgr = Add<PowerBallMgr>(powerGo);
		Add<AudioSource>(powerGo);
		power.sfx_show_buy_gp = new AudioClip { name = "ShowBuyGP" };
		power.sfx_show_gp_add = new AudioClip { name = "ShowGPAdd" };
		power.Player = Player;
		power.LevelControl = Level;
		// Shares the pause menu's panel manager with the level and the settings.
		power.PanelMgr = Level.OptionsPanelMgr;
		power.PowerUpPanel = Obj("PowerUpPanel", powerGo);
		// The one PowerUp_Btn on Left_Panel is held both by the power-up manager and by the
		// tutorial.
		power.PowerBtn = tut.PowerBtn = Button("PowerUp_Btn", left, power, "OpenPowerUpPanel").gameObject;
		power.GoldpinTotal = pinTotal;
		// The bomb, split and steer counters are made twice: these under PowerUp_Panel in the
		// pause menu, and the Game ones below under the in-game PowerUpPanel.
		power.BombCounter = Text("BombCounter", powerPanel);
		power.SplitCounter = Text("SplitCounter", powerPanel);
		power.SteerCounter = Text("SteerCounter", powerPanel);
		power.GameBombCounter = Text("GameBombCounter", power.PowerUpPanel);
		power.GameSplitCounter = Text("GameSplitCounter", power.PowerUpPanel);
		power.GameSteerCounter = Text("GameSteerCounter", power.PowerUpPanel);
		power.PowerTextHelp = Text("PowerTextHelp", powerGo);
		// The prices follow the same bomb, split, steer order as the loop below.
		power.PowerUpPriceText = new[] { Text("BombPrice", powerPanel), Text("SplitPrice", powerPanel), Text("SteerPrice", powerPanel) };
		foreach (string kind in new[] { "Bomb", "Split", "Steer" })
		{
			// For each kind, for example Bomb: AddBomb_Btn in play calls AddBombPowerUp, and
			// BuyBomb_Btn in the menu calls BuyBombPowerUp.
			Button("Add" + kind + "_Btn", power.PowerUpPanel, power, "Add" + kind + "PowerUp");
			Button("Buy" + kind + "_Btn", powerPanel, power, "Buy" + kind + "PowerUp");
		}

		// The side panel with the player's name.
		LeftPanel side = Level.PinDisplay = Add<LeftPanel>(Obj("LeftPanel", level));
		side.PanelMgr = Level.PanelMgr;
		side.LevelControl = Level;
		side.PinIndicatorName = Add<DynamicFontSizeSpriteText>(Obj("PinIndicatorName", left));

		// Achievements, Game Center and the local high scores.
		GameObject achGo = Obj("Achievements", gui);
		Achievements ach = Level.AchievementMgr = Add<Achievements>(achGo);
		ach.Badge = Obj("Badge", achGo);
		ach.BadgeText = Text("BadgeText", ach.Badge);
		ach.BadgeIcon = Drawn("BadgeIcon", ach.Badge);
		GameObject achPanel = Panel("Achievements_Panel", gui);
		ach.AchievementWindow = Obj("AchievementWindow", achPanel);
		ach.PrevButton = Button("Prev_Btn", achPanel, ach, "PrevPage").gameObject;
		ach.NextButton = Button("Next_Btn", achPanel, ach, "NextPage").gameObject;
		Level.AchievementBtn = Button("Achievement_Btn", gameOver, ach, "LaunchAchievements").gameObject;
		// The achievements panel's back button switches to GameOver_Panel and calls the level's
		// GoBackToEndGameScreen.
		Wire<UIBtnChangePanel>(Obj("AchievementsBack_Btn", achPanel), Level, "GoBackToEndGameScreen").panel = "GameOver_Panel";
		ach.GUIParent = Level.PanelMgr;
		Level.HighScoresMgr = Add<High_Scores>(Obj("High_Scores", gui));
		GameObject scoresGo = Obj("LocalHighscore", gui);
		LocalHighscore scores = Level.LocalHighScoreRef = Add<LocalHighscore>(scoresGo);
		scores.ScoreField = Text("ScoreField", scoresGo);
		scores.NameField = Text("NameField", scoresGo);
		scores.TitleName = Text("TitleName", scoresGo);
		scores.LaneSub = Text("LaneSub", scoresGo);
		scores.PrevBtn = Button("PrevTable_Btn", scoresGo, scores, "PrevHighScoreTable").gameObject;
		scores.NextBtn = Button("NextTable_Btn", scoresGo, scores, "NextHighScoreTable").gameObject;
		Button("AllTime_Btn", scoresGo, scores, "SetAllTimeMode");
		Button("Today_Btn", scoresGo, scores, "SetDailyMode");
		// HighScore_Btn, made earlier with Obj, gets its button here, opening the tables in
		// all-time mode.
		Wire<UIButton>(Level.HighScoreBtn, scores, "SetAllTimeMode");
		// Called last because it finds Confirm_NoGP and Confirm_Upgrade by name and wires
		// OptionsButtons[2], all made above.
		Settings(options, pinTotal);
	}

	/// <summary>The pause menu's settings, brought in by the third option button: the toggles, the
	/// steering unlock, the upgrade offer and other links, the tell-a-friend mail and review prompt;
	/// and the lane's music, which the settings turn down.</summary>
	static void Settings(GameObject options, SpriteText pinTotal)
	{
		// Music sits at the scene root with its own tag, not under the menu.
		GameObject music = Obj("Music", null);
		music.tag = "Music";
		Add<AudioSource>(music);
		GameObject panel = Panel("Settings_Panel", options);
		// Looked up by name among the direct children of options. A missing panel makes Find give
		// null and .gameObject throw.
		GameObject noPins = options.transform.Find("Confirm_NoGP").gameObject;
		GameObject upgrade = options.transform.Find("Confirm_Upgrade").gameObject;
		// The ToggleSettings script has its own object, Settings, under options, apart from the
		// Settings_Panel panel where its buttons live.
		ToggleSettings settings = Add<ToggleSettings>(Obj("Settings", options));
		Add<AudioSource>(settings.gameObject);
		settings.sfx_unlock_ball = new AudioClip { name = "UnlockBall" };
		settings.LevelControl = Level;
		settings.PanelMgr = Level.OptionsPanelMgr;
		settings.GoldpinTotal = pinTotal;
		// Every toggle goes under SettingsGroup, the fullscreen one a level deeper under
		// FullscreenRow.
		GameObject group = settings.SettingsGroup = Obj("SettingsGroup", panel);
		settings.CheckBox_Music = Wire<UIStateToggleBtn>(Obj("CheckBox_Music", group), settings, "ToggleMusic");
		settings.CheckBox_Sound = Wire<UIStateToggleBtn>(Obj("CheckBox_Sound", group), settings, "ToggleSound");
		settings.CheckBox_Commentary = Wire<UIStateToggleBtn>(Obj("CheckBox_Commentary", group), settings, "ToggleCommentary");
		settings.CheckBox_Voice = Wire<UIStateToggleBtn>(Obj("CheckBox_Voice", group), settings, "ToggleVoice");
		settings.CheckBox_Tutorial = Wire<UIStateToggleBtn>(Obj("CheckBox_Tutorial", group), settings, "ToggleTut");
		settings.CheckBox_Replay = Wire<UIStateToggleBtn>(Obj("CheckBox_Replay", group), settings, "ToggleReplay");
		settings.CheckBox_FollowMode = Wire<UIStateToggleBtn>(Obj("CheckBox_FollowMode", group), settings, "ToggleFollowMode");
		settings.CheckBox_Steering = Wire<UIStateToggleBtn>(Obj("CheckBox_Steering", group), settings, "ToggleSteering");
		settings.CheckBox_Fullscreen = Wire<UIStateToggleBtn>(Obj("CheckBox_Fullscreen", Obj("FullscreenRow", group)), settings, "ToggleFullscreen");
		settings.UnlockSteeringObject = Button("UnlockSteering_Btn", group, settings, "UnlockSteering").gameObject;
		// Both upsell dialogs close through CloseUpsell: this Back_Btn on Confirm_NoGP and
		// CloseUpsell_Btn on Confirm_Upgrade.
		Button("Back_Btn", noPins, settings, "CloseUpsell");
		Button("UpsellQB_Btn", panel, settings, "UpsellQB");
		Button("UpsellWordUp_Btn", panel, settings, "UpsellWordUp");
		Button("Upgrade_Btn", panel, settings, "BringUpUpsellFromLevel");
		Button("Upsell_Btn", upgrade, settings, "Upsell");
		Button("CloseUpsell_Btn", upgrade, settings, "CloseUpsell");
		OpenURL more = Add<OpenURL>(Obj("MoreGames_Btn", panel));
		more.url = "http://www.studio.example/games";
		// The more-games button's UIButton calls Upsell on the OpenURL on its own object.
		Wire<UIButton>(more.gameObject, more, "Upsell");
		// Etcetera is kept on the level as Email and serves both the tell-a-friend and review
		// buttons.
		Etcetera mail = Level.Email = Add<Etcetera>(Obj("Etcetera", options));
		Button("TellAFriend_Btn", panel, mail, "TellChoice");
		Button("Review_Btn", panel, mail, "ReviewStart");
		Wire<UIBtnChangePanel>(Level.OptionsButtons[2], settings, "SetToggleMenu").panel = "Settings_Panel";
	}

	/// <summary>The pro shop in the pause menu, on its panel below the options' panel manager.</summary>
	static BallSelection Shop(GameObject panel, SpriteText pinTotal)
	{
		// The shop's script goes on the panel it was given, and its stars, texts and buttons
		// become that panel's children.
		BallSelection shop = Add<BallSelection>(panel);
		shop.GoldpinTotal = pinTotal;
		shop.CustomBalls = new List<GameObject>();
		shop.BallPages = Obj("BallPages", panel);
		// PageIndicator and BallIcon are made at the root and turned inactive before Build
		// returns. The engine's Activate skips components on inactive objects, so their scripts do
		// not wake with the scene.
		shop.PageIndicatorRef = Obj("PageIndicator", null);
		Add<IndSelectPage>(shop.PageIndicatorRef);
		Add<UIStateToggleBtn>(shop.PageIndicatorRef);
		shop.PageIndicatorRef.active = false;
		shop.BallIconRef = Obj("BallIcon", null);
		Add<UIButton>(shop.BallIconRef);
		shop.BallIconRef.active = false;
		shop.DisplayBallParent = Obj("ShopBallParent", panel);
		shop.BallLock = Obj("BallLock", panel);
		shop.PrevButton = Button("PrevPage_Btn", panel, shop, "PrevBallPage").gameObject;
		shop.NextButton = Button("NextPage_Btn", panel, shop, "NextBallPage").gameObject;
		shop.UnlockBtn = Button("Unlock_Btn", panel, shop, "Unlock").gameObject;
		Button("ResetRotation_Btn", panel, shop, "ResetRotation1");
		shop.BallCostText = Text("BallCost", panel);
		shop.BallNameText = Text("BallName", panel);
		shop.BallTypeText = Text("BallType", panel);
		shop.SpeedStars = new UIStateToggleBtn[5];
		shop.SpinStars = new UIStateToggleBtn[5];
		// Stars are named from 0 (SpeedStar0 to SpeedStar4), unlike score frames, which start at
		// 1.
		for (int i = 0; i < 5; i++)
		{
			shop.SpeedStars[i] = Add<UIStateToggleBtn>(Obj("SpeedStar" + i, panel));
			shop.SpinStars[i] = Add<UIStateToggleBtn>(Obj("SpinStar" + i, panel));
		}
		Add<AudioSource>(panel);
		return shop;
	}

	/// <summary>A card: ScoreFrame_1 to ScoreFrame_10 with their ball marks Set_1, Set_2 (and Set_3 on
	/// the tenth), the name and the golden pin total.</summary>
	static void ScoreCard(GameObject card)
	{
		for (int f = 1; f <= 10; f++)
		{
			GameObject frame = Text("ScoreFrame_" + f, card).gameObject;
			// Frames 1 to 9 get two ball marks and the tenth three, so a card has 9 × 2 + 3 = 21
			// marks. The Set_ names repeat from frame to frame, so a mark is found through its
			// frame.
			for (int s = 1; s <= (f == 10 ? 3 : 2); s++) Text("Set_" + s, frame);
		}
		Text("ScoreCardName", card);
		Text("GoldPinTotal", card);
	}

	static GameObject[] Rewards(string kind, GameObject parent)
	{
		// One object, for example StrikeReward, under the given parent, whose Animation gets a
		// clip named after the kind.
		GameObject go = Obj(kind + "Reward", parent);
		Add<Animation>(go).AddClip(kind, 2);
		return new[] { go };
	}

	static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
	{
		// Made at the scene root, so the position is in world units. The collider keeps its
		// default centre; only its size and trigger flag are set.
		GameObject go = Obj(name, null);
		go.transform.position = position;
		Collider box = Add<Collider>(go);
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}
}
