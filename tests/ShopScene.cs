using System;
using System.Reflection;
using UnityEngine;
using static SceneParts;

/// <summary>The pro shop of the menu scene: ball selection, custom-ball editor and sharing, inspector fields
/// wired, the shipped data file loaded by skxPrefs; player 1 "Ann" with the given golden pins.</summary>
class ShopScene
{
	public BallSelection Shop;
	public CustomBallMgr Editor;
	public ShareMgr Share;
	public Camera Cam;

	public ShopScene(int pins)
	{
		Fresh.World();
		PlayerPrefs.SetInt("CurrentPlayer", 1);
		PlayerPrefs.SetString("User_1stName", "Ann");
		PlayerPrefs.SetString("User_1stLastBall", "BowlingBall_17");
		PlayerPrefs.SetInt("skPinsEarned", pins);
		PlayerPrefs.SetInt("SOUND", 1);
		Engine.BuildScene(() =>
		{
			new GameObject("Data").AddComponent(typeof(skxPrefs));
			// The UI camera: orthographic, one unit a pixel, the screen's centre at the origin.
			Cam = (Camera)new GameObject("GUI_Camera").AddComponent(typeof(Camera));
			Cam.tag = "MainCamera";
			Cam.orthographic = true;
			Cam.orthographicSize = Screen.height / 2;
			new GameObject("PageIndicators");

			// The shop is the ball selection panel; the editor's screen is the panel beside it.
			var panels = Manager("Panels", "BallSelect_Panel", "Confirm_GPins", "Custom_Panel");
			panels.BringIn("BallSelect_Panel");
			Transform shopPanel = panels.transform.Find("BallSelect_Panel");
			Shop = (BallSelection)shopPanel.gameObject.AddComponent(typeof(BallSelection));
			shopPanel.gameObject.AddComponent(typeof(AudioSource));
			Shop.BallPages = new GameObject("BallPages");
			Shop.PageIndicatorRef = new GameObject("PageIndicator");
			Shop.PageIndicatorRef.AddComponent(typeof(IndSelectPage));
			Shop.PageIndicatorRef.AddComponent(typeof(UIStateToggleBtn));
			Shop.BallIconRef = new GameObject("BallIcon");
			Shop.BallIconRef.AddComponent(typeof(UIButton));
			Shop.DisplayBallParent = new GameObject("DisplayBallParent");
			Shop.DisplayBallParent.transform.position = new Vector3(0, 150, 300);
			Shop.GoldpinTotal = Add<SpriteText>(Drawn("GoldpinTotal_Text", null, true));
			Shop.SpeedStars = Row<UIStateToggleBtn>("SpeedStar", 5);
			Shop.SpinStars = Row<UIStateToggleBtn>("SpinStar", 5);
			Wire(Shop, "LevelControl", "FirstTimeCustom", "ParentPanel", "DisplayBall");
			Wire<UIButton>(Shop.SelectBtn, Shop, "SelectBall");
			Wire<UIButton>(Shop.UnlockBtn, Shop, "Unlock");
			Wire<UIButton>(Shop.NextButton, Shop, "NextBallPage");
			Wire<UIButton>(Shop.PrevButton, Shop, "PrevBallPage");

			Editor = (CustomBallMgr)new GameObject("CustomBallMgr").AddComponent(typeof(CustomBallMgr));
			Editor.gameObject.AddComponent(typeof(AudioSource));
			Editor.Menu = Shop;
			Editor.UICamera = Cam;
			Editor.DecalPrefab = "Items/Decals/DecalPrefab";
			Editor.PanelMgr = Manager("CustomPanels", "Custom_Tab_bg", "Custom_Tab_decal", "Custom_Items");
			Editor.OtherPanelMgr = Manager("OtherPanels", "Confirm_NoGP");
			Editor.HelpPanelMgr = Manager("HelpPanels", "Custom_FirstRunHelp");
			Editor.DisplayPlaneParent = new GameObject("DisplayPlaneParent");
			Editor.DisplayPlane = Drawn("DisplayPlane", null, true);
			Editor.DisplayPlane.transform.parent = Editor.DisplayPlaneParent.transform;
			Editor.DisplayBallParent = new GameObject("CustomBallParent");
			Editor.ColorSpectrum = Spectrum(Color.red, Color.blue);
			Editor.GraySpectrum = Spectrum(Color.black, Color.white);
			Editor.SpeedBtn = Row<UIStateToggleBtn>("SpeedBtn", 5);
			Editor.SpinBtn = Row<UIStateToggleBtn>("SpinBtn", 5);
			Editor.PageIcons = Objects("PageIcon");
			Editor.LockIcons = Objects("LockIcon");
			Editor.CircleIcons = Objects("CircleIcon");
			Editor.CustomIcons = new CustomBall[4];
			for (int i = 0; i < 4; i++)
			{
				var icon = Drawn("CustomIcon" + i, null, true);
				icon.renderer.materials = new[] { new Material(Shader.Find("Ball/Decal")), new Material(Shader.Find("Ball/Base")) };
				((BallExtras)icon.AddComponent(typeof(BallExtras))).ExtraObjects = new GameObject[2];
				Editor.CustomIcons[i] = (CustomBall)icon.AddComponent(typeof(CustomBall));
			}
			Editor.MainColorPicker = Drawn("MainColorPicker", null, true);
			Editor.MainColorPicker.transform.localScale = new Vector3(200, 100, 1);
			Wire(Editor, "InGameOptions", "DisplayBall", "CurCustomBall");
			ChangePanel(Shop.CustomBtn, shopPanel, "Custom_Panel", Editor, "InitCustomBall");
			ChangePanel(Editor.AcceptBtn.gameObject, panels.transform.Find("Custom_Panel"), "BallSelect_Panel", Editor, "Accept");

			Share = (ShareMgr)new GameObject("ShareMgr").AddComponent(typeof(ShareMgr));
			Share.BallMgr = Shop;
			Share.TargetShot = new RenderTexture();
			Share.Cam = (Camera)new GameObject("ShareCam").AddComponent(typeof(Camera));
			Share.SnapCam1 = (Camera)new GameObject("SnapCam1").AddComponent(typeof(Camera));
			Share.SnapCam2 = (Camera)new GameObject("SnapCam2").AddComponent(typeof(Camera));
			Wire(Share);
		});
		Engine.Step();
	}

	/// <summary>The editor opened from the shop on an owned custom ball of the first page, its first-run help closed.</summary>
	public CustomBallMgr OpenEditor(string ball)
	{
		PlayerPrefs.SetString(ball + "Purchased", "1");
		Tap(Shop.BallPages.transform.Find("Page_0/" + ball).gameObject);
		Tap(Shop.CustomBtn);
		Tap(Editor, "CloseHelp");
		return Editor;
	}

	static T[] Row<T>(string name, int n) where T : Component
	{
		var row = new T[n];
		for (int i = 0; i < n; i++)
		{
			var go = Drawn(name + i, null, true);
			row[i] = (T)(go.GetComponent(typeof(T)) ?? go.AddComponent(typeof(T)));
		}
		return row;
	}

	static GameObject[] Objects(string name) { return Array.ConvertAll(Row<Collider>(name, 4), c => c.gameObject); }

	static UIPanelManager Manager(string name, params string[] panels)
	{
		var mgr = (UIPanelManager)new GameObject(name).AddComponent(typeof(UIPanelManager));
		foreach (string p in panels) Panel(p, mgr.gameObject);
		return mgr;
	}

	static Texture2D Spectrum(Color left, Color right)
	{
		var t = new Texture2D(2, 1);
		t.SetPixel(0, 0, left);
		t.SetPixel(1, 0, right);
		return t;
	}

	static void ChangePanel(GameObject go, Transform parent, string panel, MonoBehaviour script, string method)
	{
		go.transform.parent = parent;
		((UIBtnChangePanel)(go.GetComponent(typeof(UIBtnChangePanel)) ?? go.AddComponent(typeof(UIBtnChangePanel)))).panel = panel;
		Wire<UIButton>(go, script, method);
	}

	// Every empty GameObject, text or button field gets a drawn object of its name, as the scene wires them.
	static void Wire(MonoBehaviour script, params string[] unset)
	{
		foreach (FieldInfo f in script.GetType().GetFields())
		{
			Type t = f.FieldType;
			if (f.GetValue(script) != null || Array.IndexOf(unset, f.Name) >= 0) continue;
			if (t == typeof(GameObject)) f.SetValue(script, Drawn(f.Name, null, true));
			else if (typeof(SpriteText).IsAssignableFrom(t) || typeof(UIButton).IsAssignableFrom(t) || t == typeof(UITextField))
				f.SetValue(script, Drawn(f.Name, null, true).AddComponent(t));
		}
	}

	public static void Tap(GameObject button) { ((UIButton)button.GetComponent(typeof(UIButton))).Tap(); }

	/// <summary>Taps the screen's EZGUI button that sends this method to the script.</summary>
	public static void Tap(MonoBehaviour script, string method) { Button(method, null, script, method).Tap(); }
}
