using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SkxPrefsTests
{
	[Fact]
	public void ArrayStorageKeepsTheParsedKeysForGetDataAndLeavesPlayerPrefsAlone()
	{
		Fresh.World();
		string dir = Path.Combine(Path.GetTempPath(), "bowling-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "Feed.txt"), "FileVersion=2\nArrayTestWord=Hello\nArrayTestCount=5");
		Engine.BuildScene(() =>
		{
			var prefs = (skxPrefs)new GameObject("Prefs").AddComponent(typeof(skxPrefs));
			prefs.Storage = StorageType.ARRAY;
			// A folder location is read from next to the data folder.
			prefs.Location = Path.GetRelativePath(Path.Combine(Application.dataPath, ".."), dir) + "/";
			prefs.FileName = "Feed.txt";
		});
		Engine.Step();
		Assert.Equal("Hello", skxPrefs.GetData("ArrayTestWord"));
		Assert.Equal("5", skxPrefs.GetData("ArrayTestCount"));
		Assert.False(PlayerPrefs.HasKey("ArrayTestWord"));
		Assert.False(PlayerPrefs.HasKey("FileVersion"));
	}

	[Fact]
	public void TheDataFileFillsPlayerPrefsAndAnOlderFileVersionThanTheStoredOneChangesNothing()
	{
		Fresh.World();
		Engine.BuildScene(() => new GameObject("Prefs").AddComponent(typeof(skxPrefs)));
		Assert.Equal("_Free", PlayerPrefs.GetString("gameTag"));
		Assert.Equal("Lotus Lane", PlayerPrefs.GetString("06_Lotus_LaneName"));
		Assert.True(PlayerPrefs.HasKey("TexItem_1_Value"));

		PlayerPrefs.SetString("FileVersion", "2.0.0");
		PlayerPrefs.SetString("gameTag", "_Full");
		Engine.Reset();
		Engine.BuildScene(() => new GameObject("Prefs").AddComponent(typeof(skxPrefs)));
		Assert.Equal("_Full", PlayerPrefs.GetString("gameTag"));
		Assert.Equal("2.0.0", PlayerPrefs.GetString("FileVersion"));
	}
}
