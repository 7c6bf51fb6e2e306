/*
 * Builds the intro scene over a temporary game folder and checks the first-run defaults, the
 * splash images shown in turn, the load bar and the switch to Main_Menu. It also checks the
 * loaders that read from the data folder. Folder must set Application.dataPath and write the
 * images before Scene builds the intro, because the intro reads them as it starts. Scene registers
 * the menu first so that the intro can load it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class IntroTests
{
	Intro intro;
	GameObject splash, scaler, loader, bar;

	// A game folder whose branding/ holds the given splash images, and the intro scene.
	static string Folder(params (int w, int h)[] images)
	{
		// A random folder under the temp path keeps each test's images apart.
		string root = Path.Combine(Path.GetTempPath(), "bowling-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(root, "branding"));
		for (int i = 0; i < images.Length; i++)
			File.WriteAllBytes(Path.Combine(root, "branding", "splash" + (i + 1) + ".png"), new Texture2D(images[i].w, images[i].h).EncodeToPNG());
		// The images sit in branding beside Data, one level above dataPath.
		Application.dataPath = Path.Combine(root, "Data");
		return root;
	}

	void Scene()
	{
		MenuScene.Register();
		Engine.BuildScene(() =>
		{
			IntroScene.Build();
			IntroScene.Intro.StartMoney = 50;
		});
		intro = IntroScene.Intro;
		splash = intro.SplashObject;
		scaler = intro.ScaleObject;
		loader = intro.Loader;
		bar = intro.LoadBar;
	}

	// Runs until Main_Menu is loaded, keeping the load bar's widths on the way.
	List<float> LoadBarUntilMenu(float seconds)
	{
		var widths = new List<float>();
		Assert.True(Engine.RunUntil(() =>
		{
			// The bar may not exist on every step, so a width is kept only while it does.
			if (bar) widths.Add(bar.transform.localScale.x);
			return Application.loadedLevelName == "Main_Menu";
		}, seconds));
		Assert.NotNull(GameObject.Find("Main_Menu"));
		return widths;
	}

	[Fact]
	public void FirstRunDefaultsSplashesThenTheMenuAndATapSkips()
	{
		Fresh.World();
		Folder((64, 32), (16, 16));
		Scene();
		Assert.Equal("No", PlayerPrefs.GetString("FirstStart"));
		// On the first run the pins earned come from StartMoney, set to 50 in Scene.
		Assert.Equal(50, PlayerPrefs.GetInt("skPinsEarned"));
		Assert.Equal(1, PlayerPrefs.GetInt("SOUND"));
		Assert.Equal("BowlingBall_23", PlayerPrefs.GetString("Player4Ball"));
		Assert.Equal(2, intro.Textures.Length);
		Assert.Equal(new[] { 64, 32 }, new[] { intro.Textures[0].width, intro.Textures[0].height });

		// Each image fades in from black, holds, fades out; the scaler takes its aspect.
		Engine.Step();
		Assert.Same(intro.Textures[0], splash.renderer.material.mainTexture);
		// The scaler takes width over height: 64 / 32 = 2, and the second image gives 16 / 16 = 1.
		Assert.Equal(2, scaler.transform.localScale.x);
		Engine.Run(0.6f);
		Assert.Equal(Color.gray, splash.renderer.material.color);
		Engine.Run(3.6f);
		Assert.Same(intro.Textures[1], splash.renderer.material.mainTexture);
		Assert.Equal(1, scaler.transform.localScale.x);
		// After the last image, the loader should show within 4 s.
		Assert.True(Engine.RunUntil(() => loader.active, 4));
		List<float> widths = LoadBarUntilMenu(1);
		Assert.Equal(0, widths[0]);
		// The bar starts at 0 and grows toward the menu load.
		Assert.True(widths.Count > 2 && widths[widths.Count - 1] > widths[1] && widths[1] > 0);

		// The next start keeps the player's prefs, and a tap goes straight to the menu.
		PlayerPrefs.SetInt("skPinsEarned", 7);
		// PlayerPrefs survive Engine.Reset here, so the second start is not a first run and keeps
		// the 7 pins.
		Engine.Reset();
		Scene();
		Engine.Run(0.2f);
		// A press 0.2 s in skips the remaining splashes.
		Engine.SetMouse(Vector3.zero, true);
		LoadBarUntilMenu(0.2f);
		Assert.Equal(7, PlayerPrefs.GetInt("skPinsEarned"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithNoSplashImagesTheMenuLoadsWithoutATap()
	{
		Fresh.World();
		Folder();
		Scene();
		// With no images there is no splash to wait for, so the menu loads within 1 s.
		LoadBarUntilMenu(1);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LoadersFetchFromTheDataFolder()
	{
		Fresh.World();
		string root = Folder();
		Directory.CreateDirectory(Path.Combine(root, "Data", "AssetBundles"));
		File.WriteAllBytes(Path.Combine(root, "Data", "AssetBundles", "Logo_Ball.png"), new Texture2D(4, 4).EncodeToPNG());
		File.WriteAllText(Path.Combine(root, "lanes.txt"), "Lotus Lanes");
		Engine.BuildScene(() =>
		{
			new GameObject("Loader").AddComponent(typeof(Loader));
			((LevelDataLoader)new GameObject("Data").AddComponent(typeof(LevelDataLoader))).DataLocation = "file://" + Path.Combine(root, "lanes.txt");
		});
		Engine.Run(0.05f);
		Assert.Contains("Lotus Lanes", Fresh.Log);
		Assert.Contains("file://" + Application.dataPath + "/AssetBundles/Logo_Ball.png", Fresh.Log);
		Assert.DoesNotContain(Fresh.Log, l => l.StartsWith("Couldn't"));
		Assert.Contains("Null", Fresh.Log);
	}
}
