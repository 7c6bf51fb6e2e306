using System.IO;
using UnityEngine;
using Xunit;
using static Fresh;

public class CustomBallTests
{
	/// <summary>The editor opened from the shop on an owned custom ball of the first page, its first-run help closed.</summary>
	internal static CustomBallMgr OpenEditor(string ball)
	{
		PlayerPrefs.SetString(ball + "Purchased", "1");
		LanePlay.Tap(ball);
		LanePlay.Tap("CustomBtn");
		Taps("CloseHelp");
		return MenuScene.Editor;
	}

	[Fact]
	public void EditSaveAndReadBack()
	{
		Shop(5000);
		CustomBallMgr e = OpenEditor("BowlingBall_Custom1");
		CustomBall ball = e.CurCustomBall;
		// Background: a catalogue texture applied (the one previewed before it released), one more tile
		// across, more shine, the colour under the finger.
		Taps("BringInTexturePage", "SelectIcon2");
		Texture preview = ball.renderer.materials[1].mainTexture;
		Taps("SelectIcon1");
		LanePlay.Tap("PurchaseBtn");
		Engine.Step();
		Assert.False(preview);
		Taps("BringInSubmenu", "BaseTextureTileIncX", "MoreSpec");
		Engine.SetMouse(new Vector3(430, 320), true);
		Engine.Run(0.05f);
		Engine.SetMouse(new Vector3(430, 320), false);
		Assert.Equal(Color.red, ball.renderer.materials[1].color);

		// Stickers: a photo chosen from the album, a little see-through.
		Taps("BringInOverlay", "CustomTexture", "AndroidLibrary");
		string photo = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
		File.WriteAllBytes(photo, new Texture2D(8, 4).EncodeToPNG());
		EtceteraAndroidManager.albumChooserSucceededEvent(photo);
		Engine.Step();
		Texture sticker = ball.renderer.materials[0].mainTexture;
		Assert.Equal(8, sticker.width);
		Taps("BringInSubmenu", "LessAlpha");

		// Effects, bling, a fourth speed star and bounce bought with pins, a name; saved and accepted.
		foreach (string page in new[] { "BringInfx", "BringInBling" })
		{
			Taps(page, "SelectIcon1");
			LanePlay.Tap("PurchaseBtn");
		}
		Taps("BringInStar");
		foreach (string field in new[] { "SpeedStarsPin4", "BouncePin", "BounceCheckbox" }) LanePlay.Tap(field);
		Taps("NameEntry");
		((UITextField)UIManager.instance.FocusObject).Commit("Zed");
		Taps("Save", "ShowQuitDialog");
		LanePlay.Tap("AcceptBtn");
		Assert.Equal(2000, PlayerPrefs.GetInt("skPinsSpent"));
		Assert.Equal("Zed", MenuScene.Shop.BallNameText.Text);
		Assert.Equal(new[] { 0, 0, 0, 0, 1 }, System.Array.ConvertAll(MenuScene.Shop.SpeedStars, t => t.StateNum));

		// A fresh copy of the ball reads it all back.
		var copy = (CustomBall)((GameObject)Object.Instantiate(Resources.Load("BowlingBalls/BowlingBall_Custom1", typeof(GameObject)))).GetComponent(typeof(CustomBall));
		copy.InitCustomBall();
		Assert.Equal(("Zed", "Items/Textures/Tex_Stripes", 2f, Color.red, 0.6f, 0.45f), (copy.CustomName, copy.MainTex, copy.MainTile.x, copy.MainColor, copy.MainSpec, copy.DecalAlpha));
		Assert.Equal(("Items/FX/FX_Sparks", "Items/Bling/Bling_Halo", 4, 1), (copy.FX, copy.Bling, copy.Speed, copy.Bouncy));
		Assert.Same(sticker, copy.renderer.materials[0].mainTexture);
	}

	[Fact]
	public void TheFifthStarCannotBeBoughtBeforeTheFourth()
	{
		Shop(5000);
		CustomBallMgr e = OpenEditor("BowlingBall_Custom1");
		Taps("BringInStar");
		LanePlay.Tap("SpeedBtn4");
		LanePlay.Tap("SpeedStarsPin5");
		Assert.Equal((3, 0), (e.CurCustomBall.Speed, PlayerPrefs.GetInt("skPinsSpent")));
	}

	[Fact]
	public void ResetBringsBackTheSavedLook()
	{
		Shop(0);
		CustomBallMgr e = OpenEditor("BowlingBall_Custom2");
		Taps("BringInOverlay", "BringInSubmenu", "LessAlpha", "MoreSpec", "Reset");
		Assert.Equal((1f, 0.5f), (e.CurCustomBall.DecalAlpha, e.CurCustomBall.DecalSpec));
	}

	[Fact]
	public void ZoomingInOnABackgroundWithNoImageIsRefusedAndColourPickingStillWorks()
	{
		Shop(0);
		CustomBallMgr e = OpenEditor("BowlingBall_Custom2");
		LanePlay.Tap("ZoomToggle");
		Assert.True(e.NoTextureDialog.active);
		Taps("CloseDecalDialog");
		Engine.SetMouse(new Vector3(430, 320), true);
		Engine.Run(0.05f);
		Engine.SetMouse(new Vector3(430, 320), false);
		Assert.Equal(Color.red, e.CurCustomBall.renderer.materials[1].color);
	}

	[Fact]
	public void ACatalogueOfFiveStickersShowsTheFifthOnASecondPage()
	{
		Shop(0);
		// A data file with a fifth sticker, read when the menu starts again.
		PlayerPrefs.SetString("DecalItem_5", "Moon");
		PlayerPrefs.SetString("DecalItem_5_Value", "Items/Decals/Decal_Moon");
		Engine.LoadLevel(MenuScene.Name);
		Engine.Step();
		Taps("ProShop");
		CustomBallMgr e = OpenEditor("BowlingBall_Custom1");
		Taps("BringInDecalPage");
		Assert.Equal("1/2", e.CurPageText.Text);
		LanePlay.Tap("NextPageBtn");
		Assert.Equal(("2/2", "DecalItem_5", ""), (e.CurPageText.Text, e.PageIcons[0].name, e.PageIcons[1].name));
		Taps("SelectIcon1", "SelectIcon2");
		Assert.Equal("Items/Decals/Decal_Moon", e.CurCustomBall.DecalTex);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnItemWithAnUnlockTagUnlocksItsBallAndTheItemsSharingIt()
	{
		Shop(1000);
		CustomBallMgr e = OpenEditor("BowlingBall_Custom1");
		Taps("BringInTexturePage", "SelectIcon4");
		Assert.Equal("Purchasing this item will also unlock Custom_6", e.UnlockTagText.Text);
		LanePlay.Tap("PurchaseBtn");
		Assert.True(PlayerPrefs.HasKey("BowlingBall_Custom6Purchased"));
		// The sticker sharing the tag is open at no cost.
		Taps("BringInDecalPage");
		Assert.False(e.LockIcons[3].renderer.enabled);
		Taps("SelectIcon4");
		LanePlay.Tap("PurchaseBtn");
		Assert.Equal(1000, PlayerPrefs.GetInt("skPinsSpent"));
		Assert.Equal("Items/Decals/Decal_Heart", e.CurCustomBall.TempDecalTex);
	}
}
