/*
 * Runs the custom ball editor: it instantiates a display ball from Resources and routes the
 * editor's public handlers into that ball's CustomBall component, covering colour, tiling, scale,
 * offset, specular, reflection, alpha, speed, spin, bounce, FX and bling. MaterialIndex picks
 * whether an edit goes to the Main or the Decal fields, and PurchaseMode picks which catalogue the
 * four page icons show and which Pick method they call. Catalogues, costs, purchases and the pin
 * balance live in PlayerPrefs under string keys. InitCustomBall must run after Awake and Start and
 * before the edit handlers, which assume DisplayBall and CurCustomBall exist.
 */
using UnityEngine;

[System.Serializable]
public class CustomBallMgr : MonoBehaviour
{
	
	/// <summary>
	/// Holds the note written by HasTagButLocked about a linked item; most tab, page, reset and
	/// unlock methods clear it.
	/// </summary>
	public SpriteText UnlockTagText;
		
	/// <summary>
	/// Name of the active main tab panel, either "Custom_Tab_bg" or "Custom_Tab_decal" as set by
	/// BringInTexture and BringInOverlay. OpenDecalZoom and ForceZoomOut compare it by exact string
	/// to decide whether zooming out restores the background or the sticker controls, and
	/// InitCustomBall uses it to pick MaterialIndex.
	/// </summary>
	public string CurrentPanel = "Custom_Tab_bg";

	// Page Buttons	
	public GameObject[] CBLibraryBtns;
	public GameObject[] CBPhotoBtns;
	
	/// <summary>
	/// PanelMgr runs the editor's tab and sub-menu panels; OtherPanelMgr shows the "Confirm_NoGP"
	/// panel when a purchase lacks pins and moves back on exit; HelpPanelMgr brings in the
	/// first-run help panel.
	/// </summary>
	public UIPanelManager PanelMgr;
	public UIPanelManager OtherPanelMgr;
	public UIPanelManager HelpPanelMgr;
	
	// Back Button
	public GameObject InGameOptions;
	
	// Help Buttons
	public UIBtnChangePanel HelpBtn;
	public UIBtnChangePanel ColorHelpBtn;
	public UIBtnChangePanel TileHelpBtn;
	public UIBtnChangePanel ReflectionHelpBtn;
	public SpriteText ColorHelpBtnText;
	public SpriteText TileHelpBtnText;
	public SpriteText ReflectionHelpBtnText;
		
	public UIPanel CurrentTab;
		
	public Texture2D SphereMap;
	public BallSelection Menu;
	
	/// <summary>
	/// The ball view and the flat view of the same materials: SetDisplayBall gives DisplayPlane the
	/// ball's shared material array, and ToggleDisplayBall switches between them. The plane's
	/// collider is what MoveTexture raycasts against when dragging offsets.
	/// </summary>
	public GameObject DisplayBallParent;
	public GameObject DisplayBall;	
	public GameObject DisplayPlane;
	public GameObject DisplayPlaneParent;
	public Camera UICamera;
	
	/// <summary>
	/// Selects which layer every edit targets: most methods test it against 0, sending 0 to the
	/// Decal fields and any other value to the Main fields; BringInHelpHelper alone tests for
	/// exactly 1. Tab, page and zoom methods set it, so it must be set before handlers such as
	/// UpdateValues read it.
	/// </summary>
	public int MaterialIndex = 1; // 0 - Main 1 - Base
	
	public SpriteText TitleText;
	
	public GameObject BgBtn;
	public GameObject BlingBtn;
	public GameObject DecalBtn;
	public GameObject FxBtn;
	public GameObject StarBtn;
		
	/// <summary>
	/// Marks the chosen tab button; BringInTexture and BringInOverlay move it onto BgBtn or
	/// DecalBtn.
	/// </summary>
	public GameObject HighLight;
	
	/// <summary>
	/// MaskHL and ImageHL serve as both on-screen highlights and state flags: MoveTexture reads
	/// whether each renderer is enabled to decide which sticker offset it leaves unchanged during a
	/// drag. ToggleMoveMask and ToggleMoveDecal keep at most one of them lit.
	/// </summary>
	public GameObject MaskHL;
	public GameObject ImageHL;
	/// <summary>
	/// AlphaProp and MaskOptions are shown or hidden by setting their local x to 0 or 1000 rather
	/// than by deactivating them; only sticker editing shows them.
	/// </summary>
	public GameObject MaskOptions;
	
	/// <summary>
	/// Show whether the current layer is in tiling (TileHL) or scale (ScaleHL) mode; SetToTile,
	/// SetToScale and UpdateValues each leave exactly one of them enabled.
	/// </summary>
	public GameObject ScaleHL;
	public GameObject TileHL;
		
	public Texture2D[] BaseTextures;
	public Texture2D[] Decal;
	
	public UIButton[] CustomBallBtns;
	public CustomBall CurCustomBall;
	
	public AudioClip sfx_unlock_ball;
	public AudioClip sfx_show_buy_gp;
	
	/// <summary>
	/// Hidden while zoomed in by OpenDecalZoom and restored on zoom out.
	/// </summary>
	public UIBtnChangePanel AcceptBtn;
	
	public SpriteText AcceptText;
	public SpriteText DragInfoText;
	public GameObject DragResetBtn;
	
	public GameObject ToggleDisplayBtn;
	
	
	public GameObject AlphaProp;
	/// <summary>
	/// DisableButtons only activates this object and EnableButtons only deactivates it;
	/// BringInLast, BringInSubMenuLast and InitCustomBall also deactivate it directly.
	/// </summary>
	public GameObject UICover;
	
	/// <summary>
	/// FindCenterPoint stores the world midpoint of these two markers in CenterBallPoint, which
	/// MoveBallIn and CloseDecalZoom use as the target x for the ball and the plane.
	/// </summary>
	public GameObject FarRightRef;	
	public GameObject FarLeftRef;		
	public Vector3 CenterBallPoint;	
		
	public Vector3 DefaultPlanePosition;
	
	/// <summary>
	/// Zoom controls: ZoomToggle's StateNum decides OpenDecalZoom's branch, ZoomHL sits over
	/// ZoomTexture or ZoomDecal to show the zoomed layer, and ZoomToggleGroup is parked at local x
	/// -1000 when not zoomed in.
	/// </summary>
	public GameObject ZoomObjects;
	public UIStateToggleBtn ZoomToggle;
	public GameObject ZoomDecal;
	public GameObject ZoomTexture;
	public GameObject ZoomHL;
	public GameObject ZoomToggleGroup;
	public GameObject ZoomText;
	/// <summary>
	/// True from OpenDecalZoom zooming in until any zoom-out path; BaseColor refuses to pick while
	/// it is set, and the texture and decal page openers call ForceZoomOut when it is set.
	/// </summary>
	public bool ZoomedIn;
	
	public GameObject ZoomBackPlate;
	/// <summary>
	/// Set by BringInHelp and cleared by CloseHelp; FixedUpdate skips colour picking while it is
	/// true.
	/// </summary>
	public bool HelpScreen;
	public GameObject HelpUICover;
	
	/// <summary>
	/// Averages the two markers component by component: markers at (-10, 0, 5) and (30, 4, 5) give
	/// (10, 2, 5). It is recomputed on each call rather than cached, so callers get the markers'
	/// current positions.
	/// </summary>
	virtual public void FindCenterPoint()
	{		
		Vector3 CenterPoint = (FarRightRef.transform.position + FarLeftRef.transform.position);
		CenterPoint.x /=2;
		CenterPoint.y /=2;
		CenterPoint.z /=2;
		CenterBallPoint = CenterPoint;
	}
	
	/// <summary>
	/// Toggles MaskHL: lighting it is refused while ImageHL is lit and turning it off is always
	/// allowed, so the two highlights never end up lit together through these toggles. When
	/// CheckForNoDecal finds nothing to move it has already opened a dialog, so the method stops.
	/// </summary>
	virtual public void ToggleMoveMask()
	{
		const bool on = true;		
			
		if (CheckForNoDecal()) return;
		
		if (MaskHL.renderer.enabled == on)
			MaskHL.renderer.enabled = false;
		else if (ImageHL.renderer.enabled != on)
			MaskHL.renderer.enabled = true;
	}
	
	/// <summary>
	/// Mirror of ToggleMoveMask for ImageHL, refused while MaskHL is lit.
	/// </summary>
	virtual public void ToggleMoveDecal()
	{
		const bool on = true;
		if (CheckForNoDecal()) return;
		if (ImageHL.renderer.enabled == on)
			ImageHL.renderer.enabled = false;
		else if (MaskHL.renderer.enabled != on)		
			ImageHL.renderer.enabled = true;
		
	}
	
	/// <summary>
	/// Undoes OpenDecalZoom with tweens: the plane parent slides back to the ball's centre x over
	/// one second and its scale returns to the value Awake chose from the aspect ratio. At 1920 by
	/// 1080 the ratio is about 1.78, so the scale is 1.25; at 1024 by 768 it is 1.33, so the scale
	/// is 1.
	/// </summary>
	virtual public void CloseDecalZoom()
	{		
		FindCenterPoint();				
		
		iTween.MoveTo(DisplayPlaneParent, iTween.Hash("x", CenterBallPoint.x, "islocal", false, "easetype", "easeOutSin", "time", 1.0f));
		
		if ((float)Screen.width/((float)Screen.height * 1.0f) >= 1.5f)	
			iTween.ScaleTo(DisplayPlaneParent, iTween.Hash("scale", new Vector3(1.25f,1.25f,1.25f), "time", 0.5f, "islocal", true));
		else
			iTween.ScaleTo(DisplayPlaneParent, iTween.Hash("scale", new Vector3(1.0f,1.0f,1.0f), "time", 0.5f, "islocal", true));
		
		// The back plate narrows on x from the 1.5 set on zoom in back to 1.
		iTween.ScaleTo(ZoomBackPlate, iTween.Hash("x",1, "time", 0.25f, "islocal", true));
		
		iTween.MoveTo(ZoomObjects, iTween.Hash("position", new Vector3(0, 0, 8), "time", 1, "islocal", true));
		iTween.ScaleTo(ZoomObjects, iTween.Hash("scale", new Vector3(1,1,1), "time", 0.5f, "islocal", true));
		
		// The depth of 8 is written at once as well as tweened, so ZoomObjects sits at its
		// zoomed-out depth from the first frame while x and y still animate.
		ZoomObjects.transform.localPosition = new Vector3(ZoomObjects.transform.localPosition.x, ZoomObjects.transform.localPosition.y, 8);
		ZoomedIn = false;
	}
	
	/// <summary>
	/// Same end state as CloseDecalZoom with zero-length tweens; Accept calls it and then stops
	/// every tween. It does not call FindCenterPoint, so it reuses the last CenterBallPoint.
	/// </summary>
	virtual public void CloseDecalZoomFast()
	{
			
		// Stopping the plane's running tweens first keeps an unfinished zoom animation from
		// competing with the instant move.
		iTween.Stop(DisplayPlaneParent);
		
		iTween.MoveTo(DisplayPlaneParent, iTween.Hash("x", CenterBallPoint.x, "islocal", false, "easetype", "easeOutSin", "time", 0f));
		
		if ((float)Screen.width/((float)Screen.height * 1.0f) >= 1.5f)
			iTween.ScaleTo(DisplayPlaneParent, iTween.Hash("scale", new Vector3(1.25f,1.25f,1.25f), "time", 0f , "islocal", true));
		else
			iTween.ScaleTo(DisplayPlaneParent, iTween.Hash("scale", new Vector3(1.0f,1.0f,1.0f), "time", 0f , "islocal", true));
			
		iTween.MoveTo(ZoomObjects, iTween.Hash("position", new Vector3(0, 0, 8), "time", 0, "islocal", true));
		iTween.ScaleTo(ZoomBackPlate, iTween.Hash("x",1, "time", 0, "islocal", true));
		iTween.ScaleTo(ZoomObjects, iTween.Hash("scale", new Vector3(1,1,1), "time", 0, "islocal", true));
		
		ZoomObjects.transform.localPosition = new Vector3(ZoomObjects.transform.localPosition.x, ZoomObjects.transform.localPosition.y, 8);
		
		ZoomedIn = false;		
	}
	
	/// <summary>
	/// Called directly at the end of zooming in: hides the zoom label and slides the toggle group
	/// from y 25 down to 0 after half a second.
	/// </summary>
	virtual public void OnFinishedZooming()
	{
		ZoomText.renderer.enabled = false;
		iTween.MoveTo(ZoomToggleGroup, iTween.Hash("y", 0, "time", 1, "islocal", true, "delay", 0.5f));		
	}
	
	/// <summary>
	/// Invoked half a second after zooming out to show the zoom label again.
	/// </summary>
	virtual public void OnFinishedZoomingOut()
	{
		ZoomText.renderer.enabled = true;
	}
	
	/// <summary>
	/// Handler for the zoom toggle: StateNum 1 zooms into the current layer, any other value zooms
	/// out. Zooming in is refused when CheckForNoDecal reports an empty layer, and the toggle is
	/// then put back to 0.
	/// </summary>
	virtual public void OpenDecalZoom()
	{
		if (ZoomToggle.StateNum == 1)
		{	
			if (CheckForNoDecal()) 
			{
				ZoomToggle.SetToggleState(0);
				return;
			}
			
			ZoomedIn=true;
			
			// Zooming in enlarges the plane parent to 3.25 at local (0, 60, 0) and shrinks the
			// zoom controls to 0.4 at (0, -23, 0); their depth goes to 3 at once.
			ZoomToggle.SetToggleState(1);
			iTween.MoveTo(DisplayPlaneParent, iTween.Hash("position", new Vector3(0, 60, 0), "time", 1, "islocal", true));
			iTween.ScaleTo(DisplayPlaneParent, iTween.Hash("scale", new Vector3(3.25f,3.25f,3.25f), "time", 1, "islocal", true));
			iTween.MoveTo(ZoomObjects, iTween.Hash("position", new Vector3(0, -23, 0), "time", 1, "islocal", true));			
			iTween.ScaleTo(ZoomObjects, iTween.Hash("scale", new Vector3(0.4f,0.4f,0.4f), "time", 1, "islocal", true));
			iTween.ScaleTo(ZoomBackPlate, iTween.Hash("x",1.5f, "time", 0.25f, "islocal", true));
		
			ZoomObjects.transform.localPosition = new Vector3(ZoomObjects.transform.localPosition.x, ZoomObjects.transform.localPosition.y, 3);
			// The toggle group is snapped to x 0, y 25 so OnFinishedZooming can slide it down to y
			// 0.
			ZoomToggleGroup.transform.localPosition = new Vector3(0, ZoomToggleGroup.transform.localPosition.y, ZoomToggleGroup.transform.localPosition.z);
			ZoomToggleGroup.transform.localPosition = new Vector3(ZoomToggleGroup.transform.localPosition.x, 25, ZoomToggleGroup.transform.localPosition.z);
			OnFinishedZooming();
				
			AcceptBtn.gameObject.SetActiveRecursively(false);
				
			// ZoomHL is placed over the zoom button of the layer being edited, 5 further along z
			// than that button.
			if (CurrentPanel == "Custom_Tab_bg")
			{
				ZoomHL.transform.localPosition = ZoomTexture.transform.localPosition;
				float z2 = ZoomHL.transform.localPosition.z + 5;
				ZoomHL.transform.localPosition = new Vector3(ZoomHL.transform.localPosition.x, ZoomHL.transform.localPosition.y, z2);
			}
			else
			{
				ZoomHL.transform.localPosition = ZoomDecal.transform.localPosition;
				float z3 = ZoomHL.transform.localPosition.z + 5;
				ZoomHL.transform.localPosition = new Vector3(ZoomHL.transform.localPosition.x, ZoomHL.transform.localPosition.y, z3);
			}
		}
		else
		{
			// Zoom out: the group is moved to x -1000 and its y tweened back to 25, ready for the
			// next zoom in to reposition it.
			ZoomToggle.SetToggleState(0);
			CloseDecalZoom();
			ZoomToggleGroup.transform.localPosition = new Vector3(-1000, ZoomToggleGroup.transform.localPosition.y, ZoomToggleGroup.transform.localPosition.z);
			iTween.MoveTo(ZoomToggleGroup, iTween.Hash("y", 25, "time", 1, "islocal", true));
			AcceptBtn.gameObject.SetActiveRecursively(true);			
			
			Invoke("OnFinishedZoomingOut", 0.5f);
			
			// Zooming out also restores MaterialIndex and the sticker-only controls from
			// CurrentPanel, undoing any layer switch made through BringInTextureZoom or
			// BringInOverlayZoom while zoomed.
			if (CurrentPanel == "Custom_Tab_bg")
			{
				AlphaProp.transform.localPosition = new Vector3(1000, AlphaProp.transform.localPosition.y, AlphaProp.transform.localPosition.z);
				MaskOptions.transform.localPosition = new Vector3(1000, MaskOptions.transform.localPosition.y, MaskOptions.transform.localPosition.z);
				MaterialIndex = 1;
			}
			else
			{
				MaterialIndex = 0;
				AlphaProp.transform.localPosition = new Vector3(0, AlphaProp.transform.localPosition.y, AlphaProp.transform.localPosition.z);
				MaskOptions.transform.localPosition = new Vector3(0, MaskOptions.transform.localPosition.y, MaskOptions.transform.localPosition.z);
				ZoomObjects.transform.localPosition = new Vector3(ZoomObjects.transform.localPosition.x, ZoomObjects.transform.localPosition.y, 8);
			}
		}
	}
	
	/// <summary>
	/// Same steps as the zoom-out branch of OpenDecalZoom without reading the toggle, used by the
	/// page openers when ZoomedIn is set.
	/// </summary>
	virtual public void ForceZoomOut()
	{
		ZoomToggle.SetToggleState(0);
		CloseDecalZoom();
		ZoomToggleGroup.transform.localPosition = new Vector3(-1000, ZoomToggleGroup.transform.localPosition.y, ZoomToggleGroup.transform.localPosition.z);
		iTween.MoveTo(ZoomToggleGroup, iTween.Hash("y", 25, "time", 1, "islocal", true));
		AcceptBtn.gameObject.SetActiveRecursively(true);			
		
		Invoke("OnFinishedZoomingOut", 0.5f);
		
		if (CurrentPanel == "Custom_Tab_bg")
		{
			AlphaProp.transform.localPosition = new Vector3(1000, AlphaProp.transform.localPosition.y, AlphaProp.transform.localPosition.z);
			MaskOptions.transform.localPosition = new Vector3(1000, MaskOptions.transform.localPosition.y, MaskOptions.transform.localPosition.z);
			MaterialIndex = 1;
		}
		else
		{
			MaterialIndex = 0;
			AlphaProp.transform.localPosition = new Vector3(0, AlphaProp.transform.localPosition.y, AlphaProp.transform.localPosition.z);
			MaskOptions.transform.localPosition = new Vector3(0, MaskOptions.transform.localPosition.y, MaskOptions.transform.localPosition.z);
			ZoomObjects.transform.localPosition = new Vector3(ZoomObjects.transform.localPosition.x, ZoomObjects.transform.localPosition.y, 8);
		}
	}
	
	/// <summary>
	/// Name of the panel that was current when BringInSubmenu ran; BringInSubMenuLast brings it
	/// back, or moves back one panel when it is empty. Reset, Save, Accept and ResetFXBling clear
	/// it.
	/// </summary>
	public string CurrentSubMenuPanel;
		
	public GameObject FirstRunPanel;
	
	/// <summary>
	/// BringInHelpReflection, BringInHelpColor and BringInHelpTile each run the same two steps:
	/// show the help cover, then point the help buttons at the panel for the current MaterialIndex.
	/// </summary>
	virtual public void BringInHelpReflection()
	{
		BringInHelp();
		BringInHelpHelper();
	}
	
	virtual public void BringInHelpColor()
	{
		BringInHelp();
		BringInHelpHelper();
	}
	
	virtual public void BringInHelpTile()
	{
		BringInHelp();
		BringInHelpHelper();
	}
	
	/// <summary>
	/// HelpScreen suppresses colour picking in FixedUpdate, and HelpUICover stays active until
	/// CloseHelp.
	/// </summary>
	virtual public void BringInHelp()
	{
		HelpScreen = true;
		HelpUICover.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Lock pins and cost labels covering stars 4 and 5 of speed and spin and the bounce checkbox;
	/// the CheckForUnlocked methods show or hide them from the PlayerPrefs unlock keys.
	/// </summary>
	public GameObject SpeedStarsPin4;
	public GameObject SpeedStarsPin5;
	
	public GameObject SpeedStarsPin4Cost;
	public GameObject SpeedStarsPin5Cost;
	
	public GameObject SpinStarsPin4;
	public GameObject SpinStarsPin5;
	
	public GameObject SpinStarsPin4Cost;
	public GameObject SpinStarsPin5Cost;
	
	public GameObject BouncePin;
	public GameObject BouncePinCost;
	
	public GameObject BounceCheckbox;
	

	
	/// <summary>
	/// Points the tile and colour help buttons at the background help panel when MaterialIndex is
	/// exactly 1, and at the sticker help panel otherwise. ReflectionHelpBtn is left alone here;
	/// BringInTexture, BringInOverlay and the Force variants set it.
	/// </summary>
	virtual public void BringInHelpHelper()
	{
		if (MaterialIndex == 1)
		{
			TileHelpBtn.panel = "Custom_Tab_bgHelp";
			TileHelpBtnText.Text = "Background";
		}
		else
		{
			TileHelpBtn.panel = "Custom_Tab_decalHelp";
			TileHelpBtnText.Text = "Stickers";
		}		
		
		if (MaterialIndex == 1)
		{
			ColorHelpBtn.panel = "Custom_Tab_bgHelp";
			ColorHelpBtnText.Text = "Background";
		}
		else
		{
			ColorHelpBtn.panel = "Custom_Tab_decalHelp";
			ColorHelpBtnText.Text = "Stickers";
		}
		
		
	}
	
	/// <summary>
	/// BringInHelpHelperForceBG and BringInHelpHelperForceDecal set all three help buttons for one
	/// layer regardless of MaterialIndex.
	/// </summary>
	virtual public void BringInHelpHelperForceBG()
	{
		TileHelpBtn.panel = "Custom_Tab_bgHelp";
		TileHelpBtnText.Text = "Background";		
		ColorHelpBtn.panel = "Custom_Tab_bgHelp";
		ColorHelpBtnText.Text = "Background";
		ReflectionHelpBtn.panel = "Custom_mirrorBGHelp";
	}
	
	virtual public void BringInHelpHelperForceDecal()
	{
		TileHelpBtn.panel = "Custom_Tab_decalHelp";
		TileHelpBtnText.Text = "Stickers";		
		ColorHelpBtn.panel = "Custom_Tab_decalHelp";
		ColorHelpBtnText.Text = "Stickers";
		ReflectionHelpBtn.panel = "Custom_mirrorHelp";
	}
	
	virtual public void CloseHelp()
	{
		HelpScreen = false;
		HelpUICover.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// DisableAcceptButton and EditMode route through this.
	/// </summary>
	virtual public void DisableButtons()
	{
		UICover.SetActiveRecursively(true);
	}
	
	virtual public void DisableAcceptButton()
	{
		DisableButtons();
	}
	
	/// <summary>
	/// Besides lifting the cover, re-activates the ball/plane toggle button.
	/// </summary>
	virtual public void EnableAcceptButton()
	{
		EnableButtons();
		ToggleDisplayBtn.SetActiveRecursively(true);
	}
	
	virtual public void EnableButtons()
	{
		UICover.SetActiveRecursively(false);
	}
		
	public UITextField NameInputField;

	/// <summary>
	/// Commit delegate registered in Awake: copies the committed text into the ball's CustomName.
	/// FixedUpdate also copies NameInputField.Text every step, so the name follows typing before a
	/// commit too.
	/// </summary>
	virtual public void NameEntryDone( IKeyFocusable field )
	{
		CurCustomBall.CustomName = field.Content;
	}
			
	/// <summary>
	/// Gives the name field keyboard focus and preloads the ball's current name with a maximum
	/// length of 100, passed by reference as SetInputText requires.
	/// </summary>
	virtual public void NameEntry()
	{
		UIManager.instance.FocusObject = NameInputField;

		int maxLength = 100;
		NameInputField.SetInputText( CurCustomBall.CustomName, ref maxLength);
	}
	
	public UIStateToggleBtn[] SpeedStars;
	public UIStateToggleBtn[] SpinStars;
	
	/// <summary>
	/// Builds the texture and decal catalogues and sets the plane scale from the aspect ratio: a
	/// width over height of at least 1.5, such as 1920 by 1080, gives 1.25, matching
	/// CloseDecalZoom. The FX and bling catalogues are built later in Start, so DisableAllItems and
	/// the FX and bling pages need both to have run.
	/// </summary>
	virtual public void Awake()
	{
		Debug.Log("Init Custom Ball Mgr");
		LoadTextures();
		LoadDecals();
		FindCenterPoint();		
		if ((float)Screen.width/((float)Screen.height * 1.0f) >= 1.5f)	
		{
			DisplayPlane.transform.parent.localScale = new Vector3(1.25f, 1.25f, 1.25f);
		}
		NameInputField.SetCommitDelegate( this.NameEntryDone );		
	}
	
	/// <summary>
	/// Recomputes the ball centre and builds the FX and bling catalogues.
	/// </summary>
	virtual public void Start()
	{
		FindCenterPoint();
		LoadFX();
		LoadBling();
	}
	
	/// <summary>
	/// Cached LevelSettings, looked up by object name on the first SetDisplayBall that finds a
	/// cubemap changer.
	/// </summary>
	public LevelSettings settingGO;
	
	/// <summary>
	/// Entry point each time the editor opens. It rebuilds the display ball from the PlayerPrefs
	/// "DisplayBall" name, loads its values into the UI, sets the stars and lock pins, brings in
	/// the tab from CurrentPanel, runs first-time help once and picks MaterialIndex from the tab.
	/// SetDisplayBall must come before UpdateValues and the star code, which read CurCustomBall and
	/// DisplayBall.name.
	/// </summary>
	virtual public void InitCustomBall()
	{
		Debug.Log("Init Custom Ball " + CurrentPanel);
		AndroidLibraryDialog.SetActiveRecursively(false);
		
		EnableButtons();
		
		if (InGameOptions)
			InGameOptions.SetActiveRecursively(false);
		
		ZoomToggle.SetToggleState(0);
			
		ZoomDecal.SetActiveRecursively(false);
		ZoomTexture.SetActiveRecursively(false);
		ZoomHL.SetActiveRecursively(false);
		
		MainColorPicker.renderer.material.mainTexture = ColorSpectrum;
		GrayscaleBtn.Text = "Grayscale";
		
		UnlockTagText.Text = string.Empty;
		
		// The shown ball is recorded as the current player's last ball; for player 2 the key is
		// "User_2stLastBall".
		string displayBallName = PlayerPrefs.GetString("DisplayBall");
		int currentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
		PlayerPrefs.SetString("User_" + currentPlayer + "stLastBall", displayBallName);
	
		
		// The plane stays hidden until ToggleDisplayBall switches to it.
		DisplayPlane.SetActiveRecursively(false);		
		SetDisplayBall(displayBallName);
			
		UpdateValues();
		
		GoAnotherTab();
		
		DragResetBtn.SetActiveRecursively(false);
		DragInfoText.gameObject.SetActiveRecursively(false);
		
		// Speed and spin are stored as text per ball name and parsed here; PlayerPrefs.GetString
		// returns an empty string for a missing key, which int.Parse rejects with an exception, so
		// both keys must exist for the ball.
		int displayBallSpeed = int.Parse( PlayerPrefs.GetString(DisplayBall.name + "Speed") );
		int displayBallSpin = int.Parse( PlayerPrefs.GetString(DisplayBall.name + "Spin") );
		
			// Stars below the stored value get state 0 and the rest state 1, so a spin of 3 gives
			// 0, 0, 0, 1, 1. Both loops assume at least five buttons in each array.
			for (int i=0; i < 5; ++i)
				if (i < displayBallSpin)
					SpinBtn[i].SetToggleState(0);
				else
					SpinBtn[i].SetToggleState(1);
			
			for (int i=0; i < 5; ++i)
				if (i < displayBallSpeed)
					SpeedBtn[i].SetToggleState(0);
				else
					SpeedBtn[i].SetToggleState(1);
		
		// The lock checks run after the stars are set, so locked stars end with their colliders
		// off and their dimmed colours.
		CheckForUnlockedStarsSpeed();
		CheckForUnlockedStarsSpin();
		CheckForUnlockedBounce();		
		PanelMgr.BringIn(CurrentPanel);
		
		// The "HelpFirstRun" key is set on the first opening, which shows the first-run help;
		// every later opening closes help and the first-run panel instead.
		if (PlayerPrefs.HasKey("HelpFirstRun"))
		{					
			CloseHelp();
			UICover.SetActiveRecursively(false);
			ToggleDisplayBtn.SetActiveRecursively(true);
			FirstRunPanel.SetActiveRecursively(false);
		}
		else
		{
			PlayerPrefs.SetInt("HelpFirstRun", 1);			
			HelpPanelMgr.BringIn("Custom_FirstRunHelp");
			BringInHelp();
		}
		
		// Closing the dialogs also re-enables RotateDrag on the new ball.
		CloseQuitDialog();
		CloseDecalDialog();
		
			
		// BringInOverlay and BringInTexture both save the ball before switching tab; MaterialIndex
		// 0 goes with the sticker tab and 1 with the background tab.
		if (CurrentPanel == "Custom_Tab_decal")
		{					
			BringInOverlay();
			MaterialIndex = 0;
		}
		else
		{					
			MaterialIndex = 1;
			BringInTexture();
		}
		// Runs last so the help buttons follow the MaterialIndex just chosen.
		BringInHelpHelper();
		
		
	}
	
	/// <summary>
	/// ChosenColor is the swatch showing the current layer's colour; BaseColor samples
	/// ColorSpectrum or GraySpectrum, whichever MainColorPicker currently shows.
	/// </summary>
	public GameObject ChosenColor;
	public Texture2D ColorSpectrum;
	public Texture2D GraySpectrum;
	public SpriteText GrayscaleBtn;
	private bool ColorPickerEnabled;
	
	/// <summary>
	/// Returns to the main tab panel with a backwards transition and restores the controls hidden
	/// by DisableButtons.
	/// </summary>
	virtual public void BringInLast()
	{		
		PanelMgr.BringIn(CurrentPanel, UIPanelManager.MENU_DIRECTION.Backwards);
		
		UICover.SetActiveRecursively(false);
		ToggleDisplayBtn.SetActiveRecursively(true);
		
		CloseQuitDialog();
		CloseDecalDialog();
	}
	
	/// <summary>
	/// Returns from a sub-menu: with no recorded sub-menu the panel manager simply moves back;
	/// otherwise the recorded panel is brought in and the controls restored. The help buttons are
	/// refreshed in both cases.
	/// </summary>
	virtual public void BringInSubMenuLast()
	{		
		Debug.Log("BringInSubMenuLast " + CurrentSubMenuPanel);
		
		UnlockTagText.Text = string.Empty;
		
		if (CurrentSubMenuPanel	== "")
			PanelMgr.MoveBack();
		else
		{
			PanelMgr.BringIn(CurrentSubMenuPanel, UIPanelManager.MENU_DIRECTION.Backwards);
			
			UICover.SetActiveRecursively(false);
			ToggleDisplayBtn.SetActiveRecursively(true);
			
			CloseQuitDialog();
			CloseDecalDialog();
		}
		
		BringInHelpHelper();
	}
	
	
	/// <summary>
	/// Only the presence of the "&lt;ball name&gt;BounceUnlocked" key matters. Unlocked shows the
	/// bounce checkbox and makes it clickable while hiding the pin and its cost; locked does the
	/// reverse.
	/// </summary>
	virtual public void CheckForUnlockedBounce()
	{
		if (PlayerPrefs.HasKey(DisplayBall.name + "BounceUnlocked"))
		{
			BounceCheckbox.renderer.enabled = true;
			BounceCheckbox.collider.enabled = true;
			BouncePinCost.renderer.enabled = false;
			BouncePin.renderer.enabled = false;
			BouncePin.collider.enabled = false;
		}
			else
		{
			BounceCheckbox.renderer.enabled = false;
			BounceCheckbox.collider.enabled = false;
			BouncePinCost.renderer.enabled = true;			
			BouncePin.renderer.enabled = true;
			BouncePin.collider.enabled = true;
		}
	}
	
	// Unlocks Speed stars if needed
	virtual public void CheckForUnlockedStarsSpeed()
	{		
		if (PlayerPrefs.HasKey(DisplayBall.name + "SpeedUnlocked4"))
		{			
			SpeedStarsPin4.renderer.enabled = false;
			SpeedStarsPin4.collider.enabled = false;
			SpeedStarsPin4Cost.renderer.enabled = false;
			SpeedStarsPin5Cost.renderer.enabled = true;
			SpeedBtn[3].renderer.material.color = new Color(1,1,1, 1);
			SpeedBtn[3].gameObject.collider.enabled = true;			
		}
		else
		{			
			// Index 3 is the fourth star button and index 4 the fifth.
			SpeedBtn[3].gameObject.collider.enabled = false;
			SpeedStarsPin4.renderer.material.color = new Color(1,1,1, 1);
			SpeedStarsPin4.renderer.enabled = true;
			SpeedStarsPin4.collider.enabled = true;
			SpeedStarsPin5Cost.renderer.enabled = false;
			SpeedBtn[4].gameObject.collider.enabled = false;
			SpeedBtn[4].renderer.material.color = new Color(0.25f,0.25f,0.25f, 1f);
			SpeedStarsPin5.renderer.material.color = new Color(0.25f, 0.25f,0.25f, 1f);
			SpeedStarsPin5.renderer.enabled = true;
			SpeedStarsPin5.collider.enabled = false;
			return;
		}
		
		if (PlayerPrefs.HasKey(DisplayBall.name + "SpeedUnlocked5"))
		{			
			SpeedStarsPin5.renderer.enabled = false;
			SpeedStarsPin5.collider.enabled = false;
			SpeedStarsPin5Cost.renderer.enabled = false;
			SpeedBtn[4].renderer.material.color = new Color(1,1,1, 1);
			SpeedBtn[4].gameObject.collider.enabled = true;
		}
		else
		{			
			// Star 5 still locked: its button's colour is set back to white, undoing the dimming
			// left from a ball whose star 4 was locked, and its pin becomes clickable with the
			// cost shown.
			SpeedBtn[4].gameObject.collider.enabled = false;
			SpeedBtn[4].renderer.material.color = new Color(1,1,1, 1);
			SpeedStarsPin5.renderer.material.color = new Color(1,1,1, 1);
			SpeedStarsPin5.renderer.enabled = true;
			SpeedStarsPin5.collider.enabled = true;
			SpeedStarsPin5Cost.renderer.enabled = true;
		}
		
	}
	
	// Unlocks Spin stars if needed
	virtual public void CheckForUnlockedStarsSpin()
	{		
		if (PlayerPrefs.HasKey(DisplayBall.name + "SpinUnlocked4"))
		{			
			SpinStarsPin4.renderer.enabled = false;
			SpinStarsPin4.collider.enabled = false;
			SpinStarsPin4Cost.renderer.enabled = false;
			SpinStarsPin5Cost.renderer.enabled = true;
			SpinBtn[3].renderer.material.color = new Color(1,1,1, 1);
			SpinBtn[3].gameObject.collider.enabled = true;
		}
		else
		{			
			SpinBtn[3].gameObject.collider.enabled = false;
			SpinStarsPin4.renderer.material.color = new Color(1,1,1, 1);
			SpinStarsPin4.renderer.enabled = true;
			SpinStarsPin4.collider.enabled = true;
			SpinBtn[4].gameObject.collider.enabled = false;
			SpinBtn[4].renderer.material.color = new Color(0.25f,0.25f,0.25f, 1f);
			SpinStarsPin5.renderer.material.color = new Color(0.25f, 0.25f,0.25f, 1f);
			SpinStarsPin5.renderer.enabled = true;
			SpinStarsPin5.collider.enabled = false;			
			SpinStarsPin5Cost.renderer.enabled = false;
			return;
		}
		
		if (PlayerPrefs.HasKey(DisplayBall.name + "SpinUnlocked5"))
		{			
			SpinStarsPin5.renderer.enabled = false;
			SpinStarsPin5.collider.enabled = false;
			SpinStarsPin5Cost.renderer.enabled = false;
			SpinBtn[4].renderer.material.color = new Color(1,1,1, 1);
			SpinBtn[4].gameObject.collider.enabled = true;
		}
		else
		{			
			SpinBtn[4].gameObject.collider.enabled = false;
			SpinBtn[4].renderer.material.color = new Color(1,1,1, 1);
			SpinStarsPin5.renderer.material.color = new Color(1,1,1, 1);
			SpinStarsPin5.renderer.enabled = true;
			SpinStarsPin5.collider.enabled = true;
			SpinStarsPin5Cost.renderer.enabled = true;
		}
		
	}
	
	
	/// <summary>
	/// Replaces the display ball with a fresh instance of the Resources prefab
	/// "BowlingBalls/&lt;ballname&gt;" set up for showing rather than playing. The previous
	/// instance is destroyed and both references cleared first, so CurCustomBall never points at
	/// the old ball. The ball ends at local x 600 under its parent and MoveBallIn slides it to the
	/// centre.
	/// </summary>
	virtual public void SetDisplayBall(string ballname)
	{
		if (DisplayBall)
		{
			Destroy(DisplayBall);
			DisplayBall = null;
			CurCustomBall = null;
		}
		
		DisplayBall = Instantiate(Resources.Load("BowlingBalls/" + ballname, typeof(GameObject))) as GameObject;
			
		DisplayBall.rigidbody.useGravity = false;
		DisplayBall.rigidbody.isKinematic = false;
		
		// A y rotation of 270 is the same orientation ResetRotation springs back to.
		DisplayBall.transform.Rotate(new Vector3(0, 270, 0));
		
		// RotateDrag lets the player spin the ball; the BallController component is removed.
		DisplayBall.AddComponent("RotateDrag");
		Destroy(DisplayBall.GetComponent("BallController"));
		// Instantiate names the copy with a "(Clone)" suffix; restoring the plain name matters
		// because the speed, spin and unlock PlayerPrefs keys are built from DisplayBall.name.
		DisplayBall.name = ballname;
		DisplayBall.layer = LayerMask.NameToLayer("UI");
		
		// The prefab must carry a CustomBall component; its InitCustomBall runs before the
		// broadcasts below.
		CurCustomBall = DisplayBall.GetComponent("CustomBall") as CustomBall;
						
		CurCustomBall.InitCustomBall();
				
		// DontRequireReceiver lets these messages pass objects with no handler. The ball is scaled
		// by 6.5 below, and the same 6.5 goes to ScaleParticles so effects match the enlarged
		// mesh.
		DisplayBall.BroadcastMessage("MatchLayer",SendMessageOptions.DontRequireReceiver);
		DisplayBall.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);
		DisplayBall.BroadcastMessage("ScaleParticles", 6.5f, SendMessageOptions.DontRequireReceiver);
		DisplayBall.BroadcastMessage("Play", "idle", SendMessageOptions.DontRequireReceiver);
		
		DisplayBall.transform.parent = DisplayBallParent.transform;
		DisplayBall.transform.localPosition = new Vector3();
		
		DisplayBall.transform.localScale = DisplayBall.transform.localScale * 6.5f;
		
		// Sharing the material array means edits made through CurCustomBall show on the flat plane
		// as well.
		DisplayPlane.renderer.sharedMaterials = DisplayBall.renderer.sharedMaterials;
		
		DisplayBallParent.transform.localPosition = new Vector3(600, DisplayBallParent.transform.localPosition.y, DisplayBallParent.transform.localPosition.z);
		// Only balls with a ChangeCubemap component get the level's sphere map; the LevelSettings
		// lookup is done once and cached in settingGO.
		ChangeCubemap changer = DisplayBall.GetComponent("ChangeCubemap") as ChangeCubemap;
		if (changer)
		{			
			if (settingGO == null)
			{	
				GameObject levelSettingsGO = GameObject.Find("LevelSettings");
				if (levelSettingsGO)
					settingGO = levelSettingsGO.GetComponent("LevelSettings") as LevelSettings;				
			}
			
			if (settingGO)
				changer.changeTexture( settingGO.SphereMap );
			
		}
		
		MoveBallIn();
	}

	virtual public void GoAnotherTab()
	{		
		SetToBall();
	}
	
	public SpriteText ToggleDisplayText;
	public SpriteText ToggleDisplayText2;
	
	public SpriteText ToggleDisplayText3;
	
	public SpriteText RepeatInfoText;
	
	private float ScaleFactor = 10.0f;
	
	public SpriteText BaseTexTileX;
	public SpriteText BaseTexTileY;
	
	private Vector2 ResetTile;
	
	/// <summary>
	/// Switches to the 3D ball view. The label text "Alignment" also serves as the state that
	/// ToggleDisplayBall reads to choose the next view, so all three labels must keep that exact
	/// text.
	/// </summary>
	virtual public void SetToBall()
	{
		ToggleDisplayText.Text = "Alignment";
		ToggleDisplayText2.Text = "Alignment";
		ToggleDisplayText3.Text = "Alignment";
		
		DisplayBall.SetActiveRecursively(true);		
		DisplayPlane.transform.parent.gameObject.SetActiveRecursively(false);
		DragResetBtn.SetActiveRecursively(false);
		DragInfoText.gameObject.SetActiveRecursively(false);
		ResetRotationBtn.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Shows each mask button only when its layer uses a built-in resource (resource 1) with no
	/// texture chosen, and hides it in every other case, including photo layers (resource 0). The
	/// main layer treats "None", an empty string and "Items/Decals/Decal_None" as no texture; the
	/// decal layer only the first two.
	/// </summary>
	virtual public void DisableTextureButtons()
	{
		if (CurCustomBall.DecalResource == 1)
		{
			if (CurCustomBall.DecalTex == "None" || CurCustomBall.DecalTex == string.Empty)
			{				
				MaskBtn.SetActiveRecursively(true);
			}
			else
			{				
				MaskBtn.SetActiveRecursively(false);
			}
		}
		else
		{			
			MaskBtn.SetActiveRecursively(false);
		}
		
		if (CurCustomBall.MainResource == 1)
		{
			if (CurCustomBall.MainTex == "Items/Decals/Decal_None" || CurCustomBall.MainTex == string.Empty || CurCustomBall.MainTex == "None")
			{
				MaskTextureBtn.SetActiveRecursively(true);
			}
			else
			{
				MaskTextureBtn.SetActiveRecursively(false);
			}
		}
		else
		{
			MaskTextureBtn.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Returns true when the current layer has no built-in texture to work on, after opening the
	/// matching dialog, so callers just stop. Photo layers (resource 0) never count as empty. The
	/// empty tests are the same as in DisableTextureButtons.
	/// </summary>
	virtual public bool CheckForNoDecal()
	{
		
		if (MaterialIndex == 0)
		{
			if (CurCustomBall.DecalResource == 1)			
				if (CurCustomBall.DecalTex == "None" || CurCustomBall.DecalTex == string.Empty)			
				{
					NoDecalDialog.SetActiveRecursively(true);
					return true;
				}
		}
		else
		{
			Debug.Log(CurCustomBall.MainResource + " " + CurCustomBall.MainTex);
			if (CurCustomBall.MainResource ==1)
				if (CurCustomBall.MainTex == "Items/Decals/Decal_None" || CurCustomBall.MainTex == string.Empty || CurCustomBall.MainTex == "None")
				{
					NoTextureDialog.SetActiveRecursively(true);
					return true;
				}
		}
		return false;
	}
	
	/// <summary>
	/// Switches views by the label's text: "Alignment" means the ball is showing, so this switches
	/// to the plane and relabels all three as "Show Ball"; any other text returns to SetToBall.
	/// </summary>
	virtual public void ToggleDisplayBall()
	{
		Debug.Log("ToggleDisplayBall " + ToggleDisplayText.Text);
		if (ToggleDisplayText.Text == "Alignment")
		{
			
			ToggleDisplayText.Text = "Show Ball";
			ToggleDisplayText2.Text = "Show Ball";
			ToggleDisplayText3.Text = "Show Ball";
		
		
			DisplayBall.SetActiveRecursively(false);		
			DisplayPlane.transform.parent.gameObject.SetActiveRecursively(true);
			DragResetBtn.SetActiveRecursively(true);
			DragInfoText.gameObject.SetActiveRecursively(true);
			ResetRotationBtn.SetActiveRecursively(false);

			Debug.Log("ball position " + DisplayBall.transform.position.x + " " + DisplayBallParent.name + " " + DisplayBallParent.transform.position.x);
			
			// The plane parent takes the ball's current world x, so the flat view appears where
			// the ball is, even mid-slide.
			float posX= DisplayBall.transform.position.x;			
			DisplayPlaneParent.transform.position = new Vector3(posX, DisplayPlaneParent.transform.position.y, DisplayPlaneParent.transform.position.z );
			
			Debug.Log("ball position " + DisplayBall.transform.position.x + " " + DisplayBallParent.name + " " + DisplayBallParent.transform.position.x);
		}
		else
			SetToBall();
	}
	
	/// <summary>
	/// Puts the current layer into tiling mode, where tile values are whole repeat counts. The main
	/// layer keeps one MainTile for both modes, so its counts come from CurScaleX and CurScaleY as
	/// last set by UpdateValues, SetToScale or the step buttons. The decal layer keeps repeat
	/// tiling separately in DecalRepeatTile and reads the counts back from it.
	/// </summary>
	virtual public void SetToTile()
	{		
		if (DisplayBall== null) return;
		
		TileHL.renderer.enabled = true;
		ScaleHL.renderer.enabled = false;
		
		if (MaterialIndex != 0)
		{
			RepeatInfoText.Text = "-Set the tiling-";			
			CurCustomBall.MainRepeat = 1;
			
			CurCustomBall.MainTile.x = CurScaleX; CurCustomBall.MainTile.y = CurScaleY;
			
			BaseTexTileX.Text = CurScaleX  + string.Empty; BaseTexTileY.Text = CurScaleY + string.Empty;			
		}
			
		else
		{
			RepeatInfoText.Text = "-Set the tiling-";
			CurCustomBall.DecalRepeat = 1;
			CurScaleX = (int)CurCustomBall.DecalRepeatTile.x; CurScaleY = (int)CurCustomBall.DecalRepeatTile.y;			
			BaseTexTileX.Text = CurScaleX + string.Empty; BaseTexTileY.Text = CurScaleY + string.Empty;			
				
		}	
		
		CurCustomBall.UpdateUV();
	}
	
	/// <summary>
	/// Puts the current layer into scale mode, where a step CurScale maps to a tile of
	/// CurScale/25*10 + 0.6 and the label shows 26 - CurScale. For the main layer a repeat count of
	/// 5 becomes CurScale 5, tile 2.6, label 21. The decal layer converts back from DecalTile with
	/// (int)(tile*2.5 - 0.6): the default 5.4 gives 12.9, truncated to 12, label 14.
	/// </summary>
	virtual public void SetToScale()
	{
		if (DisplayBall== null) return;
		
		TileHL.renderer.enabled = false;
		ScaleHL.renderer.enabled = true;
		
		if (MaterialIndex != 0)
		{
			RepeatInfoText.Text = "-Set the scale-";			
			CurCustomBall.MainRepeat = 0;
			CurScaleX = (int)CurCustomBall.MainTile.x; CurScaleY = (int)CurCustomBall.MainTile.y;
			CurCustomBall.MainTile.x = (CurScaleX / 25.0f) * 10.0f + 0.6f; CurCustomBall.MainTile.y = (CurScaleY / 25.0f) * 10.0f + 0.6f;
			BaseTexTileY.Text = (26 - CurScaleY) + string.Empty; BaseTexTileX.Text = (26 - CurScaleX) + string.Empty;
		}
		else
		{
			RepeatInfoText.Text = "-Set the scale-";
			CurCustomBall.DecalRepeat = 0;
			CurScaleX = (int)(CurCustomBall.DecalTile.x * 25/10 - 0.6f); CurScaleY = (int)(CurCustomBall.DecalTile.y * 25/10 - 0.6f);			
			BaseTexTileY.Text = (26 - CurScaleY) + string.Empty; BaseTexTileX.Text = (26 - CurScaleX) + string.Empty;
		}
		
		CurCustomBall.UpdateUV();
	}
	
	public UIStateToggleBtn TileBtn;	
	public UIStateToggleBtn BouncyBtn;
	
	public GameObject MaskBtn;
	public GameObject MaskTextureBtn;
	
	private int CurScaleX;
	private int CurScaleY;
	
	/// <summary>
	/// Flips Bouncy between 1 and 0; any value other than 1 becomes 1.
	/// </summary>
	virtual public void ToggleBouncy()
	{		
		if (DisplayBall == null) return;
		if (CurCustomBall.Bouncy == 1)
			CurCustomBall.Bouncy = 0;
		else
			CurCustomBall.Bouncy = 1;
	}
	
	/// <summary>
	/// Loads the current layer's values from CurCustomBall into the editor: colour swatch, tiling
	/// or scale mode with its labels, specular, reflection and, for stickers, alpha. It also loads
	/// CurScaleX, CurScaleY and the spec, reflection and alpha counters that the step buttons
	/// change, so after MaterialIndex changes it must run before those buttons, or they step from
	/// the other layer's values.
	/// </summary>
	virtual public void UpdateValues()
	{		
		if (!CurCustomBall) return;
		
		if (CurCustomBall.Bouncy == 1)
			BouncyBtn.SetToggleState(1, true);
		else
			BouncyBtn.SetToggleState(0, true);
		
		NameInputField.Text = CurCustomBall.CustomName;
		
		
		if (MaterialIndex != 0)
		{
			ChosenColor.renderer.material.color = CurCustomBall.MainColor;
			
			CurScaleX = (int)CurCustomBall.MainTile.x; CurScaleY= (int)CurCustomBall.MainTile.y;			
			
			if (CurCustomBall.MainRepeat == 1)
			{
				RepeatInfoText.Text = "-Set the tiling-";
				TileHL.renderer.enabled = true;
				ScaleHL.renderer.enabled = false;
				
				BaseTexTileX.Text = CurScaleX + string.Empty; BaseTexTileY.Text = CurScaleY + string.Empty;
			}
			else
			{
				RepeatInfoText.Text = "-Set the scale-";
				TileHL.renderer.enabled = false;
				ScaleHL.renderer.enabled = true;
				// Scale mode converts the stored tile back to a step with the inverse of
				// SetToScale's formula: a tile of 2.6 gives 2.6*2.5 - 0.6 = 5.9, truncated to 5,
				// label 21.
				CurScaleX = (int)(CurCustomBall.MainTile.x * 25/10 - 0.6f); CurScaleY = (int)(CurCustomBall.MainTile.y * 25/10 - 0.6f);			
				BaseTexTileY.Text = (26 - CurScaleY) + string.Empty; BaseTexTileX.Text = (26 - CurScaleX) + string.Empty;
			}
		}
		else
		{
			ChosenColor.renderer.material.color = CurCustomBall.DecalColor;			
			
			if (CurCustomBall.DecalRepeat == 1)
			{
				RepeatInfoText.Text = "-Set the tiling-";
				TileHL.renderer.enabled = true;
				ScaleHL.renderer.enabled = false;
				
				CurScaleX = (int)CurCustomBall.DecalRepeatTile.x; CurScaleY = (int)CurCustomBall.DecalRepeatTile.y;
							
				
				BaseTexTileX.Text = CurScaleX + string.Empty; BaseTexTileY.Text = CurScaleY + string.Empty;
			}
			else
			{
				RepeatInfoText.Text = "-Set the scale-";
				TileHL.renderer.enabled = false;
				ScaleHL.renderer.enabled = true;
				CurScaleX = (int)(CurCustomBall.DecalTile.x * 25/10 - 0.6f); CurScaleY = (int)(CurCustomBall.DecalTile.y * 25/10 - 0.6f);			
				BaseTexTileY.Text = (26 - CurScaleY) + string.Empty; BaseTexTileX.Text = (26 - CurScaleX) + string.Empty;
			}
		}
		
		
		// The Grayscale button's label names the palette it will switch to, read from which
		// texture the picker shows.
		if (MaterialIndex != 0)
		{
			if ( MainColorPicker.renderer.sharedMaterials[0].mainTexture == ColorSpectrum)
				GrayscaleBtn.Text = "Grayscale";
			else
				GrayscaleBtn.Text = "Color";
			
			// Spec and reflection are stored from 0 to 1 and shown as steps of 0.1, so 0.5 shows
			// as 5.
			SpecValue = (int)(CurCustomBall.MainSpec * 10) ;
			SpecText.Text = SpecValue + string.Empty;
			
			RefValue = (int)(CurCustomBall.MainReflection * 10);			
			ReflectionText.Text = RefValue + string.Empty;
		}
		else
		{
			if ( MainColorPicker.renderer.sharedMaterials[0].mainTexture == ColorSpectrum)
				GrayscaleBtn.Text = "Grayscale";
			else
				GrayscaleBtn.Text = "Color";
			
			// Inverse of LessAlpha and MoreAlpha: any alpha of 1 or more is step 10; below that
			// the step is alpha*20 truncated, so 0.25 gives 5.
			if(CurCustomBall.DecalAlpha >= 1)
			AlphaValue = 10;
			else
			AlphaValue = (int)(CurCustomBall.DecalAlpha * 20);
			AlphaText.Text = AlphaValue + string.Empty;
			
			SpecValue = (int)(CurCustomBall.DecalSpec * 10) ;
			SpecText.Text = SpecValue + string.Empty;
			
			RefValue = (int)(CurCustomBall.DecalReflection * 10);			
			ReflectionText.Text = RefValue + string.Empty;
		}
		
		DisableTextureButtons();
	}
	
	/// <summary>
	/// Reverts the ball through ResetCustomBall and refreshes it without touching panels, buttons
	/// or labels.
	/// </summary>
	virtual public void ResetNoButtons()
	{
		CurCustomBall.ResetCustomBall();
		CurCustomBall.UpdateCustomBall();
	}
	
	/// <summary>
	/// Reverts and refreshes the ball, sends the same mesh and particle scaling messages as
	/// SetDisplayBall so effects keep the 6.5 factor, then returns to the main tab.
	/// </summary>
	virtual public void ResetFX()
	{					
			
		UnlockTagText.Text = string.Empty;
		
		EnableButtons();
		
		CurCustomBall.ResetCustomBall();
		
		CurCustomBall.UpdateCustomBall();
		
		if (DisplayBall)
		{
			DisplayBall.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);
			DisplayBall.BroadcastMessage("ScaleParticles", 6.5f, SendMessageOptions.DontRequireReceiver);
		}		
		
		BringInLast();
	}
	
	/// <summary>
	/// Reverts using UpdateCustomBallNoExtra and sends no scaling messages, then returns to the
	/// main tab. Clearing CurrentSubMenuPanel afterwards makes the next BringInSubMenuLast move
	/// back instead of reopening a sub-menu.
	/// </summary>
	virtual public void Reset()
	{			
		EnableButtons();
		
		CurCustomBall.ResetCustomBall();
		
		CurCustomBall.UpdateCustomBallNoExtra();
		
		DisableTextureButtons();
		
		BringInLast();
		
		UnlockTagText.Text = string.Empty;
		CurrentSubMenuPanel = string.Empty;
	}
	
	/// <summary>
	/// Like ResetFX but stays on the current panel instead of returning to the main tab.
	/// </summary>
	virtual public void ResetFXBling()
	{
		EnableButtons();
		
		CurCustomBall.ResetCustomBall();
		
		CurCustomBall.UpdateCustomBall();
		
		CurrentSubMenuPanel = string.Empty;
		
		if (DisplayBall)
		{
			DisplayBall.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);
			DisplayBall.BroadcastMessage("ScaleParticles", 6.5f, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Keeps the current edits with SaveToTemp, whereas Accept and the tab switches call
	/// SaveCustomBall, then lifts the cover and refreshes the mask buttons.
	/// </summary>
	virtual public void Save()
	{		
		CurrentSubMenuPanel = string.Empty;		
		CurCustomBall.SaveToTemp();		
		
		DisableTextureButtons();
		
		EnableAcceptButton();		
	}
	
	/// <summary>
	/// Leaves the editor: ResetCustomBall runs before SaveCustomBall, the zoom is closed instantly
	/// and every running tween stopped, then the panels are hidden.
	/// </summary>
	virtual public void Accept()
	{			
		EnableButtons();
		
		CurrentSubMenuPanel = string.Empty;
					
		Debug.Log("Save Ball ");
		
		CurCustomBall.ResetCustomBall();
		
		CurCustomBall.SaveCustomBall();	
		
		CloseDecalZoomFast();
		// iTween.Stop with no arguments stops the tweens on all objects.
		iTween.Stop();
			
		if (InGameOptions)
		InGameOptions.SetActiveRecursively(true);
		else
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		
		HidePanels();
	}
	
	/// <summary>
	/// Centres the current layer's texture. In tiling mode the offset is simply 0. In scale mode
	/// the offset is 0.5 - 0.5*tile: a tile of 2.6 gives -0.8, a tile of 1 gives 0. For stickers
	/// the mask offset is set with the image offset so the two stay aligned; only the sticker path
	/// checks for an empty layer.
	/// </summary>
	virtual public void Center()
	{		
		if (CurCustomBall == null) return;
		
		if (MaterialIndex != 0)
		{
			if (CurCustomBall.MainRepeat != 0)
			{
				CurCustomBall.MainOffset.x = 0;
				CurCustomBall.MainOffset.y = 0;
			}
			else
			{		
				Vector2 tile = CurCustomBall.MainTile;
				CurCustomBall.MainOffset.x =  -0.5f * tile.x + 0.5f;
				CurCustomBall.MainOffset.y =  -0.5f * tile.y + 0.5f;
			}
		}
		else
		{						
			if (CheckForNoDecal()) return;
			if (CurCustomBall.DecalRepeat != 0)
			{
				CurCustomBall.DecalRepeatOffset.x = 0;
				CurCustomBall.DecalRepeatOffset.y = 0;
				CurCustomBall.DecalRepeatMaskOffset.x = 0;
				CurCustomBall.DecalRepeatMaskOffset.y = 0;
				
			}
			else
			{		
				Vector2 tile = CurCustomBall.DecalTile;
				
				CurCustomBall.DecalOffset.x =  -0.5f * tile.x + 0.5f;
				CurCustomBall.DecalOffset.y =  -0.5f * tile.y + 0.5f;
				
				CurCustomBall.DecalMaskOffset.x =  -0.5f * tile.x + 0.5f;
				CurCustomBall.DecalMaskOffset.y =  -0.5f * tile.y + 0.5f;
			}
		}				
		
		CurCustomBall.UpdateUV();
	}
	
	/// <summary>
	/// Returns the current layer's tile and offset to defaults. For the main layer the tile becomes
	/// (1, 1), so the offset is 0 in both modes. For stickers the tile becomes (5.4, 3) and both
	/// offsets (-2.2, -1), which is 0.5 - 0.5*tile for that tile; in SetToScale's mapping that tile
	/// is step 12 by 6. DecalRepeatTile is not changed.
	/// </summary>
	virtual public void ResetDecal()
	{		
		if (CurCustomBall == null) return;
		
		if (MaterialIndex != 0)
		{			
			CurCustomBall.MainTile = new Vector2(1,1);
			
			// The tile is read after the reset, so the centring offset below is computed from the
			// new (1,1).
			Vector2 tile = CurCustomBall.MainTile;			
			
			if (CurCustomBall.MainRepeat != 0)
			{
				CurCustomBall.MainOffset.x = 0;
				CurCustomBall.MainOffset.y = 0;
			}	
			else
			{				
				CurCustomBall.MainOffset.x =  -0.5f * tile.x + 0.5f;
				CurCustomBall.MainOffset.y =  -0.5f * tile.y + 0.5f;				
			}
		}
		else
		{			
			if (CheckForNoDecal()) return;			
			CurCustomBall.DecalTile = new Vector2(5.4f,3);
			CurCustomBall.DecalOffset = new Vector2(-2.2f,-1);
			CurCustomBall.DecalMaskOffset = new Vector2(-2.2f,-1);
			
			// Repeat offsets are zeroed only when the sticker is in tiling mode.
			if (CurCustomBall.DecalRepeat != 0)
			{
				CurCustomBall.DecalRepeatOffset.x = 0;
				CurCustomBall.DecalRepeatOffset.y = 0;
				CurCustomBall.DecalRepeatMaskOffset.x = 0;
				CurCustomBall.DecalRepeatMaskOffset.y = 0;
			}			
		}
		
		CurCustomBall.UpdateUV();
	}
	
	public GameObject ResetRotationBtn;
			
	/// <summary>
	/// Sends StopSpeed to any of the ball's components that handle it, then springs the rotation
	/// over 0.8 seconds back to (0, 270, 0), the orientation SetDisplayBall gives a new ball.
	/// </summary>
	virtual public void ResetRotation()
	{
		DisplayBall.SendMessage("StopSpeed",SendMessageOptions.DontRequireReceiver);
		iTween.RotateTo(DisplayBall, iTween.Hash("x", 0, "y", 270, "z", 0, "easetype", "spring", "time", 0.8f));
	}
	
	/// <summary>
	/// FirstResetClick is armed by a first tap on the ball and disarmed after half a second;
	/// MouseDown, LastMousePos and MouseDownOnCollider carry the drag state between FixedUpdate
	/// steps.
	/// </summary>
	public bool FirstResetClick = false;
	
	private bool MouseDown;
	private Vector2 LastMousePos;
	private bool MouseDownOnCollider;
	
	/// <summary>
	/// Double-tap reset: a first tap arms FirstResetClick and schedules StopResetClick in 0.5
	/// seconds; a second tap inside that window resets the rotation and disarms at once. The
	/// pending StopResetClick still runs later and only sets the flag to false again. Taps are
	/// ignored while the quit dialog is open.
	/// </summary>
	virtual public void ResetRotation1()
	{
		if (QuitDialog.active) return;				
		
		if (! FirstResetClick)
		{					
			FirstResetClick=true;
			Invoke("StopResetClick", 0.5f);
		}
		else
		{
			ResetRotation();
			StopResetClick();
		}
	}
	
	virtual public void StopResetClick()
	{
		FirstResetClick = false;
	}

	/// <summary>
	/// Steps the current layer up along x. The tile is read from DecalTile, DecalRepeatTile or
	/// MainTile by layer and mode and written back to the same field at the end, because Vector2 is
	/// a struct copied into the local. In tiling mode the repeat count rises by one within 1..25.
	/// In scale mode CurScaleX falls by one so the label rises, and x is re-centred: 12 to 11 gives
	/// tile 5.0, label 15, offset -2.0.
	/// </summary>
	virtual public void BaseTextureTileIncX()
	{		
		if (CurCustomBall == null) return;
		
		Vector2 tile = CurCustomBall.DecalTile;
		int repeat = CurCustomBall.DecalRepeat;
		
		if (MaterialIndex != 0)
		{
			tile = CurCustomBall.MainTile;
			repeat = CurCustomBall.MainRepeat;
		}		
		else if (repeat != 0)
			tile = CurCustomBall.DecalRepeatTile;
		
		// Tiling mode leaves the offsets alone; only scale mode re-centres them, with the same
		// formula as Center.
		if (repeat != 0)
		{
		tile.x = Mathf.Clamp(tile.x + 1, 1, 25);		
		BaseTexTileX.Text = tile.x + string.Empty;} else {
		CurScaleX = Mathf.Clamp(CurScaleX - 1, 1, 25);		
		tile.x = (CurScaleX / 25.0f) * 10.0f + 0.6f;		
		BaseTexTileX.Text = (26 - CurScaleX) + string.Empty;
		
		if (MaterialIndex != 0)
			CurCustomBall.MainOffset.x =  -0.5f * tile.x + 0.5f;
		else
		{
			CurCustomBall.DecalOffset.x =  -0.5f * tile.x + 0.5f;
			CurCustomBall.DecalMaskOffset.x =  -0.5f * tile.x + 0.5f;
		}}
		
		if (MaterialIndex != 0)
			CurCustomBall.MainTile = tile;
		else if (repeat != 0)
			CurCustomBall.DecalRepeatTile = tile;
		else
			CurCustomBall.DecalTile = tile;
		
		CurCustomBall.UpdateUV();
	}

	/// <summary>
	/// Mirror of BaseTextureTileIncX: the repeat count falls by one, or in scale mode CurScaleX
	/// rises by one and the label falls, with the same clamping, re-centring and write-back.
	/// </summary>
	virtual public void BaseTextureTileDecX()
	{		
		if (CurCustomBall == null) return;
		
		Vector2 tile = CurCustomBall.DecalTile;
		int repeat = CurCustomBall.DecalRepeat;
		
		if (MaterialIndex != 0)
		{
			tile = CurCustomBall.MainTile;
			repeat = CurCustomBall.MainRepeat;
		}
		else if (repeat != 0)
			tile = CurCustomBall.DecalRepeatTile;
		
		if (repeat != 0)
		{
		tile.x = Mathf.Clamp(tile.x - 1, 1, 25);		
		BaseTexTileX.Text = tile.x + string.Empty;} else {
		CurScaleX = Mathf.Clamp(CurScaleX + 1, 1, 25);		
		tile.x = (CurScaleX / 25.0f) * 10.0f + 0.6f;		
		BaseTexTileX.Text = (26 - CurScaleX) + string.Empty;
		
		if (MaterialIndex != 0)
			CurCustomBall.MainOffset.x =  -0.5f * tile.x + 0.5f;
		else
		{
			CurCustomBall.DecalOffset.x =  -0.5f * tile.x + 0.5f;
			CurCustomBall.DecalMaskOffset.x =  -0.5f * tile.x + 0.5f;
		}}
		
		if (MaterialIndex != 0)
			CurCustomBall.MainTile = tile;
		else if (repeat != 0)
			CurCustomBall.DecalRepeatTile = tile;
		else
			CurCustomBall.DecalTile = tile;
		
		CurCustomBall.UpdateUV();
	}

	/// <summary>
	/// Same as BaseTextureTileIncX on the y axis, using CurScaleY and BaseTexTileY.
	/// </summary>
	virtual public void BaseTextureTileIncY()
	{		
		if (CurCustomBall == null) return;
		
		Vector2 tile = CurCustomBall.DecalTile;
		int repeat = CurCustomBall.DecalRepeat;
		
		if (MaterialIndex != 0)
		{
			tile = CurCustomBall.MainTile;
			repeat = CurCustomBall.MainRepeat;
		}		
		else if (repeat != 0)
			tile = CurCustomBall.DecalRepeatTile;
		
		if (repeat != 0)
		{
		tile.y = Mathf.Clamp(tile.y + 1, 1, 25);		
		BaseTexTileY.Text = tile.y+ string.Empty;} else {
		CurScaleY = Mathf.Clamp(CurScaleY - 1, 1, 25);
		tile.y = (CurScaleY / 25.0f) * 10.0f + 0.6f;	
		BaseTexTileY.Text = (26 - CurScaleY) + string.Empty;
		
		if (MaterialIndex != 0)
			CurCustomBall.MainOffset.y =  -0.5f * tile.y + 0.5f;
		else
		{
			CurCustomBall.DecalOffset.y =  -0.5f * tile.y + 0.5f;
			CurCustomBall.DecalMaskOffset.y =  -0.5f * tile.y + 0.5f;
		}}
		
				
		
		
		if (MaterialIndex != 0)
			CurCustomBall.MainTile = tile;
		else if (repeat != 0)
			CurCustomBall.DecalRepeatTile = tile;
		else
			CurCustomBall.DecalTile = tile;
		
		CurCustomBall.UpdateUV();
	}

	/// <summary>
	/// Same as BaseTextureTileDecX on the y axis.
	/// </summary>
	virtual public void BaseTextureTileDecY()
	{		
		if (CurCustomBall == null) return;
		
		Vector2 tile = CurCustomBall.DecalTile;
		int repeat = CurCustomBall.DecalRepeat;
		
		if (MaterialIndex != 0)
		{
			tile = CurCustomBall.MainTile;
			repeat = CurCustomBall.MainRepeat;
		}
		else if (repeat != 0)
			tile = CurCustomBall.DecalRepeatTile;
		
		if (repeat != 0)
		{
		tile.y = Mathf.Clamp(tile.y - 1, 1, 25);	
		BaseTexTileY.Text = tile.y + string.Empty;} else {
		CurScaleY = Mathf.Clamp(CurScaleY + 1, 1, 25);
		tile.y = (CurScaleY / 25.0f) * 10.0f + 0.6f;
		
		BaseTexTileY.Text = (26 - CurScaleY) + string.Empty;
		
		if (MaterialIndex != 0)
			CurCustomBall.MainOffset.y =  -0.5f * tile.y + 0.5f;
		else
		{
			CurCustomBall.DecalOffset.y =  -0.5f * tile.y + 0.5f;
			CurCustomBall.DecalMaskOffset.y =  -0.5f * tile.y + 0.5f;
		}}
		
		if (MaterialIndex != 0)
			CurCustomBall.MainTile = tile;
		else if (repeat != 0)
			CurCustomBall.DecalRepeatTile = tile;
		else
			CurCustomBall.DecalTile = tile;
		
		CurCustomBall.UpdateUV();
	}
	
	/// <summary>
	/// Drags the current layer's offset while the mouse is held on the plane. FixedUpdate calls it
	/// before updating LastMousePos, so delta is the motion since the previous step. The first call
	/// whose ray hits the plane only sets MouseDownOnCollider and moves nothing; later calls keep
	/// moving the texture even if the cursor leaves the plane, until FixedUpdate sees the button
	/// released.
	/// </summary>
	virtual public void MoveTexture()
	{		
		Vector2 delta = Input.mousePosition - (Vector3)LastMousePos;
				
		Ray ray = UICamera.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit;
		
		// Both start from the main offset. For stickers the image offset and the mask offset are
		// each loaded only while their highlight is off, and only those are written back, so a lit
		// ImageHL leaves the image in place and a lit MaskHL leaves the mask in place.
		Vector2 offset = CurCustomBall.MainOffset;
		Vector2 maskOffset = CurCustomBall.MainOffset;
		Vector2 tile = CurCustomBall.MainTile;
		
		
		if (MaterialIndex == 0)		
			if (CurCustomBall.DecalRepeat != 0)
			{
				if (ImageHL.renderer.enabled == false)
					offset = CurCustomBall.DecalRepeatOffset;
				if (MaskHL.renderer.enabled == false)
				maskOffset = CurCustomBall.DecalRepeatMaskOffset; 				
				tile = CurCustomBall.DecalRepeatTile;
			}
			else
			{	
				if (ImageHL.renderer.enabled == false)
					offset = CurCustomBall.DecalOffset;
				if (MaskHL.renderer.enabled == false)
					maskOffset = CurCustomBall.DecalMaskOffset; 
				tile = CurCustomBall.DecalTile;
			}		
		
		if (MouseDownOnCollider == false && DisplayPlane.collider.Raycast( ray, out hit, 1000))
			MouseDownOnCollider  = true; 
		else 
		if (MouseDownOnCollider ==true)
		{		
			
			
			// The offset moves against the drag and scales with the tile, so a drag across the
			// whole screen shifts it by 1.5 times the tile: 100 pixels right on a 1000-pixel-wide
			// screen with a tile of 2 subtracts 100*2*1.5/1000 = 0.3 from offset x.
			offset.x -= delta.x * tile.x * 1.5f / Screen.width;
			offset.y -= delta.y * tile.y * 1.5f / Screen.height;
			
			maskOffset.x -= delta.x * tile.x* 1.5f / Screen.width;
			maskOffset.y -= delta.y * tile.y* 1.5f / Screen.height;
			
			
			// Write-back follows the same highlight rules as the loads above; for the main layer
			// only MainOffset changes.
			if (MaterialIndex == 0)					
			if (CurCustomBall.DecalRepeat != 0)
			{
				if (MaskHL.renderer.enabled == false)
					CurCustomBall.DecalRepeatMaskOffset = maskOffset;	
				if (ImageHL.renderer.enabled == false)
					CurCustomBall.DecalRepeatOffset = offset;
			}
			else
			{	
				if (ImageHL.renderer.enabled == false)
					CurCustomBall.DecalOffset = offset;
				if (MaskHL.renderer.enabled == false)
					CurCustomBall.DecalMaskOffset = maskOffset; 
			}
			else
			CurCustomBall.MainOffset = offset;			
		
		
		CurCustomBall.UpdateUV();
		}			
	}
	
	public SpriteText ReflectionText;
	
	public SpriteText SpecText;
	
	/// <summary>
	/// Step counters from 0 to 10 behind the spec, reflection and alpha labels, loaded by
	/// UpdateValues for the current layer.
	/// </summary>
	private int RefValue;
	private int SpecValue;
	
	public SpriteText AlphaText;
	
	private int AlphaValue;
		
	/// <summary>
	/// Five-star button arrays; InitCustomBall indexes them 0 to 4 and the lock checks use indices
	/// 3 and 4.
	/// </summary>
	public UIStateToggleBtn[] SpeedBtn;
	public UIStateToggleBtn[] SpinBtn;
	
	/// <summary>
	/// Lowers the specular step by one, stopping at 0, and stores step/10 on the layer chosen by
	/// MaterialIndex; step 6 becomes 5 and 0.5 is stored. Both reflection updates run whichever
	/// layer changed.
	/// </summary>
	virtual public void LessSpec()
	{
		SpecValue = Mathf.Clamp(SpecValue-1,  0, 10);	
		float value = SpecValue/10.0f;
		
		
		if (MaterialIndex != 0)
		CurCustomBall.MainSpec = value;
		else
		CurCustomBall.DecalSpec = value;
		
		SpecText.Text = SpecValue + string.Empty;
		
		CurCustomBall.UpdateMainReflections();
		CurCustomBall.UpdateDecalReflections();
	}
	
	/// <summary>
	/// Raises the specular step by one, stopping at 10; step 10 stores 1.0.
	/// </summary>
	virtual public void MoreSpec()
	{
		SpecValue = Mathf.Clamp(SpecValue+1,  0, 10);				
		float value = SpecValue/10.0f;
		
		
		if (MaterialIndex != 0)
		CurCustomBall.MainSpec = value;
		else
		CurCustomBall.DecalSpec = value;
		
		SpecText.Text = SpecValue + string.Empty;
		
		CurCustomBall.UpdateMainReflections();
		CurCustomBall.UpdateDecalReflections();
	}
	
	/// <summary>
	/// Lowers the reflection step as LessSpec does, storing step/10 on the current layer.
	/// </summary>
	virtual public void LessRef()
	{		
		RefValue = Mathf.Clamp(RefValue-1, 0, 10);	
		float value = RefValue/10.0f;
		if (MaterialIndex != 0)
		CurCustomBall.MainReflection = value;
		else
		CurCustomBall.DecalReflection = value;
		
		ReflectionText.Text = RefValue + string.Empty;
		
		CurCustomBall.UpdateMainReflections();
		CurCustomBall.UpdateDecalReflections();
	}
	
	/// <summary>
	/// Raises the reflection step, stopping at 10.
	/// </summary>
	virtual public void MoreRef()
	{
		RefValue = Mathf.Clamp(RefValue+1, 0, 10);	
		float value = RefValue/10.0f;
		if (MaterialIndex != 0)
		CurCustomBall.MainReflection = value;
		else
		CurCustomBall.DecalReflection = value;
		
		ReflectionText.Text = RefValue + string.Empty;
		
		CurCustomBall.UpdateMainReflections();
		CurCustomBall.UpdateDecalReflections();
	}
	
	/// <summary>
	/// Lowers the sticker alpha step. Steps 0 to 9 store step*0.05, at most 0.45, while step 10
	/// means full opacity 1.0; from 10 one press gives step 9 and alpha 0.45. Alpha always goes to
	/// the decal layer, whatever MaterialIndex is.
	/// </summary>
	virtual public void LessAlpha()
	{
		AlphaValue = Mathf.Clamp(AlphaValue - 1, 0, 10);
		float value = (AlphaValue/10.0f) * .5f;
		if (AlphaValue == 10)
		value = 1;
		CurCustomBall.DecalAlpha = value;
		AlphaText.Text = AlphaValue + string.Empty;
		CurCustomBall.UpdateDecalColor();
	}
	
	/// <summary>
	/// Raises the alpha step; from 9 it reaches 10 and alpha jumps from 0.45 to 1.
	/// </summary>
	virtual public void MoreAlpha()
	{
		AlphaValue = Mathf.Clamp(AlphaValue + 1, 0, 10);
		float value = (AlphaValue/10.0f) * .5f;
		if (AlphaValue == 10)
		value = 1;
		CurCustomBall.DecalAlpha = value;
		AlphaText.Text = AlphaValue + string.Empty;
		CurCustomBall.UpdateDecalColor();
	}
	
	/// <summary>
	/// Buys bounce for the shown ball for 1000 pins. The balance is never stored: it is purchased
	/// plus earned minus spent, so a purchase only adds the cost to "skPinsSpent". The unlock key
	/// is per ball name. Without enough pins the "Confirm_NoGP" panel is shown and nothing is
	/// spent.
	/// </summary>
	virtual public void UnlockBounce()
	{		
		int pindb = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");			
		int cost = 1000;
		
		if (pindb >= cost)
		{
			Debug.Log("Unlock speed star 5");
			int amt = PlayerPrefs.GetInt("skPinsSpent");
			PlayerPrefs.SetInt("skPinsSpent", cost + amt);
			
			PlayerPrefs.SetInt(DisplayBall.name+"BounceUnlocked", 1);
				
			// Refreshes the on-screen pin total found by object name. The regex puts a comma after
			// each digit that is followed by whole groups of three digits to the end, so 12345
			// becomes "12,345" and 1234567 becomes "1,234,567".
			SpriteText txt = GameObject.Find("GoldpinTotal_Text").GetComponent("SpriteText") as SpriteText;
			
			int diff = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
			txt.Text = System.Text.RegularExpressions.Regex.Replace(diff + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
				
			iTween.PunchScale(txt.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.5f, "ignoretimescale", true));
			
			// Sound plays only when the "SOUND" setting is nonzero.
			if (PlayerPrefs.GetInt("SOUND") != 0) audio.PlayOneShot(sfx_unlock_ball);
			
			CheckForUnlockedBounce();			
		}
		else
		{						
			OtherPanelMgr.BringInImmediate("Confirm_NoGP");
		}
	}
	
	/// <summary>
	/// Fills the spin stars below amount with state 0 and sets the rest to 1, then stores amount on
	/// the ball; SetSpin(2) on five buttons gives 0, 0, 1, 1, 1. Unlike InitCustomBall it loops
	/// over the array's actual length.
	/// </summary>
	virtual public void SetSpin(int amount)
	{
		for (int i = 0; i < SpinBtn.Length; ++i)			
			if (i < amount)
				SpinBtn[i].SetToggleState(0, true);
			else			
				SpinBtn[i].SetToggleState(1, true);		
		
		CurCustomBall.Spin = amount;
	}
	
	/// <summary>
	/// Same as SetSpin for the speed stars and the ball's Speed.
	/// </summary>
	virtual public void SetSpeed(int amount)
	{
		for (int i = 0; i < SpeedBtn.Length; ++i)			
			if (i < amount)
				SpeedBtn[i].SetToggleState(0, true);
			else			
				SpeedBtn[i].SetToggleState(1, true);		
		
		CurCustomBall.Speed = amount;
	}
	
	/// <summary>
	/// Selects speed 5, buying it first for 1500 pins when the ball's "SpeedUnlocked5" key is
	/// absent. This method does not check star 4; that order comes from CheckForUnlockedStarsSpeed
	/// turning off the star-5 pin collider while star 4 is locked. The lock visuals are refreshed
	/// at the end whatever the outcome.
	/// </summary>
	virtual public void SetSpeed5()
	{
		if (PlayerPrefs.HasKey(DisplayBall.name + "SpeedUnlocked5"))
		{
			SetSpeed(5);
		}			
		else
		{
			int pindb = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");			
			int cost = 1500;
		
			if (pindb >= cost)
			{
				Debug.Log("Unlock speed star 5");
				int amt = PlayerPrefs.GetInt("skPinsSpent");
				PlayerPrefs.SetInt("skPinsSpent", cost + amt);
			
			
				PlayerPrefs.SetInt(DisplayBall.name+"SpeedUnlocked5", 1);
			
				SpriteText txt = GameObject.Find("GoldpinTotal_Text").GetComponent("SpriteText") as SpriteText;
			
				int diff = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
				txt.Text = System.Text.RegularExpressions.Regex.Replace(diff + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			
				iTween.PunchScale(txt.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.5f, "ignoretimescale", true));
			
			
				if (PlayerPrefs.GetInt("SOUND") != 0) audio.PlayOneShot(sfx_unlock_ball);			
				SetSpeed(5);
			}
			else
			{						
				OtherPanelMgr.BringInImmediate("Confirm_NoGP");
			}
		}
		
		CheckForUnlockedStarsSpeed();
	}
	
	/// <summary>
	/// Selects speed 4, buying it first for 1000 pins if needed; a successful purchase also makes
	/// star 5 buyable once the lock visuals refresh.
	/// </summary>
	virtual public void SetSpeed4()
	{
		if (PlayerPrefs.HasKey(DisplayBall.name + "SpeedUnlocked4"))
		{
			SetSpeed(4);
		}			
		else
		{
			int pindb = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");			
			int cost = 1000;
		
			if (pindb >= cost)
			{
				Debug.Log("Unlock speed star 4");
				int amt = PlayerPrefs.GetInt("skPinsSpent");
				PlayerPrefs.SetInt("skPinsSpent", cost + amt);
			
			
				PlayerPrefs.SetInt(DisplayBall.name+"SpeedUnlocked4", 1);
			
				SpriteText txt = GameObject.Find("GoldpinTotal_Text").GetComponent("SpriteText") as SpriteText;
			
				int diff = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
				txt.Text = System.Text.RegularExpressions.Regex.Replace(diff + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			
				iTween.PunchScale(txt.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.5f, "ignoretimescale", true));
			
			
				if (PlayerPrefs.GetInt("SOUND") != 0) audio.PlayOneShot(sfx_unlock_ball);
			
				SetSpeed(4);
			}
			else
			{						
				OtherPanelMgr.BringInImmediate("Confirm_NoGP");
			}
		}
		
		CheckForUnlockedStarsSpeed();
	}
		
	/// <summary>
	/// Speeds 1 to 3 have no lock and are set directly.
	/// </summary>
	virtual public void SetSpeed3()
	{
		SetSpeed(3);
	}
	
	virtual public void SetSpeed2()
	{
		SetSpeed(2);
	}
	
	virtual public void SetSpeed1()
	{
		SetSpeed(1);
	}
	
	/// <summary>
	/// Spin counterpart of SetSpeed5: 1500 pins for the "SpinUnlocked5" key, with the same balance
	/// rule.
	/// </summary>
	virtual public void SetSpin5()
	{		
		if (PlayerPrefs.HasKey(DisplayBall.name + "SpinUnlocked5"))
		{
			SetSpin(5);
		}			
		else
		{
			int pindb = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");			
			int cost = 1500;
		
			if (pindb >= cost)
			{
				Debug.Log("Unlock speed star 5");
				int amt = PlayerPrefs.GetInt("skPinsSpent");
				PlayerPrefs.SetInt("skPinsSpent", cost + amt);
			
			
				PlayerPrefs.SetInt(DisplayBall.name+"SpinUnlocked5", 1);
			
				SpriteText txt = GameObject.Find("GoldpinTotal_Text").GetComponent("SpriteText") as SpriteText;
			
				int diff = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
				txt.Text = System.Text.RegularExpressions.Regex.Replace(diff + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			
				iTween.PunchScale(txt.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.5f, "ignoretimescale", true));
			
				SetSpin(5);
				if (PlayerPrefs.GetInt("SOUND") != 0) audio.PlayOneShot(sfx_unlock_ball);
				
			}
			else
			{						
				OtherPanelMgr.BringInImmediate("Confirm_NoGP");
			}
		}
		
		CheckForUnlockedStarsSpin();
	}
	
	/// <summary>
	/// Spin counterpart of SetSpeed4, for 1000 pins.
	/// </summary>
	virtual public void SetSpin4()
	{
		if (PlayerPrefs.HasKey(DisplayBall.name + "SpinUnlocked4"))
		{
			SetSpin(4);
		}			
		else
		{
			int pindb = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");			
			int cost = 1000;
		
			if (pindb >= cost)
			{
				Debug.Log("Unlock speed star 4");
				int amt = PlayerPrefs.GetInt("skPinsSpent");
				PlayerPrefs.SetInt("skPinsSpent", cost + amt);
			
			
				PlayerPrefs.SetInt(DisplayBall.name+"SpinUnlocked4", 1);
			
				SpriteText txt = GameObject.Find("GoldpinTotal_Text").GetComponent("SpriteText") as SpriteText;
			
				int diff = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
				txt.Text = System.Text.RegularExpressions.Regex.Replace(diff + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			
				iTween.PunchScale(txt.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.5f, "ignoretimescale", true));
			
			
				if (PlayerPrefs.GetInt("SOUND") != 0) audio.PlayOneShot(sfx_unlock_ball);
				SetSpin(4);
			}
			else
			{						
				OtherPanelMgr.BringInImmediate("Confirm_NoGP");
			}
		}
		
		CheckForUnlockedStarsSpin();
	}
		
	/// <summary>
	/// Spins 1 to 3 have no lock.
	/// </summary>
	virtual public void SetSpin3()
	{
		SetSpin(3);
	}
	
	virtual public void SetSpin2()
	{
		SetSpin(2);
	}
	
	virtual public void SetSpin1()
	{
		SetSpin(1);
	}
	
	public GameObject MainColorPicker;	
	
	/// <summary>
	/// Picks a colour where the cursor ray hits the picker, sampling at the hit's texture
	/// coordinate from whichever palette the picker shows, so toggling grayscale changes both the
	/// look and the sampled values. GetPixelBilinear needs both palette textures to be readable. A
	/// ray that misses leaves everything unchanged. The colour goes to the swatch and to the
	/// current layer, which is updated at once.
	/// </summary>
	virtual public void BaseColor()
	{
		if (ZoomedIn) return; // no color picking while zoomed in
		
		Ray ray = UICamera.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit;		
		
		Color newColor = ChosenColor.renderer.material.color;
				
		if (MainColorPicker.collider.Raycast( ray, out hit, 1000))
		{
						
			if ( MainColorPicker.renderer.material.mainTexture == ColorSpectrum)
				newColor = ColorSpectrum.GetPixelBilinear(hit.textureCoord.x, hit.textureCoord.y);
			else
				newColor = GraySpectrum.GetPixelBilinear(hit.textureCoord.x, hit.textureCoord.y);
			
			ChosenColor.renderer.material.color = newColor;
			
			if (MaterialIndex != 0)
			{
				CurCustomBall.MainColor = newColor;		
				CurCustomBall.UpdateMainColor();
			}
			else
			{
				CurCustomBall.DecalColor = newColor;
				CurCustomBall.UpdateDecalColor();
			}
		}		
	}
	
	/// <summary>
	/// Resets the current layer's colour: the main layer becomes gray when its texture is "None"
	/// and white otherwise; a sticker always becomes white.
	/// </summary>
	virtual public void ResetColor()
	{
		if (MaterialIndex != 0)
		{			
			if (CurCustomBall.MainTex == "None")
				CurCustomBall.MainColor = Color.gray;
			else
				CurCustomBall.MainColor = Color.white;
			
			ChosenColor.renderer.material.color = CurCustomBall.MainColor;			
			CurCustomBall.UpdateMainColor();
		}
		else
		{
			CurCustomBall.DecalColor = Color.white;
			ChosenColor.renderer.material.color = Color.white;				
			CurCustomBall.UpdateDecalColor();
		}
	}
	
	
	/// <summary>
	/// Swaps the picker between the colour and gray palettes; the label names the palette the next
	/// press will switch to.
	/// </summary>
	virtual public void BaseToggleGrayScale()
	{
		if ( MainColorPicker.renderer.material.mainTexture == ColorSpectrum)
		{
			MainColorPicker.renderer.material.mainTexture = GraySpectrum;
			GrayscaleBtn.Text = "Color";
		}
		else
		{
			MainColorPicker.renderer.material.mainTexture = ColorSpectrum;
			GrayscaleBtn.Text = "Grayscale";
		}
	}
	
	/// <summary>
	/// Polls the mouse each physics step. Nothing happens while the quit dialog is open. Releasing
	/// the button clears both drag flags, ending any texture drag. While the colour picker is
	/// visible, a ball exists and no help is shown, holding the button picks colours continuously.
	/// While the plane is visible, MoveTexture runs before LastMousePos is updated; on the first
	/// held step MouseDown can still be false, so a drag starts one step later.
	/// </summary>
	virtual public void FixedUpdate()
	{		
		if (QuitDialog.active)
			return;
			
		if (Input.GetMouseButton(0) == false)
		{			
			MouseDown = false;			
			MouseDownOnCollider = false;
		}
		
		// Keeps the ball's name in step with the field every step, not only on commit.
		if (CurCustomBall && NameInputField)
			CurCustomBall.CustomName = NameInputField.Text;
		
		if (MainColorPicker.renderer.isVisible && DisplayBall != null && HelpScreen == false)
		{
			if (Input.GetMouseButton(0)) 
				MouseDown = true;
			
			if (MouseDown)
				BaseColor();
		}
		
		if (DisplayPlane.renderer.isVisible && DisplayBall != null)
		{			
			if (MouseDown == true)
				MoveTexture();
			
			if (Input.GetMouseButton(0))
			{
				MouseDown = true;
				LastMousePos = Input.mousePosition;
			}
			else
				MouseDown = false;
			
		}		
	}
	
	/// <summary>
	/// Resets the zoom toggle, parks its group at x -1000, and tweens the ball parent from where
	/// SetDisplayBall left it to the current centre world x over one second.
	/// </summary>
	virtual public void MoveBallIn()
	{	
		ZoomToggle.SetToggleState(0);
		ZoomToggleGroup.transform.localPosition = new Vector3(-1000, ZoomToggleGroup.transform.localPosition.y, ZoomToggleGroup.transform.localPosition.z);
		
		FindCenterPoint();
		iTween.MoveTo(DisplayBallParent, iTween.Hash("x", CenterBallPoint.x, "easetype", "easeOutSin","time", 1.0f));
	}

	/// <summary>
	/// Dismisses the current editor panel if there is one, restores the in-game options and moves
	/// their panel manager back when present, turns off the display ball's particles, and hands
	/// control back through Menu.ForcePanel.
	/// </summary>
	virtual public void HidePanels()
	{				
		if (PanelMgr.CurrentPanel)
			PanelMgr.Dismiss();
		
		if (InGameOptions)
		{
			InGameOptions.SetActiveRecursively(true);
			OtherPanelMgr.MoveBack();
		}
		
		DisplayBall.BroadcastMessage("ParticlesTurnOff", SendMessageOptions.DontRequireReceiver);
		
		Menu.ForcePanel();
	}
	
	virtual public void BringInGameOptions()
	{
		if (InGameOptions)
			InGameOptions.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Switches editing to the background layer while zoomed, without saving and without changing
	/// CurrentPanel, so the next zoom out restores the layer from CurrentPanel.
	/// </summary>
	virtual public void BringInTextureZoom()
	{
		MaterialIndex = 1;
				
		ZoomHL.transform.localPosition = ZoomTexture.transform.localPosition;
		float z = ZoomHL.transform.localPosition.z + 5;
		ZoomHL.transform.localPosition = new Vector3(ZoomHL.transform.localPosition.x, ZoomHL.transform.localPosition.y, z);
		
		AlphaProp.transform.localPosition = new Vector3(1000, AlphaProp.transform.localPosition.y, AlphaProp.transform.localPosition.z);		
		MaskOptions.transform.localPosition = new Vector3(1000, MaskOptions.transform.localPosition.y, MaskOptions.transform.localPosition.z);
		
		ReflectionHelpBtn.panel = "Custom_mirrorBGHelp";
	}
	
	/// <summary>
	/// Opens the background tab: saves the ball first, sets MaterialIndex 1 and CurrentPanel, hides
	/// the sticker-only controls at x 1000, and moves HighLight onto the background button (5 lower
	/// in z) and ZoomHL onto the texture zoom button (5 higher). An empty PurchaseMode makes Remove
	/// and UpdateHLIcon act on no catalogue until a page is opened.
	/// </summary>
	virtual public void BringInTexture()
	{		
		CurCustomBall.SaveCustomBall();
		
		TitleText.Text = "Background";
		
		MaterialIndex = 1;
		
		PurchaseMode = string.Empty;
		
		CurrentPanel = "Custom_Tab_bg";
		
		AlphaProp.transform.localPosition = new Vector3(1000, AlphaProp.transform.localPosition.y, AlphaProp.transform.localPosition.z);		
		MaskOptions.transform.localPosition = new Vector3(1000, MaskOptions.transform.localPosition.y, MaskOptions.transform.localPosition.z);
		
		UnlockTagText.Text = string.Empty;
		
		DisableTextureButtons();		
		
		
		UICover.SetActiveRecursively(false);
		
		HighLight.transform.localPosition = BgBtn.transform.localPosition;
		float z2 = HighLight.transform.localPosition.z - 5;
		HighLight.transform.localPosition = new Vector3(HighLight.transform.localPosition.x, HighLight.transform.localPosition.y, z2);
		
		ZoomHL.transform.localPosition = ZoomTexture.transform.localPosition;
		float z = ZoomHL.transform.localPosition.z + 5;
		ZoomHL.transform.localPosition = new Vector3(ZoomHL.transform.localPosition.x, ZoomHL.transform.localPosition.y, z);
		
		ReflectionHelpBtn.panel = "Custom_mirrorBGHelp";		
	}
	
	/// <summary>
	/// Sticker counterpart of BringInTextureZoom: shows the alpha and mask controls at x 0 and
	/// moves ZoomHL onto the decal zoom button.
	/// </summary>
	virtual public void BringInOverlayZoom()
	{
		MaterialIndex = 0;
		
		UnlockTagText.Text = string.Empty;
		
		AlphaProp.transform.localPosition = new Vector3(0, AlphaProp.transform.localPosition.y, AlphaProp.transform.localPosition.z);
		MaskOptions.transform.localPosition = new Vector3(0, MaskOptions.transform.localPosition.y, MaskOptions.transform.localPosition.z);
		
		ZoomHL.transform.localPosition = ZoomDecal.transform.localPosition;
		float z = ZoomHL.transform.localPosition.z + 5;
		ZoomHL.transform.localPosition = new Vector3(ZoomHL.transform.localPosition.x, ZoomHL.transform.localPosition.y, z);
		
		ReflectionHelpBtn.panel = "Custom_mirrorHelp";
	}
			
	/// <summary>
	/// Sticker counterpart of BringInTexture: saves, sets MaterialIndex 0 and CurrentPanel
	/// "Custom_Tab_decal", shows the alpha and mask controls, and moves both highlights onto the
	/// sticker buttons.
	/// </summary>
	virtual public void BringInOverlay()
	{			
		UnlockTagText.Text = string.Empty;		
		CurCustomBall.SaveCustomBall();
		
		PurchaseMode = string.Empty;
		
		TitleText.Text = "Stickers";
		
		AlphaProp.transform.localPosition = new Vector3(0, AlphaProp.transform.localPosition.y, AlphaProp.transform.localPosition.z);
		MaskOptions.transform.localPosition = new Vector3(0, MaskOptions.transform.localPosition.y, MaskOptions.transform.localPosition.z);
		
		MaterialIndex = 0;
		
		CurrentPanel = "Custom_Tab_decal";
				
		DisableTextureButtons();
		
		HighLight.transform.localPosition = DecalBtn.transform.localPosition;
		float z2 = HighLight.transform.localPosition.z - 5;
		HighLight.transform.localPosition = new Vector3(HighLight.transform.localPosition.x, HighLight.transform.localPosition.y, z2);		
		
		ZoomHL.transform.localPosition = ZoomDecal.transform.localPosition;
		float z = ZoomHL.transform.localPosition.z + 5;
		ZoomHL.transform.localPosition = new Vector3(ZoomHL.transform.localPosition.x, ZoomHL.transform.localPosition.y, z);
		
		ReflectionHelpBtn.panel = "Custom_mirrorHelp";
	}
	
	/// <summary>
	/// Saves, switches to the ball view and records the sub-menu for the stars panel.
	/// </summary>
	virtual public void BringInStar()
	{				
		CurCustomBall.SaveCustomBall();		
		SetToBall();
		
		BringInSubmenu();
	}
	
	/// <summary>
	/// Records the panel current at this moment so BringInSubMenuLast can return to it; with no
	/// current panel the previous name is kept. EditMode then covers the controls and reloads the
	/// values.
	/// </summary>
	virtual public void BringInSubmenu()
	{
		if (PanelMgr.CurrentPanel)
		CurrentSubMenuPanel = PanelMgr.CurrentPanel.name;
		
		EditMode();
	}
	
	/// <summary>
	/// Start index of the shown page in each catalogue, stepped by 4 through NextPage and PrevPage;
	/// each catalogue keeps its own, so reopening a page returns to where it was.
	/// </summary>
	public int CurrentBlingPos;
	public int CurrentFXPos;
	public int CurrentTexturePos;
	
	/// <summary>
	/// Opens the FX page from the ball view; bling items are deactivated first and BringInFXPage
	/// clears the rest.
	/// </summary>
	virtual public void BringInfx()
	{
		
		SetToBall();
		if(BlingPrefabs != null)
		{
			for(int i = 0; i < BlingPrefabs.Length; i++)
			{
				BlingPrefabs[i].SetActiveRecursively(false);
			}
		}
		BringInFXPage();
		
		BringInSubmenu();			
	}
	
	/// <summary>
	/// Opens the bling page from the ball view and records the sub-menu.
	/// </summary>
	virtual public void BringInBling()
	{				
		SetToBall();			
		BringInBlingPage();
		BringInSubmenu();
	}
	
	virtual public void OnDisable() {
	}
	
	/// <summary>
	/// Which catalogue the four page icons act on: "Texture", "Decal", "Mask", "FX" or "Bling". The
	/// tab openers set it to empty, and then SelectIcon picks nothing, Remove only saves, and
	/// UpdateHLIcon hides the icon highlight.
	/// </summary>
	public string PurchaseMode = "Texture";
	
	/// <summary>
	/// Handles an image chosen from the camera or album. It first closes the dialog and
	/// unsubscribes, so later chooser events no longer reach it. The static CurrentContext is set
	/// to this ball before any loading coroutine starts.
	/// </summary>
	virtual public void imagePickerChoseImage(string imagePath) {
		CloseAndroidLibraryDialog();
		Debug.Log("ImagePicker: " + imagePath);
		CustomBall.CurrentContext = CurCustomBall;
		if (this.MaterialIndex != 0)
		{
			// Resource 0 marks a photo layer, which CheckForNoDecal and DisableTextureButtons
			// never treat as empty; the colour goes to white and the tile and offset are reset.
			CurCustomBall.MainResource = 0;
			CurCustomBall.MainColor = Color.white;
			ResetDecal();
			// Each of the six custom balls has its own slot: BowlingBall_Custom1 stores the path
			// under "TextureSlot_0" and loads slot 1, up to Custom6 with "TextureSlot_5" and slot
			// 6. Any other ball ID stores no path and starts no load, but its layer is still
			// marked as a photo and saved.
			if(CurCustomBall.BallID == "BowlingBall_Custom1")
			{
				PlayerPrefs.SetString("TextureSlot_0", imagePath);
				StartCoroutine(CustomBall.LoadCamTexture(CurCustomBall, 1));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom2")
			{
				PlayerPrefs.SetString("TextureSlot_1", imagePath);
				StartCoroutine(CustomBall.LoadCamTexture(CurCustomBall, 2));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom3")
			{
				PlayerPrefs.SetString("TextureSlot_2", imagePath);
				StartCoroutine(CustomBall.LoadCamTexture(CurCustomBall, 3));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom4")
			{
				PlayerPrefs.SetString("TextureSlot_3", imagePath);
				StartCoroutine(CustomBall.LoadCamTexture(CurCustomBall, 4));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom5")
			{
				PlayerPrefs.SetString("TextureSlot_4", imagePath);
				StartCoroutine(CustomBall.LoadCamTexture(CurCustomBall, 5));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom6")
			{
				PlayerPrefs.SetString("TextureSlot_5", imagePath);
				StartCoroutine(CustomBall.LoadCamTexture(CurCustomBall, 6));
			}
			// The mask button's collider is switched off for a photo layer; Remove turns it back
			// on.
			MaskTextureBtn.collider.enabled = false; 	
	 		CurCustomBall.SaveCustomBall();
		}
		else
		{
			// Sticker path: the sticker texture and mask are set to fixed resource paths before
			// the photo loads, and the slots follow the same Custom1..6 to 0..5 and 1..6 mapping
			// under "DecalSlot_".
			CurCustomBall.DecalResource = 0;
			CurCustomBall.DecalColor = Color.white;
			CurCustomBall.DecalTex = "Items/Decals/Decal_None";
			CurCustomBall.DecalMask = "Items/Decals/Decal_2";
			ResetDecal();
			
			if(CurCustomBall.BallID == "BowlingBall_Custom1")
			{
				PlayerPrefs.SetString("DecalSlot_0", imagePath);
				StartCoroutine(CustomBall.LoadCamDecal(CurCustomBall, 1));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom2")
			{
				PlayerPrefs.SetString("DecalSlot_1", imagePath);
				StartCoroutine(CustomBall.LoadCamDecal(CurCustomBall, 2));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom3")
			{
				PlayerPrefs.SetString("DecalSlot_2", imagePath);
				StartCoroutine(CustomBall.LoadCamDecal(CurCustomBall, 3));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom4")
			{
				PlayerPrefs.SetString("DecalSlot_3", imagePath);
				StartCoroutine(CustomBall.LoadCamDecal(CurCustomBall, 4));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom5")
			{
				PlayerPrefs.SetString("DecalSlot_4", imagePath);
				StartCoroutine(CustomBall.LoadCamDecal(CurCustomBall, 5));
			}
			else if(CurCustomBall.BallID == "BowlingBall_Custom6")
			{
				PlayerPrefs.SetString("DecalSlot_5", imagePath);
				StartCoroutine(CustomBall.LoadCamDecal(CurCustomBall, 6));
			}
			MaskBtn.collider.enabled = false; 
			CurCustomBall.SaveCustomBall();
		}
	}
		
	/// <summary>
	/// Subscribes the image handler to both chooser events and shows the choice dialog. Each call
	/// adds the handler again, so every call should be matched by CloseAndroidLibraryDialog, which
	/// removes both.
	/// </summary>
	virtual public void CustomTexture() {		
		EtceteraAndroidManager.photoChooserSucceededEvent += imagePickerChoseImage;
		EtceteraAndroidManager.albumChooserSucceededEvent += imagePickerChoseImage;
		AndroidLibraryDialog.SetActiveRecursively(true);
		Debug.Log("CustomeTexture");
		
		CloseDecalDialog();
	}
	
	virtual public void CloseAndroidLibraryDialog() {
		EtceteraAndroidManager.photoChooserSucceededEvent -= imagePickerChoseImage;
		EtceteraAndroidManager.albumChooserSucceededEvent -= imagePickerChoseImage;
		AndroidLibraryDialog.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Asks the platform for a 256 by 256 photo; the file name includes the ball ID and
	/// MaterialIndex, so each ball and layer saves to its own file.
	/// </summary>
	virtual public void AndroidPhoto() {
		 EtceteraAndroid.promptToTakePhoto(256, 256, "Gutterball" + CurCustomBall.BallID + MaterialIndex + ".jpg");
	}
	
	/// <summary>
	/// Same request for a picture from the album.
	/// </summary>
	virtual public void AndroidLibrary() {
		EtceteraAndroid.promptForPictureFromAlbum(256, 256, "Gutterball" + CurCustomBall.BallID + MaterialIndex + ".jpg");
	}
	
	/// <summary>
	/// Deactivates every catalogue item; all four arrays must exist, so this needs both Awake and
	/// Start to have run.
	/// </summary>
	virtual public void DisableAllItems()
	{
		for (int i = 0; i < TexturePrefabs.Length; ++i)
			TexturePrefabs[i].SetActiveRecursively(false);
		
		for (int i = 0; i < FXPrefabs.Length; ++i)
			FXPrefabs[i].SetActiveRecursively(false);		

		for (int i = 0; i < BlingPrefabs.Length; ++i)
			BlingPrefabs[i].SetActiveRecursively(false);	
			
		for (int i = 0; i < DecalPrefabs.Length; ++i)			
			DecalPrefabs[i].SetActiveRecursively(false);		
	}
	
	// Texture
	virtual public void BringInTexturePage()
	{		
		if (ZoomedIn)
			ForceZoomOut();
		
		DisableAllItems();
		
		DisableButtons();
				
		CurPrefab = TexturePrefabs;
		PurchaseMode = "Texture"; 
		MaterialIndex = 1;
	
		CloseDecalDialog(); // so the dialog doesn't reopen when accepting unlock		
		
		HidePageIcons();		
						
		HelpBtn.panel = "Custom_Tab_bgHelp";
		
		UpdatePage(CurrentTexturePos);		
		UpdateLockIcons();	
		UpdateIcons();
	}
	
	// Decal
	virtual public void BringInDecalPage()
	{
		if (ZoomedIn)
			ForceZoomOut();
		
		DisableAllItems();
		
		DisableButtons();
				
		CurPrefab = DecalPrefabs;
		PurchaseMode = "Decal";
		MaterialIndex = 0;
		
		CloseDecalDialog(); // so the dialog doesn't reopen when accepting unlock
		
		HidePageIcons();
			
		HelpBtn.panel = "Custom_Tab_decalHelp";
		
		UpdatePage(CurrentDecalPos);
		UpdateLockIcons();
		
		UpdateIcons();
	}

	// Mask
	virtual public void BringInMaskPage()
	{
		CurCustomBall.SaveCustomBall();
		
		DisableAllItems();
		BringInSubmenu();
		
		DisableButtons();

		CurPrefab = DecalPrefabs;
		PurchaseMode = "Mask";
		MaterialIndex = 0;
			
		HidePageIcons();
		
		HelpBtn.panel = "Custom_MaskHelp";
		
		UpdatePage(CurrentMaskPos);
		UpdateLockIcons();
		
		UpdateIcons();
	}

	/// <summary>
	/// Opens the FX catalogue after saving; it does not call DisableButtons itself and hides only
	/// the purchase button. MaterialIndex is set to 0.
	/// </summary>
	virtual public void BringInFXPage()
	{				
		CurCustomBall.SaveCustomBall();
		
		DisableAllItems();
		
		PurchaseBtn.gameObject.SetActiveRecursively(false);				
		CurPrefab = FXPrefabs;
		PurchaseMode = "FX";
		HelpBtn.panel = "Custom_fxHelp";
		
		MaterialIndex = 0;
			
		HidePageIcons();
		
		UpdatePage(CurrentFXPos);
		UpdateLockIcons();
		
		UpdateIcons();
	}
	
	/// <summary>
	/// Bling counterpart of BringInFXPage, paging through UpdatePageBling.
	/// </summary>
	virtual public void BringInBlingPage()
	{
		CurCustomBall.SaveCustomBall();
		
		DisableAllItems();
		
		PurchaseBtn.gameObject.SetActiveRecursively(false);
				
		CurPrefab = BlingPrefabs;
		PurchaseMode = "Bling";
		
		MaterialIndex = 0;
			
		HidePageIcons();
		
		HelpBtn.panel = "Custom_blingHelp";
		
		UpdatePageBling(CurrentBlingPos);		
		UpdateLockIcons();	
		
		UpdateIcons();
	}
	
	/// <summary>
	/// Covers the controls and reloads the current layer's values.
	/// </summary>
	virtual public void EditMode()
	{
		DisableButtons();
		UpdateValues();
	}

		
	// Loads Texture
	public GameObject[] TexturePrefabs;
	
	
	/// <summary>
	/// Counts consecutive keys "TexItem_1", "TexItem_2" and so on, stopping at the first gap: with
	/// keys 1, 2, 3 and 5 the loop ends at 4 and the decrement leaves 3, so item 5 is not listed.
	/// No keys give an empty catalogue. Each item is a TexturePrefab instance named after its key,
	/// which is how UpdatePage and the Pick methods find its "_Value" path, "_Cost" and purchase
	/// keys.
	/// </summary>
	virtual public void LoadTextures()
	{
		int i = 0;
	
		int count = 1;
		
		for (; PlayerPrefs.HasKey("TexItem_" + count); count++){ }
		count--;

		TexturePrefabs = new GameObject[count];
		
		
		for (i = 0; i < count; i++)
		{
			string load = TexturePrefab;
			
			TexturePrefabs[i] = Instantiate(Resources.Load(load, typeof(GameObject))) as GameObject;
			TexturePrefabs[i].SetActiveRecursively(false);		
			TexturePrefabs[i].name = "TexItem_" + (i+1);
			TexturePrefabs[i].renderer.material.mainTexture = Resources.Load(PlayerPrefs.GetString("TexItem_" + (i+1) + "_Value")) as Texture2D;
			
		}
		
	}

	// Loads FX		
	public GameObject[] FXPrefabs;
	
	/// <summary>
	/// Same key counting for "FXItem_"; the items are TexturePrefab instances with their renderers
	/// off, and the visible previews come from CustomIcons in UpdateFXIcons.
	/// </summary>
	virtual public void LoadFX()
	{
		int i = 0;

		int count = 1;
		
		for (; PlayerPrefs.HasKey("FXItem_" + count); count++){ }
		count--;

		FXPrefabs = new GameObject[count];	
		
		
		for (i = 0; i < count; i++)
		{
			string load = TexturePrefab;
			
			FXPrefabs[i] = Instantiate(Resources.Load(load, typeof(GameObject))) as GameObject;
			FXPrefabs[i].gameObject.SetActiveRecursively(false);		
			FXPrefabs[i].name = "FXItem_" + (i+1);
			FXPrefabs[i].gameObject.renderer.enabled = false;			
		}
		
	}
		
	
	public GameObject[] FXCustomBall; // for generic
	
	// Bling
	
	public GameObject[] BlingPrefabs;
	
	/// <summary>
	/// Same counting for "BlingItem_", with previews from UpdateBlingIcons.
	/// </summary>
	virtual public void LoadBling()
	{
		int i = 0;

		int count = 1;
		
		for (; PlayerPrefs.HasKey("BlingItem_" + count); count++){ }
		count--;

		BlingPrefabs = new GameObject[count];	
		
		for (i = 0; i < count; i++)
		{
			string load = TexturePrefab;
			
			BlingPrefabs[i] = Instantiate(Resources.Load(load, typeof(GameObject))) as GameObject;
			BlingPrefabs[i].SetActiveRecursively(false);		
			BlingPrefabs[i].name = "BlingItem_" + (i+1);
			BlingPrefabs[i].renderer.enabled = false;
		}
		
	}
	
	// Loads Decals
	public int CurrentDecalPos;
	public int CurrentMaskPos;
	
	
	public string DecalPrefab;
	public string NonePrefab;
 	public GameObject[] DecalPrefabs;
	 
	/// <summary>
	/// Same counting for "DecalItem_" using DecalPrefab instances. The texture is loaded from each
	/// item's "_Value" path except for "Items/Decals/Decal_None", which keeps the prefab's own
	/// texture.
	/// </summary>
	virtual public void LoadDecals()
	{
		int i = 0;
	
		int count = 1;
		for (; PlayerPrefs.HasKey("DecalItem_" + count); count++){ }
		count--;
		
		DecalPrefabs = new GameObject[count];	
		
		for (i = 0; i < count; i++)
		{
			string load = DecalPrefab;
			
			DecalPrefabs[i] = Instantiate(Resources.Load(load, typeof(GameObject))) as GameObject;
			DecalPrefabs[i].SetActiveRecursively(false);		
			DecalPrefabs[i].name = "DecalItem_" + (i + 1);
			
			if (PlayerPrefs.GetString("DecalItem_" + (i + 1) + "_Value") != "Items/Decals/Decal_None")
				DecalPrefabs[i].renderer.material.mainTexture = Resources.Load(PlayerPrefs.GetString("DecalItem_" + (i + 1) + "_Value")) as Texture2D;
		}
	}

	// Icons

	public GameObject[] CircleIcons;
	public GameObject[] LockIcons;
	public GameObject[] PageIcons;
	
	/// <summary>
	/// Preview balls shown in the four slots on FX and bling pages.
	/// </summary>
	public CustomBall[] CustomIcons;
	public GameObject[] CurPrefab; // current page
	
	public string NoneTexturePrefab = "Items/Textures/None";
	public string TexturePrefab = "Items/Textures/TexturePrefab";
	public string FXPrefab;
	
	// global pick
	virtual public void PickTexture(int index)
	{		
		string texname;
		texname = PlayerPrefs.GetString(PageIcons[index].name + "_Value");		
		
		if (CurCustomBall.MainTex != texname)
		{
		CurCustomBall.MainResource = 1; 		
		CurCustomBall.MainTex = texname;						
		CurCustomBall.MainColor = Color.white;
		
		
		CurCustomBall.UpdateMainTexture();
		CurCustomBall.UpdateMainColor();
		
		UpdateHLIcon();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		DisableTextureButtons();
		}
	}
	
	/// <summary>
	/// Applies a sticker: DecalResource is set to 1 even when the texture is unchanged, while the
	/// texture, the matching mask, the default placement and the highlight change only for a new
	/// choice. The mask buttons are refreshed either way.
	/// </summary>
	virtual public void PickDecal(int index)
	{						
		string texname;
		texname = PlayerPrefs.GetString(PageIcons[index].name + "_Value");		
		
		CurCustomBall.DecalResource = 1;
		
		if (CurCustomBall.DecalTex != texname)
		{
		CurCustomBall.DecalTex = texname;		  
		CurCustomBall.DecalMask = texname;
		
		ResetDecal();
		UpdateDisplayBall();
		
		UpdateHLIcon();			
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		}
		
		DisableTextureButtons();
	}
	
	/// <summary>
	/// Changes only the sticker's mask, leaving its image and placement alone.
	/// </summary>
	virtual public void PickMask(int index)
	{						
		string texname;
		texname = PlayerPrefs.GetString(PageIcons[index].name + "_Value");		
		
		if (texname != CurCustomBall.DecalMask)
		{
		CurCustomBall.DecalMask = texname;		  
		
		UpdateDisplayBall();
		
		UpdateHLIcon();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		}
	}
	
	/// <summary>
	/// Applies an effect and re-sends the scaling messages so it matches the enlarged display ball.
	/// </summary>
	virtual public void PickFX(int index)
	{
		string texname;
		texname = PlayerPrefs.GetString(PageIcons[index].name + "_Value");
		
		if (texname != CurCustomBall.FX)
		{
			CurCustomBall.FX = texname;
			CurCustomBall.UpdateFX();
			DisplayBall.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);
			DisplayBall.BroadcastMessage("ScaleParticles", 6.5f, SendMessageOptions.DontRequireReceiver);
			UpdateHLIcon();
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	/// <summary>
	/// Applies bling, scaled with ScaleBling and restarted on the idle animation.
	/// </summary>
	virtual public void PickBling(int index)
	{
		string texname;
		texname = PlayerPrefs.GetString(PageIcons[index].name + "_Value");
			
		if (texname != CurCustomBall.Bling)
		{
			CurCustomBall.Bling = texname;
			CurCustomBall.UpdateBling();
			DisplayBall.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);
			DisplayBall.BroadcastMessage("ScaleBling", 6.5f, SendMessageOptions.DontRequireReceiver);
			DisplayBall.SendMessage("Play", "idle", SendMessageOptions.DontRequireReceiver);
			
			UpdateHLIcon();
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	
	virtual public void UpdateDisplayBall()
	{		
		CurCustomBall.UpdateCustomBallNoExtra();
	}
	
	/// <summary>
	/// Moves the icon highlight onto the first of the four slots whose item path equals the ball's
	/// current value for PurchaseMode, and stops there. If no slot matches, the last pass leaves it
	/// hidden.
	/// </summary>
	virtual public void UpdateHLIcon()
	{
		for (int i = 0; i < 4; ++i)
		{
			string path = PlayerPrefs.GetString(PageIcons[i].name + "_Value");
			
			bool highlight = false;
			
			if (PurchaseMode == "Texture" && path == CurCustomBall.MainTex)
				highlight = true;
			else if (PurchaseMode == "Decal" && path == CurCustomBall.DecalTex)
				highlight = true;
			else if (PurchaseMode == "Mask" && path == CurCustomBall.DecalMask)
				highlight = true;
			else if (PurchaseMode == "FX" && path == CurCustomBall.FX)
				highlight = true;
			else if (PurchaseMode == "Bling" && path == CurCustomBall.Bling)
				highlight = true;
			
			
			if (highlight)
			{
				IconHL.renderer.enabled = true;
				IconHL.transform.localPosition = PageIcons[i].transform.localPosition;
				float z3 = IconHL.transform.localPosition.z + 5;
				IconHL.transform.localPosition = new Vector3(IconHL.transform.localPosition.x, IconHL.transform.localPosition.y, z3);
				break;
			}
			else
				IconHL.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// An item counts as unlocked when its cost is 0 or less (a missing cost key reads as 0), its
	/// "Purchased" key exists, or the item its unlock tag points to has been bought. Costs are
	/// stored as floats and truncated.
	/// </summary>
	virtual public void UpdateLockIcons()
	{
		
		for (int i = 0; i < 4; ++i)
		{
			bool check = false;
			int cost = (int)PlayerPrefs.GetFloat(PageIcons[i].name + "_Cost");
			string name = PageIcons[i].name;
			
			if (cost <= 0 || PlayerPrefs.HasKey(name + "Purchased") || CheckUnlockTag(name))
				check = true;
			
			
			if (check)
			{
				LockIcons[i].renderer.enabled = false;
			}
			else
			{
				LockIcons[i].renderer.enabled = true;			
			}
			
		}
		
		UpdateHLIcon();
		
	}
		
	/// <summary>
	/// Only FX and bling pages show live previews; other modes switch them off.
	/// </summary>
	virtual public void UpdateIcons()
	{		
		if (PurchaseMode == "FX")
			UpdateFXIcons();
		else if (PurchaseMode == "Bling")
			UpdateBlingIcons();
		else
			TurnOffPreview();
	}
	
	/// <summary>
	/// Clears bling and FX on each preview ball before deactivating it, so no effect stays on it
	/// for the next page.
	/// </summary>
	virtual public void TurnOffPreview()
	{
		for(int i = 0; i < 4; ++i)
		{
			CustomIcons[i].Bling = "None";
			CustomIcons[i].FX = "None";
			CustomIcons[i].UpdateBling();
			CustomIcons[i].ScaleBling(1);
			
			CircleIcons[i].renderer.enabled = false;
			
			CustomIcons[i].gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Shows each slot's effect on its preview ball with particles scaled by 2.1, hides the ball's
	/// own mesh and shows the circle behind it.
	/// </summary>
	virtual public void UpdateFXIcons()
	{
		for(int i = 0; i < 4; ++i)
		{
			string name = PageIcons[i].name;
			
			string path = "None";
			CustomIcons[i].Bling = "None";
			
			path = PlayerPrefs.GetString(name + "_Value");
				
			CustomIcons[i].gameObject.SetActiveRecursively(true);
			
			CustomIcons[i].FX = path;
			CustomIcons[i].UpdateBling();
			CustomIcons[i].UpdateFX();
			CustomIcons[i].gameObject.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);
			CustomIcons[i].gameObject.BroadcastMessage("ScaleParticles", 2.1f, SendMessageOptions.DontRequireReceiver);
			CustomIcons[i].gameObject.renderer.enabled = false;
			
			CircleIcons[i].renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Shows each slot's bling on its preview ball playing "preview", with the mesh and circle
	/// hidden.
	/// </summary>
	virtual public void UpdateBlingIcons()
	{
		for(int i = 0; i < 4; ++i)
		{
			string name = PageIcons[i].name;
			
			string path = "None";
			CustomIcons[i].FX = "None";
			
			path = PlayerPrefs.GetString(name + "_Value");
			CustomIcons[i].Bling = path;		
			CustomIcons[i].UpdateBling();
			CustomIcons[i].UpdateFX();
			CustomIcons[i].gameObject.SetActiveRecursively(true);
			CustomIcons[i].gameObject.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);
			CustomIcons[i].gameObject.SendMessage("Play", "preview", SendMessageOptions.DontRequireReceiver);
			CustomIcons[i].ScaleBling(1);
			CustomIcons[i].gameObject.renderer.enabled = false;
			
			CircleIcons[i].renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Index of the last page drawn. It starts at a value no page can have, so the first UpdatePage
	/// always refreshes previews; it is shared by all catalogues, and the page openers call
	/// UpdateIcons themselves regardless.
	/// </summary>
	private int LastPage = -50000;
	
	/// <summary>
	/// Clears the current catalogue's choice from the ball and shows an Apply button. A texture of
	/// "None" with resource 1 is exactly what CheckForNoDecal and DisableTextureButtons treat as
	/// empty, so the mask button returns and zooming is refused. Removing a sticker clears its mask
	/// too. ItemName becomes "None", which Unlock applies without charging.
	/// </summary>
	virtual public void Remove()
	{				
		UnlockTagText.Text = string.Empty;
		
		if (PurchaseMode == "Texture")			
		{
			CurCustomBall.MainTex = "None";
			CurCustomBall.MainResource= 1;	
			CurCustomBall.UpdateCustomBallNoExtra();
			
			PurchaseBtnText.gameObject.SetActiveRecursively(true);
			
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			PurchaseBtnText.Text = "Apply";
			
			MaskTextureBtn.collider.enabled = true; 
		}
		else if (PurchaseMode == "Decal")
		{
			CurCustomBall.DecalResource= 1;	
			CurCustomBall.DecalTex = "None";
			CurCustomBall.DecalMask = "None";
			CurCustomBall.UpdateCustomBallNoExtra();
			
			PurchaseBtnText.gameObject.SetActiveRecursively(true);
			
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			
			PurchaseBtnText.Text = "Apply";
			
			
			MaskBtn.collider.enabled = true; 
		}
		else if (PurchaseMode == "Mask")
		{	
			CurCustomBall.DecalMask = "None";		
			CurCustomBall.UpdateCustomBallNoExtra();
			
			PurchaseBtnText.gameObject.SetActiveRecursively(true);
			
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			
			PurchaseBtnText.Text = "Apply";
		}
		else if(PurchaseMode == "FX") // FX
		{				
			CurCustomBall.FX = "None";			
			CurCustomBall.UpdateFX();
			
			PurchaseBtnText.gameObject.SetActiveRecursively(true);
			
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			PurchaseBtnText.Text = "Apply";
		}
		else if (PurchaseMode == "Bling")
		{			
			CurCustomBall.Bling = "None";			
			CurCustomBall.UpdateBling();
			
			PurchaseBtnText.gameObject.SetActiveRecursively(true);
			
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			PurchaseBtnText.Text = "Apply";
		}
		
		CurCustomBall.SaveToTemp();
		ItemName = "None";
		UpdateHLIcon();		
	}
	
	/// <summary>
	/// Selects the first slot; an empty slot is ignored. The lock test matches UpdateLockIcons. A
	/// locked item shows its cost with thousands commas and a Purchase label, and HasTagButLocked
	/// may add a note about the linked item. The item is picked onto the ball in either case, so it
	/// can be tried before buying; Unlock performs the purchase.
	/// </summary>
	virtual public void SelectIcon1(){
		
		if (PageIcons[0].name == string.Empty) return;
		bool unlocked=false;		
		int cost = (int)PlayerPrefs.GetFloat(PageIcons[0].name + "_Cost");		
		ItemName = PageIcons[0].name;
		
		if (cost <= 0 || PlayerPrefs.HasKey(PageIcons[0].name + "Purchased")|| CheckUnlockTag(ItemName))
			unlocked = true;
	
		IconHL.transform.localPosition = PageIcons[0].transform.localPosition;
		float z = IconHL.transform.localPosition.z + 5;
		IconHL.transform.localPosition = new Vector3(IconHL.transform.localPosition.x, IconHL.transform.localPosition.y, z);		
		
		UnlockTagText.Text = string.Empty;		
		
		if (unlocked)
		{			
			PurchaseBtnText.Text = "Apply";
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			CostPins.SetActiveRecursively(false);
			CostText.gameObject.SetActiveRecursively(false);
		}
		else
		{
			CostPins.SetActiveRecursively(true);
			CostText.gameObject.SetActiveRecursively(true);
			CostText.Text = System.Text.RegularExpressions.Regex.Replace(cost + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			PurchaseBtnText.Text = "Purchase";
			PurchaseBtn.SetActiveRecursively(true);
			
			HasTagButLocked(ItemName, UnlockTagText);
		}
		
		UpdateLockIcons();
		
		if (PurchaseMode == "Texture")
		PickTexture(0);
		else if (PurchaseMode == "Decal")
		PickDecal(0);
		else if (PurchaseMode == "Mask")
		PickMask(0);
		else if (PurchaseMode == "FX")
		PickFX(0);
		else if (PurchaseMode == "Bling")
		PickBling(0);				
	}
	
	/// <summary>
	/// Same as SelectIcon1 for the second slot.
	/// </summary>
	virtual public void SelectIcon2()
	{
		if (PageIcons[1].name == string.Empty) return;
		bool unlocked=false;
		int cost = (int)PlayerPrefs.GetFloat(PageIcons[1].name + "_Cost");
		ItemName = PageIcons[1].name;
		if (cost <= 0 || PlayerPrefs.HasKey(PageIcons[1].name + "Purchased") || CheckUnlockTag(ItemName))
			unlocked = true;
	
		IconHL.transform.localPosition = PageIcons[1].transform.localPosition;
		float z = IconHL.transform.localPosition.z + 5;
		IconHL.transform.localPosition = new Vector3(IconHL.transform.localPosition.x, IconHL.transform.localPosition.y, z);		
		
		UnlockTagText.Text = string.Empty;
		
		if (unlocked)
		{			
			PurchaseBtnText.Text = "Apply";
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			CostPins.SetActiveRecursively(false);
			CostText.gameObject.SetActiveRecursively(false);
		}
		else
		{
			CostPins.SetActiveRecursively(true);
			CostText.gameObject.SetActiveRecursively(true);
			CostText.Text = System.Text.RegularExpressions.Regex.Replace(cost + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			PurchaseBtnText.Text = "Purchase";
			PurchaseBtn.SetActiveRecursively(true);
			
			HasTagButLocked(ItemName, UnlockTagText);
		}
		
		UpdateLockIcons();
		
		if (PurchaseMode == "Texture")
		PickTexture(1);				
		else if (PurchaseMode == "Decal")
		PickDecal(1);
		else if (PurchaseMode == "Mask")
		PickMask(1);
		else if (PurchaseMode == "FX")
		PickFX(1);
		else if (PurchaseMode == "Bling")
		PickBling(1);
	}
	
	/// <summary>
	/// Same as SelectIcon1 for the third slot.
	/// </summary>
	virtual public void SelectIcon3()
	{
		if (PageIcons[2].name == string.Empty) return;
		bool unlocked=false;
		int cost = (int)PlayerPrefs.GetFloat(PageIcons[2].name + "_Cost");
		ItemName = PageIcons[2].name;
		if (cost <= 0 || PlayerPrefs.HasKey(PageIcons[2].name + "Purchased")|| CheckUnlockTag(ItemName))
			unlocked = true;
			
		IconHL.transform.localPosition = PageIcons[2].transform.localPosition;
		float z = IconHL.transform.localPosition.z + 5;
		IconHL.transform.localPosition = new Vector3(IconHL.transform.localPosition.x, IconHL.transform.localPosition.y, z);
		
		UnlockTagText.Text = string.Empty;
		
		if (unlocked)
		{			
			PurchaseBtnText.Text = "Apply";
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			CostPins.SetActiveRecursively(false);
			CostText.gameObject.SetActiveRecursively(false);
		}
		else
		{
			CostPins.SetActiveRecursively(true);
			CostText.gameObject.SetActiveRecursively(true);
			CostText.Text = System.Text.RegularExpressions.Regex.Replace(cost + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			PurchaseBtnText.Text = "Purchase";
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			
			HasTagButLocked(ItemName, UnlockTagText);
		}
		
		UpdateLockIcons();
		
		if (PurchaseMode == "Texture")
		PickTexture(2);
		else if (PurchaseMode == "Decal")
		PickDecal(2);
		else if (PurchaseMode == "Mask")
		PickMask(2);	
		else if (PurchaseMode == "FX")
		PickFX(2);	
		else if (PurchaseMode == "Bling")
		PickBling(2);	
	}
	
	/// <summary>
	/// Returns false only when the item has an unlock tag whose target is already bought, and then
	/// clears the note. When the target is not bought it writes a note naming it from
	/// "&lt;tag&gt;Name" and returns true; an item without a tag returns true and leaves the text
	/// as it is. txt may be null.
	/// </summary>
	public static bool HasTagButLocked(string name, SpriteText txt)
	{
		if (PlayerPrefs.HasKey(name + "_UnlockTag"))
		{			
			string tag = PlayerPrefs.GetString(name + "_UnlockTag");
				
			string itemname = PlayerPrefs.GetString(tag + "Name");
				
			if (PlayerPrefs.HasKey(tag + "Purchased")) // unlocked
			{						
				if (txt) txt.Text = string.Empty;
				return false;
			}
			else // needs to be unlocked first
			{
				if (txt) txt.Text = "Purchasing this item will also unlock " + itemname;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// True only when the item has an unlock tag and the tagged item's "Purchased" key exists: if
	/// "X_UnlockTag" holds T and "TPurchased" exists, X counts as unlocked.
	/// </summary>
	public static bool CheckUnlockTag(string name)
	{
		if (PlayerPrefs.HasKey(name + "_UnlockTag"))
		{			
			string tag = PlayerPrefs.GetString(name + "_UnlockTag");
			
			Debug.Log(" Checking Unlock tag for " + name + " : " + tag);
				
			if (PlayerPrefs.HasKey(tag + "Purchased")) // unlocked
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The tag stored for the item, or null when it has none.
	/// </summary>
	public static string GetUnlockTag(string name)
	{
		if (PlayerPrefs.HasKey(name + "_UnlockTag"))
		{			
			string tag = PlayerPrefs.GetString(name + "_UnlockTag");
			return tag;
		}
		
		return null;
	}
	
	/// <summary>
	/// Marks the tagged item bought with the string "1", the value Unlock compares against, so both
	/// the HasKey tests and Unlock see it as purchased.
	/// </summary>
	public static void UnlockTag(string name)
	{
		if (PlayerPrefs.HasKey(name + "_UnlockTag")) // unlock linked items
		{			
			string tag = PlayerPrefs.GetString(name + "_UnlockTag");
			Debug.Log(" Unlock tag for " + name + " : " + tag);
			PlayerPrefs.SetString(tag + "Purchased", "1"); // unlock tag			
		}
	}
	
	/// <summary>
	/// Same as SelectIcon1 for the fourth slot.
	/// </summary>
	virtual public void SelectIcon4()
	{
		if (PageIcons[3].name == string.Empty) return;
		bool unlocked=false;
		int cost = (int)PlayerPrefs.GetFloat(PageIcons[3].name + "_Cost");
		ItemName = PageIcons[3].name;
		if ( cost <= 0 || PlayerPrefs.HasKey(PageIcons[3].name + "Purchased") || CheckUnlockTag(ItemName))
			unlocked = true;
	
			UnlockTagText.Text = string.Empty;
		IconHL.transform.localPosition = PageIcons[3].transform.localPosition;
		float z = IconHL.transform.localPosition.z + 5;
		IconHL.transform.localPosition = new Vector3(IconHL.transform.localPosition.x, IconHL.transform.localPosition.y, z);
		
		if (unlocked)
		{			
			PurchaseBtnText.Text = "Apply";
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			CostPins.SetActiveRecursively(false);
			CostText.gameObject.SetActiveRecursively(false);
		}
		else
		{
			CostPins.SetActiveRecursively(true);
			CostText.gameObject.SetActiveRecursively(true);
			CostText.Text = System.Text.RegularExpressions.Regex.Replace(cost + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			PurchaseBtnText.Text = "Purchase";
			PurchaseBtn.gameObject.SetActiveRecursively(true);
			
			HasTagButLocked(ItemName, UnlockTagText);
		}
		
		UpdateLockIcons();
		
		if (PurchaseMode == "Texture")
		PickTexture(3);	
		else if (PurchaseMode == "Decal")		
		PickDecal(3);	
		else if (PurchaseMode == "Mask")
		PickMask(3);
		else if (PurchaseMode == "FX")
		PickFX(3);
		else if (PurchaseMode == "Bling")
		PickBling(3);
	}
	
	
	public SpriteText CurPageText;
	
	/// <summary>
	/// Hides the cost and purchase controls until an icon is selected.
	/// </summary>
	virtual public void HidePageIcons()
	{
		CostPins.SetActiveRecursively(false);
		CostText.gameObject.SetActiveRecursively(false);
		PurchaseBtn.gameObject.SetActiveRecursively(false);
	}
	
	virtual public void NextPage()
	{
		// NextPage only advances while CurrentTexturePos + 4 is below the item count. For example,
		// with 9 items the positions are 0, 4 and 8, and the page at 8 shows its one item.
		if (PurchaseMode == "Texture" && CurrentTexturePos + 4 < CurPrefab.Length)
		{
			CurrentTexturePos += 4;		
			UpdatePage(CurrentTexturePos);			
		}
		else if (PurchaseMode == "Decal" && CurrentDecalPos + 4 < CurPrefab.Length)
		{
			CurrentDecalPos += 4;		
			
			UpdatePage(CurrentDecalPos);			
		}
		else if (PurchaseMode == "Mask" && CurrentMaskPos + 4 < CurPrefab.Length)
		{
			CurrentMaskPos += 4;		
			
			UpdatePage(CurrentMaskPos);			
		}
		else if (PurchaseMode == "FX" && CurrentFXPos + 4 < CurPrefab.Length)
		{
			CurrentFXPos += 4;		
			UpdatePage(CurrentFXPos);			
		}
		else if (PurchaseMode == "Bling" && CurrentBlingPos + 4 < CurPrefab.Length)
		{
			CurrentBlingPos += 4;		
			UpdatePageBling(CurrentBlingPos);			
		}
	}
	
	/// <summary>
	/// Steps the current catalogue back one page of four while the position stays at 0 or above.
	/// </summary>
	virtual public void PrevPage()
	{
		if (PurchaseMode == "Texture" && CurrentTexturePos - 4 >= 0)
		{
			CurrentTexturePos -= 4;		
			UpdatePage(CurrentTexturePos);			
		}
		else if (PurchaseMode == "Decal" && CurrentDecalPos - 4 >= 0)
		{
			CurrentDecalPos -= 4;		
			
			UpdatePage(CurrentDecalPos);			
		}
		else if (PurchaseMode == "Mask" && CurrentMaskPos - 4 >= 0)
		{
			CurrentMaskPos -= 4;		
			
			UpdatePage(CurrentMaskPos);			
		}
		else if (PurchaseMode == "FX" && CurrentFXPos - 4 >= 0)
		{
			CurrentFXPos -= 4;		
			UpdatePage(CurrentFXPos);			
		}
		else if (PurchaseMode == "Bling" && CurrentBlingPos - 4 >= 0)
		{
			CurrentBlingPos -= 4;		
			UpdatePageBling(CurrentBlingPos);			
		}
	}
	
	/// <summary>
	/// Draws the page starting at index: every item of the current catalogue is deactivated, then
	/// up to four are parented into the icon slots at local (0, 0, 50), and each slot takes its
	/// item's name, which the SelectIcon and Pick methods use as the PlayerPrefs key. The page
	/// number is index/4 + 1, so index 8 is page 3; the back button hides on page 1 and the next
	/// button on the last page.
	/// </summary>
	virtual public void UpdatePage(int index)
	{		
		if (CurPrefab == null) return;
		
		Debug.Log(PurchaseMode + " Update page " + index);
		
		for (int i = 0; i < CurPrefab.Length; ++i) 
			CurPrefab[i].SetActiveRecursively(false);
		
		for (int i = 0; i < 4; ++i)
		{
			// A last page with fewer than four items leaves the rest of its icon slots empty and
			// unnamed, and SelectIcon ignores them. With 6 items and index 4, it shows indices 4 and 5.
			if (i + index >= CurPrefab.Length) { PageIcons[i].name = string.Empty; continue; }
			CurPrefab[i + index].transform.parent = PageIcons[i].transform;
			CurPrefab[i + index].transform.localPosition = new Vector3(0, 0, 50);
			PageIcons[i].name = CurPrefab[i + index].name;
			CurPrefab[i + index].SetActiveRecursively(true);
		}	
		
		int page = (index/4) + 1;
		// maxPage counts a partial last page, so a catalogue of 10 items gives 3 pages, the last
		// showing items 8 and 9.
		int maxPage =  (CurPrefab.Length + 3) / 4;
		
		CurPageText.Text = page + "/" + maxPage;
		
		if (page == 1)		
			PrevPageBtn.SetActiveRecursively(false);
		else
			PrevPageBtn.SetActiveRecursively(true);
		
		if (page == maxPage)		
			NextPageBtn.SetActiveRecursively(false);
		else
			NextPageBtn.SetActiveRecursively(true);
		
		UpdateLockIcons();			
		
		if (LastPage != index) // don't load icons if you didn't change page
			UpdateIcons();
		
		LastPage = index;
	}
	
	/// <summary>
	/// Same drawing as UpdatePage, used for the bling catalogue.
	/// </summary>
	virtual public void UpdatePageBling(int index)
	{
		if (CurPrefab == null) return;
		
		Debug.Log(PurchaseMode + " Update page " + index);
		
		for (int i = 0; i < CurPrefab.Length; ++i) 
			CurPrefab[i].SetActiveRecursively(false);
		
		for (int i = 0; i < 4; ++i)
		{
			if (i + index >= CurPrefab.Length) { PageIcons[i].name = string.Empty; continue; }
			CurPrefab[i + index].transform.parent = PageIcons[i].transform;
			CurPrefab[i + index].transform.localPosition = new Vector3(0, 0, 50);
			PageIcons[i].name = CurPrefab[i + index].name;
			CurPrefab[i + index].SetActiveRecursively(true);
		}	
		
		int page = (index/4) + 1;
		int maxPage =  (CurPrefab.Length + 3) / 4;
		
		CurPageText.Text = page + "/" + maxPage;
		
		if (page == 1)		
			PrevPageBtn.SetActiveRecursively(false);
		else
			PrevPageBtn.SetActiveRecursively(true);
		
		if (page == maxPage)		
			NextPageBtn.SetActiveRecursively(false);
		else
			NextPageBtn.SetActiveRecursively(true);
		
		UpdateLockIcons();
		
		if (LastPage != index) // don't load icons if you didn't change page
			UpdateIcons();
		
		LastPage = index;
	}
	
	public GameObject PurchaseBtn;
	public SpriteText PurchaseBtnText;
	public SpriteText CostText;
	
	public GameObject CostPins;
	
	public GameObject PrevPageBtn;
	public GameObject NextPageBtn;
	
	public GameObject IconHL;
	
	/// <summary>
	/// Key of the last selected item, or "None" after Remove.
	/// </summary>
	public string ItemName;
	
	/// <summary>
	/// Handles the Apply/Purchase button. An item already owned ("Purchased" equal to "1"), free,
	/// "None" or unlocked through its tag is saved and the panel moved back. Otherwise, with enough
	/// pins, the cost is added to spent, the item and any tagged item are marked bought, the total
	/// is refreshed and the button relabelled Apply, so a second press applies it. Each path tags
	/// an analytics event; without enough pins "Confirm_NoGP" is shown.
	/// </summary>
	virtual public void Unlock()
	{					
		int pins = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
		
		string itemname = ItemName;
		float cost = PlayerPrefs.GetFloat(itemname+"_Cost");
		
		Debug.Log("Unlock :" + itemname+" " + cost);
		
		if ( PlayerPrefs.GetString(itemname + "Purchased") == "1" || cost == 0 || ItemName == "None" || CheckUnlockTag(ItemName))
		{	
			LocalyticsBinding.tagEvent("Item_Select_" + itemname);		
			Save();
			PanelMgr.MoveBack();
		}
		else
		if (pins >= (int)cost)
		{						
			Debug.Log("Unlock " + itemname + " " + cost);
			UnlockTagText.Text = string.Empty;
					
			int amt = PlayerPrefs.GetInt("skPinsSpent");
			PlayerPrefs.SetInt("skPinsSpent", (int)cost + amt);
			
			PlayerPrefs.SetString(itemname+"Purchased", "1");
			UnlockTag(itemname);
			
			LocalyticsBinding.tagEvent("Item_Purchased_" + itemname);
			
			SpriteText txt = GameObject.Find("GoldpinTotal_Text").GetComponent("SpriteText") as SpriteText;
			
			int diff = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
			txt.Text = System.Text.RegularExpressions.Regex.Replace(diff + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
			
			iTween.PunchScale(txt.gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.5f, "ignoretimescale", true));
			
			if (PlayerPrefs.GetInt("SOUND") != 0) audio.PlayOneShot(sfx_unlock_ball);
			
			HidePageIcons();
			
			PurchaseBtnText.Text = "Apply";
			PurchaseBtnText.gameObject.SetActiveRecursively(true);
			PurchaseBtn.gameObject.SetActiveRecursively(true);
		}
		else
		{			
			OtherPanelMgr.BringInImmediate("Confirm_NoGP");
		}		
		
		UpdateLockIcons();
	}
	
	/// <summary>
	/// While it is active, FixedUpdate does nothing and the double-tap reset is ignored.
	/// </summary>
	public GameObject QuitDialog;
	
	/// <summary>
	/// Shows the quit dialog and disables the ball's RotateDrag until CloseQuitDialog re-enables
	/// it.
	/// </summary>
	virtual public void ShowQuitDialog()
	{
		RotateDrag drag = DisplayBall.GetComponent("RotateDrag") as RotateDrag;
		drag.enabled = false;
		QuitDialog.SetActiveRecursively(true);		
	}
	
	virtual public void CloseQuitDialog()
	{
		RotateDrag drag = DisplayBall.GetComponent("RotateDrag") as RotateDrag;
		drag.enabled = true;
		QuitDialog.SetActiveRecursively(false);
	}
	
	public GameObject AndroidLibraryDialog;
	
	public GameObject NoDecalDialog;
	public GameObject NoTextureDialog;
	
	/// <summary>
	/// Opens the dialog for an empty layer and stops ball rotation; nothing happens when the layer
	/// has a texture.
	/// </summary>
	virtual public void ShowDecalDialog()
	{
		if (MaterialIndex == 0)
		{
		
			if (CurCustomBall.DecalTex == "None" || CurCustomBall.DecalTex == string.Empty)			
			{
				RotateDrag drag = DisplayBall.GetComponent("RotateDrag") as RotateDrag;
				drag.enabled = false;			
				NoDecalDialog.SetActiveRecursively(true);
			}
		}
		else
		{
			if (CurCustomBall.MainTex == "None" || CurCustomBall.MainTex == string.Empty)			
			{
				RotateDrag drag = DisplayBall.GetComponent("RotateDrag") as RotateDrag;
				drag.enabled = false;			
				NoTextureDialog.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// Closes both empty-layer dialogs, re-enables ball rotation and refreshes the mask buttons;
	/// InitCustomBall and the page openers call it.
	/// </summary>
	virtual public void CloseDecalDialog()
	{
		RotateDrag drag = DisplayBall.GetComponent("RotateDrag") as RotateDrag;
		drag.enabled = true;
		NoDecalDialog.SetActiveRecursively(false);
		NoTextureDialog.SetActiveRecursively(false);		
		
		DisableTextureButtons();
	}
	
	virtual public void Main()
	{
	}
	
	public GameObject OverlayDecalBtn, OverlayPhotoBtn, PickPhotoBtn, PickDecalBtn;
}
