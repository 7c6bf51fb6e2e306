using System.IO;
using UnityEngine;
using Xunit;

public class CustomBallTests
{
	static void Taps(MonoBehaviour script, params string[] methods) { foreach (string m in methods) ShopScene.Tap(script, m); }

	[Fact]
	public void EditSaveAndReadBack()
	{
		var s = new ShopScene(5000);
		CustomBallMgr e = s.OpenEditor("BowlingBall_Custom1");
		CustomBall ball = e.CurCustomBall;
		// Background: a catalogue texture applied, one more tile across, more shine, the colour under the finger.
		Taps(e, "BringInTexturePage", "SelectIcon1", "Unlock", "BringInSubmenu", "BaseTextureTileIncX", "MoreSpec");
		Engine.SetMouse(new Vector3(430, 320), true);
		Engine.Run(0.05f);
		Engine.SetMouse(new Vector3(430, 320), false);
		Assert.Equal(Color.red, ball.renderer.materials[1].color);

		// Stickers: a photo chosen from the album, a little see-through.
		Taps(e, "BringInOverlay", "CustomTexture", "AndroidLibrary");
		string photo = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
		File.WriteAllBytes(photo, new Texture2D(8, 4).EncodeToPNG());
		EtceteraAndroidManager.albumChooserSucceededEvent(photo);
		Engine.Step();
		Texture sticker = ball.renderer.materials[0].mainTexture;
		Assert.Equal(8, sticker.width);
		Taps(e, "BringInSubmenu", "LessAlpha");

		// Effects, bling, a fourth speed star and bounce bought with pins, a name; saved and accepted.
		Taps(e, "BringInfx", "SelectIcon1", "Unlock", "BringInBling", "SelectIcon1", "Unlock");
		Taps(e, "BringInStar", "SetSpeed4", "UnlockBounce", "ToggleBouncy");
		e.NameInputField.Commit("Zed");
		Taps(e, "Save");
		e.AcceptBtn.Tap();
		Assert.Equal(2000, PlayerPrefs.GetInt("skPinsSpent"));
		Assert.Equal("Zed", s.Shop.BallNameText.Text);
		Assert.Equal(new[] { 0, 0, 0, 0, 1 }, System.Array.ConvertAll(s.Shop.SpeedStars, t => t.StateNum));

		// A fresh copy of the ball reads it all back.
		var copy = (CustomBall)((GameObject)Object.Instantiate(Resources.Load("BowlingBalls/BowlingBall_Custom1", typeof(GameObject)))).GetComponent(typeof(CustomBall));
		copy.InitCustomBall();
		Assert.Equal(("Zed", "Items/Textures/Tex_Stripes", 2f, Color.red, 0.6f, 0.45f), (copy.CustomName, copy.MainTex, copy.MainTile.x, copy.MainColor, copy.MainSpec, copy.DecalAlpha));
		Assert.Equal(("Items/FX/FX_Sparks", "Items/Bling/Bling_Halo", 4, 1), (copy.FX, copy.Bling, copy.Speed, copy.Bouncy));
		Assert.Same(sticker, copy.renderer.materials[0].mainTexture);
	}

	[Fact]
	public void ResetBringsBackTheSavedLook()
	{
		CustomBallMgr e = new ShopScene(0).OpenEditor("BowlingBall_Custom2");
		Taps(e, "BringInOverlay", "BringInSubmenu", "LessAlpha", "MoreSpec", "Reset");
		Assert.Equal((1f, 0.5f), (e.CurCustomBall.DecalAlpha, e.CurCustomBall.DecalSpec));
	}

	[Fact]
	public void AnItemWithAnUnlockTagUnlocksItsBallAndTheItemsSharingIt()
	{
		var s = new ShopScene(1000);
		CustomBallMgr e = s.OpenEditor("BowlingBall_Custom1");
		Taps(e, "BringInTexturePage", "SelectIcon4");
		Assert.Equal("Purchasing this item will also unlock Custom_6", e.UnlockTagText.Text);
		Taps(e, "Unlock");
		Assert.True(PlayerPrefs.HasKey("BowlingBall_Custom6Purchased"));
		// The sticker sharing the tag is open at no cost.
		Taps(e, "BringInDecalPage");
		Assert.False(e.LockIcons[3].renderer.enabled);
		Taps(e, "SelectIcon4", "Unlock");
		Assert.Equal(1000, PlayerPrefs.GetInt("skPinsSpent"));
		Assert.Equal("Items/Decals/Decal_Heart", e.CurCustomBall.TempDecalTex);
	}
}
