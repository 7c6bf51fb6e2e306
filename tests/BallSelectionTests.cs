using System.IO;
using UnityEngine;
using Xunit;

public class BallSelectionTests
{
	[Fact]
	public void TappingABallIconShowsThatBall()
	{
		Fresh.World();
		string root = Resources.Root;
		string dir = Path.Combine(Path.GetTempPath(), "bowling-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "BowlingBalls"));
		File.WriteAllText(Path.Combine(dir, "BowlingBalls.txt"), "Ball_A:Name=Red,Cost=0,Speed=3,Spin=2\nBall_B:Name=Blue,Cost=100,Speed=4,Spin=5");
		foreach (string ball in new[] { "Ball_A", "Ball_B" })
			File.WriteAllText(Path.Combine(dir, "BowlingBalls", ball + ".prefab"),
				"{ \"name\": \"" + ball + "\", \"components\": [ { \"type\": \"Rigidbody\" }, { \"type\": \"MeshRenderer\", \"materials\": [\"Diffuse\"] } ] }");
		Resources.Root = dir;
		try
		{
			BallSelection shop = null;
			GameObject pages = null, indicators = null;
			Engine.BuildScene(() =>
			{
				var panel = new GameObject("Panels");
				panel.AddComponent(typeof(UIPanelManager));
				shop = (BallSelection)new GameObject("BallSelection").AddComponent(typeof(BallSelection));
				shop.transform.parent = panel.transform;
				pages = shop.BallPages = new GameObject("BallPages");
				indicators = new GameObject("PageIndicators");
				shop.PageIndicatorRef = new GameObject("PageIndicator");
				shop.PageIndicatorRef.AddComponent(typeof(IndSelectPage));
				shop.PageIndicatorRef.AddComponent(typeof(UIStateToggleBtn));
				shop.BallIconRef = new GameObject("BallIcon");
				shop.BallIconRef.AddComponent(typeof(UIButton));
				shop.DisplayBallParent = new GameObject("DisplayBallParent");
				foreach (string name in new[] { "BallLock", "PrevButton", "NextButton", "SelectBtn", "UnlockBtn" })
					typeof(BallSelection).GetField(name).SetValue(shop, new GameObject(name));
				shop.BallCostText = (SpriteText)new GameObject("BallCost").AddComponent(typeof(SpriteText));
				shop.BallNameText = (SpriteText)new GameObject("BallName").AddComponent(typeof(SpriteText));
				shop.BallTypeText = (SpriteText)new GameObject("BallType").AddComponent(typeof(SpriteText));
				new GameObject("GoldpinTotal_Text").AddComponent(typeof(SpriteText));
				shop.SpeedStars = new UIStateToggleBtn[5];
				shop.SpinStars = new UIStateToggleBtn[5];
				for (int i = 0; i < 5; i++)
				{
					shop.SpeedStars[i] = (UIStateToggleBtn)new GameObject("Speed" + i).AddComponent(typeof(UIStateToggleBtn));
					shop.SpinStars[i] = (UIStateToggleBtn)new GameObject("Spin" + i).AddComponent(typeof(UIStateToggleBtn));
				}
			});
			Engine.Step();
			Assert.Equal(1, ((UIStateToggleBtn)indicators.transform.Find("Page_0").GetComponent(typeof(UIStateToggleBtn))).StateNum);

			((UIButton)pages.transform.Find("Page_0/Ball_B").GetComponent(typeof(UIButton))).Tap();
			Assert.Equal("Ball_B", shop.DisplayBall.name);
			Assert.Same(shop.DisplayBallParent.transform, shop.DisplayBall.transform.parent);
			Assert.Equal("Blue", shop.BallNameText.Text);
			// Ball_B is not bought yet: the shop offers to unlock it.
			Assert.True(shop.UnlockBtn.active);
			Assert.False(shop.SelectBtn.active);
		}
		finally { Resources.Root = root; }
	}
}
