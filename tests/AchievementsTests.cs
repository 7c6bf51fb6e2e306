using UnityEngine;
using Xunit;

public class AchievementsTests
{
	[Fact]
	public void EachAchievementLineGetsABadgeEarnedOnesInTheEarnedLookAndAnAwardPopsItsText()
	{
		Fresh.World();
		PlayerPrefs.SetInt("gb_turkey_1", 1);
		Achievements ach = null;
		Engine.BuildScene(() =>
		{
			ach = (Achievements)new GameObject("Achievements").AddComponent(typeof(Achievements));
			ach.AchievementWindow = new GameObject("AchievementWindow");
			ach.PrevButton = new GameObject("PrevButton");
			ach.NextButton = new GameObject("NextButton");
			ach.Badge = new GameObject("AchievementBadge");
			ach.BadgeText = (SpriteText)new GameObject("BadgeText").AddComponent(typeof(SpriteText));
			ach.BadgeIcon = new GameObject("BadgeIcon");
			ach.BadgeIcon.AddComponent(typeof(MeshRenderer));
		});
		string names = ((TextAsset)Resources.Load("AchievementNames", typeof(TextAsset))).text;
		Assert.Equal(names.Split('\n').Length, ach.AchievementWindow.transform.childCount);

		Badge turkey = (Badge)ach.AchievementWindow.transform.Find("gb_turkey_1").GetComponent(typeof(Badge));
		Badge strike = (Badge)ach.AchievementWindow.transform.Find("gb_strike_1").GetComponent(typeof(Badge));
		Assert.Equal("Turkey", turkey.Title.Text);
		Assert.Equal(turkey.EarnedInfo, turkey.Desc.Text);
		Assert.Equal("gb_turkey_1", turkey.Icon.renderer.material.mainTexture.name);
		Assert.Equal(strike.NonEarnedInfo, strike.Desc.Text);
		Assert.Equal("blank", strike.Icon.renderer.material.mainTexture.name);
		Assert.NotEqual(turkey.Bar.renderer.material.color, strike.Bar.renderer.material.color);

		// A first strike pops its AppData text, and the list then shows it earned.
		ach.StrikeAchievement(1);
		Assert.Equal("Achievement unlocked! First Strike", ach.BadgeText.Text);
		ach.CheckAchievementsEarned();
		Assert.Equal(strike.EarnedInfo, strike.Desc.Text);
		Assert.Equal(turkey.Bar.renderer.material.color, strike.Bar.renderer.material.color);
	}
}
