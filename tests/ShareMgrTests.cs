/*
 * Opens the shop and shares a custom ball picture by mail and then by Twitter. The mail has an
 * HTML body with a 512-pixel-wide PNG attached; Twitter answers with an error until signed in,
 * then posts the same bytes.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShareMgrTests
{
	[Fact]
	public void ShareTheBallByMailAndTwitter()
	{
		Fresh.Shop(0);
		ShareMgr share = MenuScene.Share;
		Fresh.Taps("GetReadyToShare");
		LanePlay.Tap("ScreenBtn");
		Fresh.Taps("ShareEmail");
		EtceteraAndroid.Email mail = EtceteraAndroid.LastEmail;
		Assert.Equal(("My Custom Ball", true), (mail.Subject, mail.IsHTML));
		byte[] png = File.ReadAllBytes(mail.Attachment);
		var shot = new Texture2D(2, 2);
		// The 2 by 2 texture only receives the image; LoadImage resizes it to the PNG's own size.
		Assert.True(shot.LoadImage(png));
		Assert.Equal(512, shot.width);

		// Twitter asks to sign in first, then posts the same picture.
		Fresh.Taps("ShareTwitter");
		Assert.StartsWith("Error:", share.OutputText.Text);
		TwitterAndroid.SignInForTest();
		try { Fresh.Taps("ShareTwitter"); }
		finally { TwitterAndroid.SignOutForTest(); }
		Assert.Equal(png, TwitterAndroid.LastImage);
		Assert.Equal("Image Shared", share.OutputText.Text);
	}
}
