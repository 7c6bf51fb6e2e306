using System;
using UnityEngine;
using Xunit;

public class BallSelectionTests
{
	static int[] States(UIStateToggleBtn[] toggles) { return Array.ConvertAll(toggles, t => t.StateNum); }

	static void Drag(Vector3 from, Vector3 to, float seconds = 1f / 60f)
	{
		Engine.SetMouse(from, true);
		Engine.Step();
		Engine.SetMouse(to, true);
		Engine.Step(seconds);
		Engine.SetMouse(to, false);
		Engine.Step();
	}

	[Fact]
	public void BrowseUnlockAndSelectABall()
	{
		Fresh.Shop(3000);
		BallSelection shop = MenuScene.Shop;
		// The player's last ball is shown; 42 balls make seven pages of six.
		Assert.Equal("Classic Red", shop.BallNameText.Text);
		Assert.Equal("TYPE: Standard", shop.BallTypeText.Text);
		Assert.Equal(new[] { 0, 0, 1, 1, 1 }, States(shop.SpeedStars));
		Assert.Equal(6, shop.BallPages.transform.Find("Page_0").childCount);
		// The first visit jumps to the last page, page 6, which holds the six custom balls alone.
		Assert.Equal(6, shop.CurrentSelectedPage);
		Transform page = shop.BallPages.transform.Find("Page_6");
		Assert.Equal(6, page.childCount);
		for (int i = 1; i <= 6; i++) Assert.True(page.Find("BowlingBall_Custom" + i));
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 1 }, States(IndSelectPage.PageInd.GetRange(IndSelectPage.PageInd.Count - 7, 7).ToArray()));
		Assert.False(shop.NextButton.active);

		// A custom ball costs the free build's price; it is charged once and becomes the player's ball.
		LanePlay.Tap("BowlingBall_Custom5");
		Assert.Equal("Custom_5", shop.BallNameText.Text);
		Assert.Equal("2,500", shop.BallCostText.Text);
		Assert.False(shop.SelectBtn.active);
		LanePlay.Tap("UnlockBtn");
		Assert.Equal(2500, PlayerPrefs.GetInt("skPinsSpent"));
		Assert.Equal("500", shop.GoldpinTotal.Text);
		Assert.False(shop.UnlockBtn.active);
		LanePlay.Tap("SelectBtn");
		Assert.Equal("BowlingBall_Custom5", PlayerPrefs.GetString("User_1stLastBall"));

		// A swipe to the right goes back a page; a drag on the ball spins it, a double tap turns it back.
		Drag(new Vector3(200, 100), new Vector3(800, 100), 0.5f);
		Assert.Equal(5, shop.CurrentSelectedPage);
		Transform ball = shop.DisplayBall.transform;
		float y = ball.eulerAngles.y;
		Drag(new Vector3(480, 470), new Vector3(520, 470));
		Assert.True(Mathf.Abs(y - ball.eulerAngles.y) > 10);
		LanePlay.Tap("ResetRotation1_Btn");
		LanePlay.Tap("ResetRotation1_Btn");
		Engine.Run(0.85f);
		Assert.InRange(ball.eulerAngles.y, 269, 271);
	}

	[Fact]
	public void TooFewPinsBuyNothing()
	{
		Fresh.Shop(200);
		LanePlay.Tap("BowlingBall_Custom1");
		LanePlay.Tap("UnlockBtn");
		Assert.Equal("Confirm_GPins", MenuScene.Panels.CurrentPanel.name);
		Assert.False(PlayerPrefs.HasKey("BowlingBall_Custom1Purchased"));
		LanePlay.Tap("Back_Btn");

		// In the editor a locked item and a fourth speed star are refused too.
		CustomBallMgr e = CustomBallTests.OpenEditor("BowlingBall_Custom1");
		Fresh.Taps("BringInTexturePage", "SelectIcon2");
		LanePlay.Tap("PurchaseBtn");
		Assert.Equal("Confirm_NoGP", e.OtherPanelMgr.CurrentPanel.name);
		Assert.False(PlayerPrefs.HasKey("TexItem_2Purchased"));
		Fresh.Taps("Back");
		Assert.False(e.OtherPanelMgr.CurrentPanel);
		LanePlay.Tap("SpeedStarsPin4");
		Assert.Equal(3, e.CurCustomBall.Speed);
		Assert.Equal(0, PlayerPrefs.GetInt("skPinsSpent"));
	}

	[Fact]
	public void ParseDataKeepsACustomBallsOwnSpeedSpinAndName()
	{
		Fresh.Shop(0);
		foreach (string ball in new[] { "BowlingBall_17", "BowlingBall_Custom1" })
		{
			PlayerPrefs.SetString(ball + "Name", "Zed");
			PlayerPrefs.SetString(ball + "Speed", "5");
			PlayerPrefs.SetString(ball + "Spin", "1");
		}
		MenuScene.Shop.ParseData(((TextAsset)Resources.Load("BowlingBalls", typeof(TextAsset))).text);
		Assert.Equal(("Zed", "5", "1"), (PlayerPrefs.GetString("BowlingBall_Custom1Name"), PlayerPrefs.GetString("BowlingBall_Custom1Speed"), PlayerPrefs.GetString("BowlingBall_Custom1Spin")));
		Assert.Equal(("Classic Red", "2", "2"), (PlayerPrefs.GetString("BowlingBall_17Name"), PlayerPrefs.GetString("BowlingBall_17Speed"), PlayerPrefs.GetString("BowlingBall_17Spin")));
	}
}
