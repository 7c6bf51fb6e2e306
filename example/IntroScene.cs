using UnityEngine;

/// <summary>
/// The first scene, "Intro", as the host builds it in place of Unity's scene file: Intro with its
/// splash plane on the object that scales it to each image's aspect, the loading group with its
/// load bar, and skxPrefs loading the data file (Resources/File.txt) into PlayerPrefs. Intro reads
/// its splash images from branding/ next to Application.dataPath; with none there it loads the menu
/// at once.
/// </summary>
public static class IntroScene
{
	public const string Name = "Intro";

	public static Intro Intro;

	public static void Register() { Engine.RegisterScene(Name, Build); }

	public static void Build()
	{
		Intro = (Intro)new GameObject("Intro").AddComponent(typeof(Intro));
		Intro.LoadSplashTextures = true;
		Intro.ScaleObject = new GameObject("SplashScaler");
		Intro.SplashObject = GameObject.CreatePrimitive(PrimitiveType.Plane);
		Intro.SplashObject.name = "Splash";
		Intro.SplashObject.transform.parent = Intro.ScaleObject.transform;
		Intro.Loader = new GameObject("Loading");
		Intro.Loader.active = false;
		Intro.LoadBar = GameObject.CreatePrimitive(PrimitiveType.Plane);
		Intro.LoadBar.name = "LoadBar";
		Intro.LoadBar.transform.parent = Intro.Loader.transform;
		Intro.LoadBar.transform.localScale = new Vector3(82.5f, 1, 1);
		// Its defaults read Resources/File.txt into PlayerPrefs.
		new GameObject("skxPrefs").AddComponent(typeof(skxPrefs));
	}
}
