/*
 * Drives skxPrefs, which reads key=value lines from a data file when its scene is built, from a
 * folder, a web address or its default data, and either writes each pair to PlayerPrefs or keeps
 * it in an array. The file's FileVersion line guards the load: the pairs are taken only when that
 * version is newer than the one stored in PlayerPrefs, compared part by part. Folder writes each
 * test's file into a fresh temp folder, and Load builds the scene and steps once so the read has
 * run.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SkxPrefsTests
{
	// A new folder holding Feed.txt with this text.
	static string Folder(string feed)
	{
		// A random folder name keeps each test's file apart from the others.
		string dir = Path.Combine(Path.GetTempPath(), "bowling-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "Feed.txt"), feed);
		return dir;
	}

	// A scene whose skxPrefs reads the folder's Feed.txt, and its first frame.
	static void Load(string dir, StorageType storage)
	{
		Engine.BuildScene(() =>
		{
			var prefs = (skxPrefs)new GameObject("Prefs").AddComponent(typeof(skxPrefs));
			prefs.Storage = storage;
			// A folder location is read from next to the data folder.
			prefs.Location = Path.GetRelativePath(Path.Combine(Application.dataPath, ".."), dir) + "/";
			prefs.FileName = "Feed.txt";
		});
		Engine.Step();
	}

	[Fact]
	public void ArrayStorageKeepsTheParsedKeysForGetDataAndLeavesPlayerPrefsAlone()
	{
		Fresh.World();
		Load(Folder("FileVersion=2\nArrayTestWord=Hello\nArrayTestCount=5"), StorageType.ARRAY);
		Assert.Equal("Hello", skxPrefs.GetData("ArrayTestWord"));
		Assert.Equal("5", skxPrefs.GetData("ArrayTestCount"));
		// ARRAY storage writes nothing to PlayerPrefs, not even FileVersion.
		Assert.False(PlayerPrefs.HasKey("ArrayTestWord"));
		Assert.False(PlayerPrefs.HasKey("FileVersion"));
	}

	[Fact]
	public void ALocalArrayKeepsTheParsedKeysOnItsOwnObjectForGetLocalData()
	{
		Fresh.World();
		skxPrefs prefs = null;
		Engine.BuildScene(() =>
		{
			prefs = (skxPrefs)new GameObject("Prefs").AddComponent(typeof(skxPrefs));
			prefs.Storage = StorageType.ARRAY;
			prefs.LocalArray = true;
		});
		// LocalArray keeps the pairs on this instance, read with GetLocalData instead of the
		// static GetData.
		Assert.Equal("Lotus Lane", prefs.GetLocalData("06_Lotus_LaneName"));
	}

	[Fact]
	public void TheDataFileFillsPlayerPrefsAndAnOlderFileVersionThanTheStoredOneChangesNothing()
	{
		Fresh.World();
		Engine.BuildScene(() => new GameObject("Prefs").AddComponent(typeof(skxPrefs)));
		Assert.Equal("_Free", PlayerPrefs.GetString("gameTag"));
		Assert.Equal("Lotus Lane", PlayerPrefs.GetString("06_Lotus_LaneName"));
		Assert.True(PlayerPrefs.HasKey("TexItem_1_Value"));

		// The stored 2.0.0 is newer than the default data's version, so the next load changes
		// nothing and gameTag keeps "_Full".
		PlayerPrefs.SetString("FileVersion", "2.0.0");
		PlayerPrefs.SetString("gameTag", "_Full");
		Engine.Reset();
		Engine.BuildScene(() => new GameObject("Prefs").AddComponent(typeof(skxPrefs)));
		Assert.Equal("_Full", PlayerPrefs.GetString("gameTag"));
		Assert.Equal("2.0.0", PlayerPrefs.GetString("FileVersion"));
	}

	[Fact]
	public void AFileWithABlankLineIsReadAndTheSameVersionIsNotReadAgain()
	{
		Fresh.World();
		// The empty line between pairs is passed over without an exception.
		string dir = Folder("FileVersion=1.2\n\nFeedWord=Hello\n");
		for (int start = 0; start < 2; start++)
		{
			Load(dir, StorageType.PLAYERPREFS);
			// On the second pass version 1.2 is already stored, so the file is not read again and
			// the changed value stays.
			Assert.Equal(start == 0 ? "Hello" : "Changed", PlayerPrefs.GetString("FeedWord"));
			Assert.Empty(Engine.Exceptions);
			PlayerPrefs.SetString("FeedWord", "Changed");
			Engine.Reset();
		}
	}

	[Fact]
	public void AWebAddressIsReadWhenItAnswersAndAnUnreachableOneChangesNothing()
	{
		Fresh.World();
		string file = Path.Combine(Path.GetTempPath(), "bowling-tests", Path.GetRandomFileName());
		File.WriteAllText(file, "FileVersion=1.0.0\nWebTestWord=Hello");
		foreach (string address in new[] { "file://" + file, "http://www.bowling-studio.example/File.txt" })
		{
			Engine.BuildScene(() =>
			{
				var prefs = (skxPrefs)new GameObject("Prefs").AddComponent(typeof(skxPrefs));
				prefs.Location = "Web";
				prefs.FileName = address;
			});
			Engine.Step();
		}
		Assert.Equal("Hello", PlayerPrefs.GetString("WebTestWord"));
		Assert.DoesNotContain(Fresh.Log, line => line.Contains("Error loading data"));
		Assert.Empty(Engine.Exceptions);
	}

	// Parts are compared from the first: the first larger or smaller part decides.
	[Fact]
	public void OnlyANewerFileVersionIsTaken()
	{
		Fresh.World();
		skxPrefs prefs = null;
		Engine.BuildScene(() => prefs = (skxPrefs)new GameObject("Prefs").AddComponent(typeof(skxPrefs)));
		PlayerPrefs.SetString("FileVersion", "1.2");
		// Against the stored 1.2, "1.2.1" is newer because its extra part follows equal parts,
		// while "1.1.9" is older because its second part 1 is below 2, whatever follows.
		Assert.True(prefs.CheckForVersion("1.3"));
		Assert.True(prefs.CheckForVersion("1.2.1"));
		Assert.True(prefs.CheckForVersion("2.0"));
		Assert.False(prefs.CheckForVersion("1.2"));
		Assert.False(prefs.CheckForVersion("1.1.9"));
		Assert.False(prefs.CheckForVersion("0.9"));
	}
}
