/*
 * After a perfect game, shares the final score by Twitter, Facebook and mail through the share
 * dialog, signing in and out through the plug-in classes' test hooks. Post taps a service button
 * and runs 1.2 seconds so the answer shows in OutputText. A service not signed in answers "Error";
 * mail goes out with the message and an attached screenshot.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ScorePostingTests
{
	static string Text(string name) { return ((SpriteText)GameObject.Find(name).GetComponent(typeof(SpriteText))).Text; }

	static void Post(string to)
	{
		LanePlay.Tap(to + "_Btn");
		Engine.Run(1.2f, LanePlay.WaitStep);
	}

	[Fact]
	public void TheFinalScoreGoesByMailWithTheScreenshotAndToTwitterAndFacebookOnceSignedIn()
	{
		LocalHighscoreTests.PerfectGame();
		Assert.Null(GameCenterBinding.LastScoreBoard);
		// No score board reaches GameCenterBinding; the submission shows only as a log line naming
		// the lane's board ID.
		Assert.Contains("Submitting Score : 300 to ID lotus_lane", Fresh.Log);
		// The message takes the lane's display name from this pref.
		PlayerPrefs.SetString("06_Lotus_LaneName", "Lotus Lane");
		string message = "Scored a perfect game (300) in Lotus Lane on Gutterball - Golden Pin Bowling! Collecting 240 gold pins.";
		LanePlay.Tap("Share_Btn");
		Post("Twitter");
		Assert.Equal("Error", Text("OutputText"));
		Post("Facebook");
		Assert.Equal("Error", Text("OutputText"));
		Post("Email");
		Assert.Contains(message, EtceteraAndroid.LastEmail.Body);
		// A PNG file starts with one byte followed by the ASCII letters "PNG", so bytes 1 to 3
		// show the attachment is a PNG image.
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(EtceteraAndroid.LastEmail.Attachment), 1, 3));
		// Sign-out sits in finally so later tests always start signed out.
		try
		{
			TwitterAndroid.SignInForTest();
			FacebookAndroid.SignInForTest();
			// The closed dialog no longer answers Twitter.
			TwitterAndroid.postUpdate("Elsewhere");
			Assert.Equal("", Text("OutputText"));
			LanePlay.Tap("Share_Btn");
			Post("Twitter");
			Assert.Equal("Message Sent", Text("OutputText"));
			Assert.Equal(message, TwitterAndroid.LastUpdate);
			Post("Facebook");
			Assert.Equal(message, Text("OutputDetailText"));
			Assert.Equal(message, Facebook.LastMessage);
			LanePlay.Tap("CloseSocial_Btn");
		}
		finally
		{
			TwitterAndroid.SignOutForTest();
			FacebookAndroid.SignOutForTest();
		}
		Assert.Empty(Engine.Exceptions);
	}
}
