using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using static SceneParts;

/// <summary>
/// The main menu "Main_Menu" as the host builds it in place of Unity's scene file: Main_Menu with the
/// ten profile slots (each a NameSelect with its name, average and checkbox, a tap on the slot
/// selecting it for a game and a Stats button on it), the name entry, the ready button, the stats
/// texts and the panels they bring in; and the pro shop: the ball selection (BallSelection), the
/// custom-ball editor (CustomBallMgr) with its panel managers and icons, and sharing (ShareMgr) with
/// its cameras. A handler the player taps is a button named after its method with "_Btn", on the
/// panel or dialog where the player reaches it.
/// </summary>
public static class MenuScene
{
	public const string Name = "Main_Menu";

	public static Main_Menu Menu;
	public static NameSelect[] Slots;
	public static UIPanelManager Panels;
	// The name entry panel's Done button, back to the players' panel.
	public static UIButton Done;
	public static BallSelection Shop;
	public static CustomBallMgr Editor;
	public static ShareMgr Share;

	public static void Register() { Engine.RegisterScene(Name, Build); }

	public static void Build()
	{
		Menu = (Main_Menu)new GameObject("Main_Menu").AddComponent(typeof(Main_Menu));
		Panels = Menu.PanelMgr = (UIPanelManager)new GameObject("Panels").AddComponent(typeof(UIPanelManager));
		GameObject players = Panel("Players_Panel", Panels.gameObject);
		GameObject entry = Panel("NameEntry_Panel", Panels.gameObject);
		GameObject stats = Panel("Stats_Panel", Panels.gameObject);
		Done = ChangePanel(Obj("Done", entry), "Players_Panel", Menu, "InitPlayerSelection");
		ChangePanel(Obj("Back_Btn", stats), "Players_Panel", null, "");
		Menu.NameEntry = (NameEntry)new GameObject("NameEntry").AddComponent(typeof(NameEntry));
		Menu.NameEntry.NameTextField = (DynamicFontSizeSpriteText)Drawn("NameText", entry).AddComponent(typeof(DynamicFontSizeSpriteText));
		Menu.ReadyBtn = new GameObject("ReadyBtn");
		Menu.StatsName = Text("StatsName", stats);
		Menu.StatsAverage = Text("StatsAverage", stats);
		Menu.StatsHighScore = Text("StatsHighScore", stats);
		Menu.StatsGamesPlayed = Text("StatsGamesPlayed", stats);
		Menu.StatsGPAverage = Text("StatsGPAverage", stats);
		Menu.StatsGPHigh = Text("StatsGPHigh", stats);
		Slots = new NameSelect[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject go = Drawn("Name_Selection" + (i + 1), null, true);
			NameSelect slot = Slots[i] = (NameSelect)go.AddComponent(typeof(NameSelect));
			slot.Menu = Menu;
			slot.Name = Text("Name", go);
			slot.Score = Text("Score", go);
			slot.CheckBox = (UIStateToggleBtn)Drawn("CheckBox", go, true).AddComponent(typeof(UIStateToggleBtn));
			Wire<UIButton>(go, slot, "SelectForGame");
			Button("Stats", go, slot, "ShowStats");
		}
		Menu.NameSelections = Slots;
		ProShop(players);
		Menu.StartCoroutine(BringInFirst("Players_Panel"));
	}

	// As EZGUI's panel manager with an initial panel at its start: once the panels have set themselves up (the
	// shop reads its balls and shows the player's), the first is brought in and the others put away.
	static IEnumerator BringInFirst(string panel)
	{
		yield return null;
		Panels.BringIn(panel);
	}

	// The shop is the ball selection panel, brought in from the players' panel; the editor's screen and the
	// too-few-pins dialog are the panels beside it; sharing is on the shop's panel.
	static void ProShop(GameObject players)
	{
		// The UI camera: orthographic, one unit a pixel, the screen's centre at the origin.
		Camera cam = Add<Camera>(Obj("GUI_Camera", null));
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.orthographicSize = Screen.height / 2;
		// The shop's panel is out as the menu starts, so the shop sets itself up; BringInFirst puts it away.
		GameObject panel = Panel("BallSelect_Panel", Panels.gameObject);
		panel.active = true;
		GameObject custom = Panel("Custom_Panel", Panels.gameObject);
		Obj("PageIndicators", panel);
		Shop = Add<BallSelection>(panel);
		Add<AudioSource>(panel);
		Shop.BallPages = Obj("BallPages", panel);
		Shop.PageIndicatorRef = new GameObject("PageIndicator");
		Shop.PageIndicatorRef.AddComponent(typeof(IndSelectPage));
		Shop.PageIndicatorRef.AddComponent(typeof(UIStateToggleBtn));
		Shop.BallIconRef = new GameObject("BallIcon");
		Shop.BallIconRef.AddComponent(typeof(UIButton));
		Shop.DisplayBallParent = Obj("DisplayBallParent", panel);
		Shop.DisplayBallParent.transform.position = new Vector3(0, 150, 300);
		Shop.GoldpinTotal = Text("GoldpinTotal_Text", null);
		Shop.SpeedStars = Row<UIStateToggleBtn>("SpeedStar", 5, panel);
		Shop.SpinStars = Row<UIStateToggleBtn>("SpinStar", 5, panel);
		Fields(Shop, panel, "FirstTimeCustom", "ParentPanel", "DisplayBall");
		Wire<UIButton>(Shop.SelectBtn, Shop, "SelectBall");
		Wire<UIButton>(Shop.UnlockBtn, Shop, "Unlock");
		Wire<UIButton>(Shop.NextButton, Shop, "NextBallPage");
		Wire<UIButton>(Shop.PrevButton, Shop, "PrevBallPage");
		Buttons(panel, Shop, "ResetRotation1");
		ChangePanel(Obj("ProShop_Btn", players), "BallSelect_Panel", Shop, "SetPanel");
		ChangePanel(Obj("Back_Btn", Panel("Confirm_GPins", Panels.gameObject)), "BallSelect_Panel", Shop, "SetPanel");

		Editor = Add<CustomBallMgr>(Obj("CustomBallMgr", null));
		Add<AudioSource>(Editor.gameObject);
		Editor.Menu = Shop;
		Editor.UICamera = cam;
		Editor.DecalPrefab = "Items/Decals/DecalPrefab";
		Editor.PanelMgr = Manager("CustomPanels", "Custom_Tab_bg", "Custom_Tab_decal", "Custom_Items");
		Editor.OtherPanelMgr = Manager("OtherPanels", "Confirm_NoGP");
		Editor.HelpPanelMgr = Manager("HelpPanels", "Custom_FirstRunHelp");
		Button("Back_Btn", Editor.OtherPanelMgr.transform.Find("Confirm_NoGP").gameObject, Editor.OtherPanelMgr, "MoveBack");
		Editor.DisplayPlaneParent = Obj("DisplayPlaneParent", custom);
		Editor.DisplayPlane = Drawn("DisplayPlane", Editor.DisplayPlaneParent, true);
		Editor.DisplayBallParent = Obj("CustomBallParent", custom);
		Editor.ColorSpectrum = Spectrum(Color.red, Color.blue);
		Editor.GraySpectrum = Spectrum(Color.black, Color.white);
		Editor.SpeedBtn = Row<UIStateToggleBtn>("SpeedBtn", 5, custom);
		Editor.SpinBtn = Row<UIStateToggleBtn>("SpinBtn", 5, custom);
		Editor.PageIcons = Objects("PageIcon", custom);
		Editor.LockIcons = Objects("LockIcon", custom);
		Editor.CircleIcons = Objects("CircleIcon", custom);
		Editor.CustomIcons = new CustomBall[4];
		for (int i = 0; i < 4; i++)
		{
			var icon = Drawn("CustomIcon" + i, custom, true);
			icon.renderer.materials = new[] { new Material(Shader.Find("Ball/Decal")), new Material(Shader.Find("Ball/Base")) };
			((BallExtras)icon.AddComponent(typeof(BallExtras))).ExtraObjects = new GameObject[2];
			Editor.CustomIcons[i] = (CustomBall)icon.AddComponent(typeof(CustomBall));
		}
		Editor.MainColorPicker = Drawn("MainColorPicker", custom, true);
		Editor.MainColorPicker.transform.localScale = new Vector3(200, 100, 1);
		Fields(Editor, custom, "InGameOptions", "DisplayBall");
		ChangePanel(Shop.CustomBtn, "Custom_Panel", Editor, "InitCustomBall");
		ChangePanel(Editor.AcceptBtn.gameObject, "BallSelect_Panel", Editor, "Accept");
		Buttons(custom, Editor, "BringInTexture", "BringInOverlay", "BringInfx", "BringInBling", "BringInStar", "BringInSubmenu",
			"BringInTexturePage", "BringInDecalPage", "BringInMaskPage", "BringInFXPage", "BringInBlingPage",
			"SelectIcon1", "SelectIcon2", "SelectIcon3", "SelectIcon4", "Unlock",
			"BaseTextureTileIncX", "BaseTextureTileDecX", "BaseTextureTileIncY", "BaseTextureTileDecY",
			"MoreSpec", "LessSpec", "MoreRef", "LessRef", "MoreAlpha", "LessAlpha", "BaseToggleGrayScale", "ResetColor",
			"CustomTexture", "SetSpeed1", "SetSpeed2", "SetSpeed3", "SetSpeed4", "SetSpeed5",
			"SetSpin1", "SetSpin2", "SetSpin3", "SetSpin4", "SetSpin5", "UnlockBounce", "ToggleBouncy", "NameEntry", "Save", "Reset");
		// The help's close button is on its cover; the photo buttons are in the dialog CustomTexture opens.
		Buttons(Editor.HelpUICover, Editor, "CloseHelp");
		Buttons(Editor.AndroidLibraryDialog, Editor, "AndroidLibrary", "AndroidPhoto");

		Share = Add<ShareMgr>(Obj("ShareMgr", null));
		Share.BallMgr = Shop;
		Share.TargetShot = new RenderTexture();
		Share.Cam = Add<Camera>(Obj("ShareCam", null));
		Share.SnapCam1 = Add<Camera>(Obj("SnapCam1", null));
		Share.SnapCam2 = Add<Camera>(Obj("SnapCam2", null));
		Fields(Share, panel);
		Buttons(panel, Share, "GetReadyToShare");
		Buttons(Share.ShareMenu, Share, "SnapShot", "ZoomOut");
		Buttons(Share.Dialog, Share, "ShareEmail", "ShareTwitter", "ShareFacebook", "CloseDialog");
	}

	static UIBtnChangePanel ChangePanel(GameObject go, string panel, MonoBehaviour script, string method)
	{
		UIBtnChangePanel button = Wire<UIBtnChangePanel>(go, script, method);
		button.panel = panel;
		return button;
	}

	static void Buttons(GameObject parent, MonoBehaviour script, params string[] methods)
	{
		foreach (string m in methods) Button(m + "_Btn", parent, script, m);
	}

	static T[] Row<T>(string name, int n, GameObject parent) where T : Component
	{
		var row = new T[n];
		for (int i = 0; i < n; i++)
		{
			var go = Drawn(name + i, parent, true);
			row[i] = (T)(go.GetComponent(typeof(T)) ?? go.AddComponent(typeof(T)));
		}
		return row;
	}

	static GameObject[] Objects(string name, GameObject parent) { return Array.ConvertAll(Row<Collider>(name, 4, parent), c => c.gameObject); }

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

	// Every empty GameObject, text or button field gets a drawn object of its name under the parent, as the
	// scene wires them.
	static void Fields(MonoBehaviour script, GameObject parent, params string[] unset)
	{
		foreach (FieldInfo f in script.GetType().GetFields())
		{
			Type t = f.FieldType;
			if (f.GetValue(script) != null || Array.IndexOf(unset, f.Name) >= 0) continue;
			if (t == typeof(GameObject)) f.SetValue(script, Drawn(f.Name, parent, true));
			else if (typeof(SpriteText).IsAssignableFrom(t) || typeof(UIButton).IsAssignableFrom(t) || t == typeof(UITextField))
				f.SetValue(script, Drawn(f.Name, parent, true).AddComponent(t));
		}
	}
}
