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
/// its cameras. A handler the player taps is the script's own field where its code shows, hides or
/// switches that off, else a button named after its method with "_Btn", on the panel or dialog where
/// the player reaches it.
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

	// As EZGUI's panel manager with an initial panel at its start: the first is the current panel at once, and
	// once the panels have set themselves up (the shop reads its balls), it is brought in and the others put away.
	static IEnumerator BringInFirst(string panel)
	{
		Panels.breadcrumbs.Add((UIPanelBase)Panels.transform.Find(panel).GetComponent(typeof(UIPanelBase)));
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
		// The shop's panel is out as the menu starts, behind the first panel, so the shop sets itself up (the scene's
		// display ball stands until a visit shows the player's); BringInFirst puts it away.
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
		Shop.DisplayBall = Drawn("DisplayBall", Shop.DisplayBallParent, true);
		Shop.GoldpinTotal = Text("GoldpinTotal_Text", null);
		Shop.SpeedStars = Row<UIStateToggleBtn>("SpeedStar", 5, panel);
		Shop.SpinStars = Row<UIStateToggleBtn>("SpinStar", 5, panel);
		Fields(Shop, panel, "ParentPanel");
		// The custom-ball info is off screen until SetPanel or its help button brings it in.
		Shop.FirstTimeCustom.transform.localPosition = new Vector3(-100000, 0, 0);
		Buttons(Shop.FirstTimeCustom, Shop, "CloseFirstTimeCustomDialog");
		Wire<UIButton>(Shop.ProShopHelpBtn, Shop, "BringInProShopInfo");
		ChangePanel(Obj("Back_Btn", panel), "Players_Panel", null, "");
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
		Editor.HelpPanelMgr = Manager("HelpPanels", "Custom_FirstRunHelp", "Custom_Tab_bgHelp", "Custom_Tab_decalHelp", "Custom_MaskHelp",
			"Custom_fxHelp", "Custom_blingHelp", "Custom_mirrorBGHelp", "Custom_mirrorHelp");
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
		// The zoom controls are on the background tab, which InitCustomBall brings in after it hides the
		// texture and sticker toggles; the toggle group with them sits off screen until the player zooms in.
		Editor.ZoomObjects = Obj("ZoomObjects", Editor.PanelMgr.transform.Find("Custom_Tab_bg").gameObject);
		Editor.ZoomToggleGroup = Obj("ZoomToggleGroup", Editor.ZoomObjects);
		Editor.ZoomTexture = Wire<UIButton>(Drawn("ZoomTexture", Editor.ZoomToggleGroup, true), Editor, "BringInTextureZoom").gameObject;
		Editor.ZoomDecal = Wire<UIButton>(Drawn("ZoomDecal", Editor.ZoomToggleGroup, true), Editor, "BringInOverlayZoom").gameObject;
		Editor.ZoomHL = Drawn("ZoomHL", Editor.ZoomToggleGroup);
		Editor.ZoomToggle = Wire<UIStateToggleBtn>(Drawn("ZoomToggle", Editor.ZoomObjects, true), Editor, "OpenDecalZoom");
		Editor.BounceCheckbox = Drawn("BounceCheckbox", custom, true);
		Editor.BouncyBtn = Wire<UIStateToggleBtn>(Editor.BounceCheckbox, Editor, "ToggleBouncy");
		Editor.QuitDialog = Drawn("QuitDialog", custom, true);
		Editor.AcceptBtn = ChangePanel(Drawn("AcceptBtn", Editor.QuitDialog, true), "BallSelect_Panel", Editor, "Accept");
		Editor.PurchaseBtn = Drawn("PurchaseBtn", custom, true);
		Editor.PurchaseBtnText = Text("PurchaseBtnText", Editor.PurchaseBtn);
		Fields(Editor, custom, "InGameOptions", "DisplayBall");
		ChangePanel(Shop.CustomBtn, "Custom_Panel", Editor, "InitCustomBall");
		// The stars, the pins that buy the fourth and fifth, the bounce pin, the purchase and page buttons
		// and the help buttons are the editor's own fields; the help buttons bring their panels in on its help manager.
		for (int i = 0; i < 5; i++)
		{
			Wire<UIStateToggleBtn>(Editor.SpeedBtn[i].gameObject, Editor, "SetSpeed" + (i + 1));
			Wire<UIStateToggleBtn>(Editor.SpinBtn[i].gameObject, Editor, "SetSpin" + (i + 1));
		}
		Wire<UIButton>(Editor.SpeedStarsPin4, Editor, "SetSpeed4");
		Wire<UIButton>(Editor.SpeedStarsPin5, Editor, "SetSpeed5");
		Wire<UIButton>(Editor.SpinStarsPin4, Editor, "SetSpin4");
		Wire<UIButton>(Editor.SpinStarsPin5, Editor, "SetSpin5");
		Wire<UIButton>(Editor.BouncePin, Editor, "UnlockBounce");
		Wire<UIButton>(Editor.PurchaseBtn, Editor, "Unlock");
		Wire<UIButton>(Editor.PrevPageBtn, Editor, "PrevPage");
		Wire<UIButton>(Editor.NextPageBtn, Editor, "NextPage");
		foreach (var (help, method) in new[] { (Editor.HelpBtn, "BringInHelp"), (Editor.TileHelpBtn, "BringInHelpTile"),
			(Editor.ColorHelpBtn, "BringInHelpColor"), (Editor.ReflectionHelpBtn, "BringInHelpReflection") })
			Wire<UIBtnChangePanel>(help.gameObject, Editor, method).panelManager = Editor.HelpPanelMgr;
		Editor.HelpBtn.panel = "Custom_Tab_bgHelp";
		Buttons(custom, Editor, "BringInTexture", "BringInOverlay", "BringInfx", "BringInBling", "BringInStar", "BringInSubmenu",
			"BringInTexturePage", "BringInDecalPage", "BringInMaskPage", "BringInFXPage", "BringInBlingPage",
			"SelectIcon1", "SelectIcon2", "SelectIcon3", "SelectIcon4",
			"BaseTextureTileIncX", "BaseTextureTileDecX", "BaseTextureTileIncY", "BaseTextureTileDecY",
			"MoreSpec", "LessSpec", "MoreRef", "LessRef", "MoreAlpha", "LessAlpha", "BaseToggleGrayScale", "ResetColor",
			"ToggleMoveDecal", "ToggleMoveMask", "SetToTile", "SetToScale", "Center", "Remove", "ResetFX", "ResetFXBling",
			"CustomTexture", "NameEntry", "Save", "Reset", "ShowDecalDialog", "ShowQuitDialog");
		// The help's close button is on its cover; the photo buttons are in the dialog CustomTexture opens; the
		// no-image dialogs and the quit dialog (with Accept) are hidden until the editor opens them.
		Buttons(Editor.HelpUICover, Editor, "CloseHelp");
		Buttons(Editor.AndroidLibraryDialog, Editor, "AndroidLibrary", "AndroidPhoto");
		Buttons(Editor.NoDecalDialog, Editor, "CloseDecalDialog");
		Buttons(Editor.NoTextureDialog, Editor, "CloseDecalDialog");
		Buttons(Editor.QuitDialog, Editor, "CloseQuitDialog");
		foreach (GameObject dialog in new[] { Editor.NoDecalDialog, Editor.NoTextureDialog, Editor.QuitDialog }) dialog.SetActiveRecursively(false);

		Share = Add<ShareMgr>(Obj("ShareMgr", null));
		Share.BallMgr = Shop;
		Share.TargetShot = new RenderTexture();
		Share.Cam = Add<Camera>(Obj("ShareCam", null));
		Share.SnapCam1 = Add<Camera>(Obj("SnapCam1", null));
		Share.SnapCam2 = Add<Camera>(Obj("SnapCam2", null));
		// Between shares the menu and the dialog are off screen where ZoomOut and CloseDialog put them, the frame
		// and the contest dialog hidden on the manager's own object (so the shop's panel coming in leaves them so) and
		// the contest button scaled away; the menu's buttons send SnapShot and ZoomOut.
		Share.ShareMenu = Obj("ShareMenu", panel);
		Share.ShareMenu.transform.localPosition = new Vector3(-12, -500, 1200);
		Share.ScreenBtn = Wire<UIButton>(Drawn("ScreenBtn", Share.ShareMenu, true), Share, "SnapShot").gameObject;
		Share.BackBtn = Wire<UIButton>(Drawn("BackBtn", Share.ShareMenu, true), Share, "ZoomOut").gameObject;
		Fields(Share, panel);
		Share.Dialog.transform.localPosition = new Vector3(0, -300, 0);
		Share.Frame.transform.parent = Share.ContestDialog.transform.parent = Share.transform;
		Share.Frame.active = Share.ContestDialog.active = false;
		Share.ContestBtn.transform.localScale = Vector3.zero;
		Buttons(panel, Share, "GetReadyToShare");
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
