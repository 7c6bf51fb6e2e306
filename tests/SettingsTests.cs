/*
 * Opens the pause menu's settings panel on a lane started with the "_Free" game tag and checks
 * each box against the saved PlayerPrefs values. Each toggle writes its pref and, for the sound
 * settings, sets the volume or mute of the audio sources found by name or tag. Steering must be
 * bought with golden pins under this tag, and the link and mail buttons are read back through
 * Application.LastOpenedURL and the mail plug-in's test hooks.
 */
using UnityEngine;
using Xunit;

/// <summary>The settings in the lane's pause menu.</summary>
public class SettingsTests
{
	/// <summary>
	/// StateNum 1 is a checked box, 0 an unchecked one.
	/// </summary>
	static int Box(string name) { return ((UIStateToggleBtn)GameObject.Find("CheckBox_" + name).GetComponent(typeof(UIStateToggleBtn))).StateNum; }

	static void PauseSettings()
	{
		Fresh.World();
		LaneScene.SeatPlayers(false, "Ann");
		// The tag is written before the lane loads, so the scene reads the free tag while it is
		// set up.
		PlayerPrefs.SetString("gameTag", "_Free");
		LaneScene.Register();
		Engine.LoadLevel(LaneScene.Name);
		LanePlay.WaitForBall();
		LanePlay.Tap("Pause_Btn");
		LanePlay.Tap("Option_Btn3");
	}

	static string Text(string name) { return ((SpriteText)GameObject.Find(name).GetComponent(typeof(SpriteText))).Text; }

	/// <summary>
	/// Order matches the state arrays the tests compare against.
	/// </summary>
	static readonly string[] Boxes = { "Music", "Sound", "Commentary", "Voice", "Tutorial", "Replay", "FollowMode", "Steering" };

	[Fact]
	public void TheSettingsShowTheSavedValuesAndEachToggleFlipsItsSettingAndTheTaggedSounds()
	{
		PauseSettings();
		// No voice setting is saved: voice starts muted and its box off.
		Assert.Equal(new[] { 1, 1, 1, 0, 0, 1, 1, 0 }, System.Array.ConvertAll(Boxes, Box));
		Assert.Null(GameObject.Find("CheckBox_Fullscreen"));
		// A Voice-tagged source added now shows whether the voice toggle reaches tagged sources.
		GameObject voice = new GameObject("Voice") { tag = "Voice" };
		voice.AddComponent(typeof(AudioSource));
		// Steering is left out here: it is locked until bought.
		foreach (string box in new[] { "Music", "Sound", "Commentary", "Voice", "Tutorial", "Replay", "FollowMode" }) LanePlay.Tap("CheckBox_" + box);
		Assert.Equal(new[] { 0, 0, 0, 1, 1, 0, 0 }, System.Array.ConvertAll(new[] { "MUSIC", "SOUND", "COMM", "VOICE", "TUTORIAL", "REPLAY_1", "FOLLOW_1" }, PlayerPrefs.GetInt));
		// Music, rolling and miss sounds drop to volume 0 when their settings go off, and the
		// voice source rises to 1.
		Assert.Equal(new[] { 0f, 0f, 0f, 1f }, System.Array.ConvertAll(new[] { "Music", "Rolling_SND", "Miss", "Voice" }, n => GameObject.Find(n).audio.volume));
		Assert.False(voice.audio.mute);
		LanePlay.Tap("CheckBox_Music");
		// Music turned back on comes back at 0.4, not 1.
		Assert.Equal(0.4f, GameObject.Find("Music").audio.volume);

		// Closing and reopening the panel rebuilds the boxes from the prefs just written.
		LanePlay.Tap("UnPause_Btn");
		LanePlay.Tap("Pause_Btn");
		LanePlay.Tap("Option_Btn3");
		Assert.Equal(new[] { 1, 0, 0, 1, 1, 0, 0, 0 }, System.Array.ConvertAll(Boxes, Box));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void InTheFreeBuildSteeringStaysLockedUntilBoughtWithFiveThousandGoldenPins()
	{
		PauseSettings();
		// 4999 is one pin short of the 5000 price, so the unlock shows Confirm_NoGP and
		// free_steering stays 0.
		PlayerPrefs.SetInt("skPinsEarned", 4999);
		LanePlay.Tap("CheckBox_Steering");
		Assert.Equal(0, Box("Steering"));
		LanePlay.Tap("UnlockSteering_Btn");
		Assert.NotNull(GameObject.Find("Confirm_NoGP"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("free_steering"));
		LanePlay.Tap("Back_Btn");
		LanePlay.Tap("CheckBox_Steering");
		Assert.Equal(0, PlayerPrefs.GetInt("STEER_1"));

		// With 5200 earned the unlock spends 5000, records it in skPinsSpent, hides its button and
		// shows the 200 left.
		PlayerPrefs.SetInt("skPinsEarned", 5200);
		LanePlay.Tap("UnlockSteering_Btn");
		Assert.Null(GameObject.Find("UnlockSteering_Btn"));
		Assert.Equal(5000, PlayerPrefs.GetInt("skPinsSpent"));
		Assert.Equal("200", Text("GoldpinTotal_Text"));
		LanePlay.Tap("CheckBox_Steering");
		Assert.Equal(1, PlayerPrefs.GetInt("STEER_1"));
		LanePlay.Tap("UnPause_Btn");
		// Steering on makes the ball controller run in CasualMode on the next roll.
		LanePlay.RollCount(3);
		Assert.True(PlayerController.BallCtrl.CasualMode);
	}

	[Fact]
	public void TheLinksOpenAndTellAFriendAndTheReviewPromptGoToTheMailAndStorePlugIn()
	{
		PauseSettings();
		LanePlay.Tap("UpsellQB_Btn");
		Assert.Equal("http://itunes.apple.com/us/app/qbeez/id297757688?mt=8", Application.LastOpenedURL);
		LanePlay.Tap("UpsellWordUp_Btn");
		Assert.Equal("http://itunes.apple.com/us/app/word-up/id304683114?mt=8", Application.LastOpenedURL);
		LanePlay.Tap("MoreGames_Btn");
		Assert.Equal("http://www.studio.example/games", Application.LastOpenedURL);
		LanePlay.Tap("Upgrade_Btn");
		LanePlay.Tap("Upsell_Btn");
		Assert.Equal("http://www.studio.example", Application.LastOpenedURL);
		Assert.NotNull(GameObject.Find("Settings_Panel"));

		LanePlay.Tap("TellAFriend_Btn");
		Assert.Equal("Check out Gutterball - Golden Pin Bowling", EtceteraAndroid.LastEmail.Subject);
		EtceteraAndroid.LastReview = null;
		LanePlay.Tap("Review_Btn");
		// The review prompt comes about 3 seconds after the tap; RunUntil gives up after 5.
		float asked = Time.time;
		Assert.True(Engine.RunUntil(() => EtceteraAndroid.LastReview != null, 5, LanePlay.WaitStep));
		Assert.InRange(Time.time - asked, 3f, 3.3f);
	}
}
