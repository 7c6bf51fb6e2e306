/*
 * Builds a small scene by hand with a panel manager, two panels, a name text and a LeftPanel, then
 * broadcasts ResetPlayer. It checks that the left panel and the player's name appear only after a
 * delay between 0.4 and 0.6 seconds, and that the left panel then replaces the score panel shown
 * before.
 */
using UnityEngine;
using Xunit;

public class LeftPanelTests
{
	[Fact]
	public void ResetPlayerBringsInLeftPanelWithTheNameAfterHalfASecond()
	{
		Fresh.World();
		GameObject left = null, score = null, holder = null;
		DynamicFontSizeSpriteText nameText = null;
		Engine.BuildScene(() =>
		{
			var panels = new GameObject("Panels");
			var mgr = (UIPanelManager)panels.AddComponent(typeof(UIPanelManager));
			left = new GameObject("Left_Panel");
			left.transform.parent = panels.transform;
			left.AddComponent(typeof(UIPanel));
			// Starting inactive lets the test see the moment the delayed BringIn activates it.
			left.active = false;
			score = new GameObject("Score_Panel");
			score.transform.parent = panels.transform;
			score.AddComponent(typeof(UIPanel));
			nameText = (DynamicFontSizeSpriteText)new GameObject("PinIndicatorName").AddComponent(typeof(DynamicFontSizeSpriteText));
			// The level's controller only takes the meter call here; its frame code is tested with the lane.
			var level = new GameObject("Level");
			// An inactive level object gets no Start or Update calls, so only the calls LeftPanel
			// makes reach the controller.
			level.active = false;
			var control = (LevelController)level.AddComponent(typeof(LevelController));
			control.SpinPanel = new GameObject("SpinPanel");
			holder = new GameObject("LeftPanel");
			var lp = (LeftPanel)holder.AddComponent(typeof(LeftPanel));
			lp.PanelMgr = mgr;
			lp.PinIndicatorName = nameText;
			lp.LevelControl = control;
			lp.CurrentName = "Ann";
			// Score_Panel is current before the reset, so the test can see the left panel take its
			// place.
			mgr.BringIn("Score_Panel");
		});
		holder.BroadcastMessage("ResetPlayer");
		Engine.Run(0.4f);
		Assert.False(left.active);
		Assert.Equal("", nameText.Text);
		Engine.Run(0.2f);
		Assert.True(left.active);
		Assert.False(score.active);
		Assert.Equal("Ann", nameText.Text);
	}
}
