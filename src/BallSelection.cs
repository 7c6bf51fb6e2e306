/*
 * Drives a bowling-ball shop screen: it reads a ball catalogue text asset into PlayerPrefs, lays
 * the balls out as icons on horizontally sliding pages of six, and shows one chosen ball enlarged
 * and spinning with its name, type, cost and star ratings. Init runs the build in a fixed order:
 * parse, then pages, then icons, then page indicators, then the panel state. After that, SetPanel
 * or ForcePanel restore the player's last ball, swipes in Update and the Next/Prev buttons move
 * between pages, and Unlock spends the goldpin balance. PlayerPrefs holds all shared state:
 * per-ball fields keyed as ball name plus field, the pin counters, the displayed ball and the
 * selected page.
 */
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BallSelection : MonoBehaviour {
  public LevelController	LevelControl;
  public GameObject PageIndicatorRef;
  public GameObject BallIconRef;
  public Texture2D SphereMap;
  public GameObject FirstTimeCustom;
  public UIPanelManager	PanelMgr;
	
  public GameObject BallPages;
  public GameObject ParentPanel;
 
  /// <summary>
  /// This field and the two indicator fields further down are only assigned here and in the
  /// constructor.
  /// </summary>
  float		DefaultBallPagePosition = 150;
  /// <summary>
  /// Drag state for the page swipe in Update: set on the first frame the button is held inside the
  /// swipe area and cleared on release.
  /// </summary>
  bool		isMouseDown = false;
  Vector2		LastMousePosition = new Vector2();
  /// <summary>
  /// Time.time at the start of the drag, used on release to turn the drag distance into a speed.
  /// </summary>
  float		MouseTimeInput;
	
  public GameObject BallLock;
  /// <summary>
  /// Holds the text after the colon for each catalogue line, at the same index as BallKeys.
  /// </summary>
  string[]	BallData;
  /// <summary>
  /// Holds one ball name per catalogue line, in file order; empty entries are skipped when icons
  /// are built, but they still count toward PageCount.
  /// </summary>
  public string[]	BallKeys;
  string		BallDataLocation = "BowlingBalls";
	
  //ball indicators
  float		BallIconSpacing = 90;
  float		BallIconScale	 = 100;
  /// <summary>
  /// Equals the number of keys divided by six, rounded up, as worked out in CreateBallPages.
  /// </summary>
  int			PageCount;
	
  //page indicators
  float		BallIndScale	 = 1.5f;
  float		BallIndSpacing = 10;
	
  public GameObject DisplayBallParent;
  public GameObject DisplayBall;
  public SpriteText BallCostText;
  public DynamicFontSizeSpriteText PlayerNameText;
  public SpriteText BallNameText;
  public SpriteText BallTypeText;
  /// <summary>
  /// Sets the horizontal distance between pages in BallPages' local space; page i sits at x = 800 *
  /// i, and the container is moved to -150 + 800 * page to show that page.
  /// </summary>
  float		PageSpacing = 800;
  /// <summary>
  /// Holds a zero-based page index, restored from the "SelectedPage" pref in CreateBallPages and
  /// kept in the range 0 to PageCount-1 by the navigation code.
  /// </summary>
  public int		CurrentSelectedPage;
	
  float		LevelIndScale	 = 0.5f;
  float		LevelIndSpacing= 30;
	
  public GameObject PrevButton;
  public GameObject NextButton;
  public UIStateToggleBtn[] SpeedStars;
  public UIStateToggleBtn[] SpinStars;
  /// <summary>
  /// Holds the icon button whose lock child is shown or hidden in UpdateSelectButtons; it is null
  /// when the display ball was set with no button, and in that case the lock step is skipped.
  /// </summary>
  GameObject	CurrentSelButton;
  public SpriteText GoldpinTotal;
  public AudioClip sfx_unlock_ball;
  public AudioClip sfx_show_buy_gp;
	
  public GameObject CustomBtn;
  /// <summary>
  /// Collects the icon balls that carry a CustomBall component, filled in CreateBallIcons and
  /// re-initialised by SetPanel and ForcePanel.
  /// </summary>
  public List<GameObject> CustomBalls;
	
  public GameObject SelectBtn;
  public GameObject UnlockBtn;
	
  public GameObject ProShopHelpBtn;
  public  LevelSettings settingGO;
  /// <summary>
  /// Indexed like BallKeys; a slot stays null when its key is empty, so readers must check each
  /// entry.
  /// </summary>
  GameObject[]	BallReferences;
  public bool Rotate = true;
  /// <summary>
  /// While true, swiping is ignored and a newly built display ball gets its collider disabled.
  /// </summary>
  public bool DialogIn = false;
  /// <summary>
  /// Set by a first reset click and cleared after 0.5 s, so that only two clicks within that window
  /// reset the rotation.
  /// </summary>
  public bool FirstResetClick = false;
public virtual void Start() {
    Init();
}

public virtual void OnDisable () {
}

/// <summary>
/// Rebuilds the large display ball unless a ball with the same name is already shown and force is
/// false. An empty name does nothing. When no ball exists yet, it goes straight to building one.
/// </summary>
public virtual void SetDisplayBall (string ballname, GameObject btn, bool force) {
    if(ballname == string.Empty)
    return;
    if(DisplayBall)
    if(DisplayBall.name != ballname || force) {
	  Destroy(DisplayBall);
	  DisplayBall = null;
	  // Releases the old ball's assets before the next prefab is loaded.
	  Resources.UnloadUnusedAssets();
    }
    else
    {
	  return;
    }
   
    CurrentSelButton = btn;
    // The "DisplayBall" pref is what SelectBall and UpdateBallSelectionName read back, so it must
    // match the object being shown.
    PlayerPrefs.SetString("DisplayBall",ballname);
    // The prefab path is "BowlingBalls/" plus the ball name, so every catalogue key must match a
    // prefab name under Resources.
    DisplayBall = Instantiate(Resources.Load((("BowlingBalls" + "/") + ballname), typeof(GameObject))) as GameObject;
    DisplayBall.rigidbody.useGravity = false;
    DisplayBall.rigidbody.isKinematic = false;
    DisplayBall.transform.Rotate(new Vector3(0,250,20));
    DisplayBall.AddComponent(typeof(RotateDrag));
    Destroy(DisplayBall.GetComponent("BallController"));
    // Naming the instance after the ball is what the early-return check above and
    // UpdateSelectButtons rely on.
    DisplayBall.name = ballname;
    if(DialogIn)
    DisplayBall.collider.enabled = false;
    DisplayBall.layer = LayerMask.NameToLayer("UI");
    DisplayBall.BroadcastMessage("InitCustomBall",SendMessageOptions.DontRequireReceiver);
    DisplayBall.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);		
    DisplayBall.BroadcastMessage("ScaleParticles",4.5f,SendMessageOptions.DontRequireReceiver);		
    DisplayBall.BroadcastMessage("MatchLayer",SendMessageOptions.DontRequireReceiver);
 
    DisplayBall.BroadcastMessage("Play","idle",SendMessageOptions.DontRequireReceiver);
    DisplayBall.transform.parent = DisplayBallParent.transform;
    DisplayBall.transform.localPosition = new Vector3();
    // The 4.5 scale matches the ScaleParticles factor sent above, so the particles grow with the
    // mesh.
    DisplayBall.transform.localScale =  DisplayBall.transform.localScale * 4.5f;
    int	speedcached = UnityBuiltins.parseInt(PlayerPrefs.GetString(ballname + "Speed"));
    int 	spincached = UnityBuiltins.parseInt(PlayerPrefs.GetString(ballname + "Spin"));
    // Fills five star toggles from the stored rating: a Spin value of "3" puts stars 0 to 2 in
    // state 0 and stars 3 and 4 in state 1.
    for(int i = 0; i < 5; i++)
    {
	  if(i < spincached)
	  SpinStars[i].SetToggleState(0);
	  else
	  SpinStars[i].SetToggleState(1);
    }
    for(int i = 0;i < 5;i++)
    {
	  if(i < speedcached)
	  SpeedStars[i].SetToggleState(0);
	  else
	  SpeedStars[i].SetToggleState(1);
    }
    ChangeCubemap cubemap = DisplayBall.GetComponent("ChangeCubemap") as ChangeCubemap;
    if(cubemap)
    {
	  // Looks up LevelSettings once by name and caches it in settingGO; if it is not found, the
	  // cubemap is left unchanged.
	  if((settingGO == null))
	  {
		GameObject levelsettingsGO = GameObject.Find("LevelSettings");
		if(levelsettingsGO)
		settingGO = levelsettingsGO.GetComponent("LevelSettings") as LevelSettings;
	  }
	  if(settingGO)
	  cubemap.changeTexture(settingGO.SphereMap);
    }
    UpdateBallVisuals();
    UpdateSelectButtons();
    UpdateBallSelection(ballname);
}

public virtual void CleanUp () {
	Resources.UnloadUnusedAssets();
	System.GC.Collect();
}

/// <summary>
/// Makes the displayed ball the current player's ball by storing it under
/// User_&lt;id&gt;stLastBall, the key SetPanel and ForcePanel read back, and tags an analytics
/// event.
/// </summary>
public virtual void SelectBall () {
    string ballname = PlayerPrefs.GetString("DisplayBall");
    int		playerid = PlayerPrefs.GetInt("CurrentPlayer");
    Debug.Log("Select ball " + ballname);
    PlayerPrefs.SetString(("User_" + playerid + "stLastBall"),ballname);
    LocalyticsBinding.tagEvent("Ball_Select_" + ballname);
}

/// <summary>
/// Refreshes the goldpin total and switches between the Select and Unlock controls depending on
/// whether the displayed ball has a "Purchased" pref. It needs DisplayBall to be set.
/// </summary>
public virtual void UpdateSelectButtons () {
    GameObject oldlock = null;
    string ballname = DisplayBall.name;
    // The spendable balance is purchased plus earned minus spent; for example 3000 + 500 - 1000 =
    // 2500.
    int gp = ((PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned")) - PlayerPrefs.GetInt("skPinsSpent"));
    SpriteText gptext = GameObject.Find("GoldpinTotal_Text").GetComponent("SpriteText") as SpriteText;
    // The lookahead regex puts a comma before each group of three digits that ends the string, so
    // "1234567" becomes "1,234,567".
    gptext.Text = System.Text.RegularExpressions.Regex.Replace((gp + string.Empty), "(\\d)(?=(\\d{3})+$)"	,"$1,");
    BallLock.active = false;
    if(PlayerPrefs.HasKey(ballname + "Purchased"))
    {
	  SelectBtn.SetActiveRecursively(true);
	  UnlockBtn.SetActiveRecursively(false);
	  BallCostText.gameObject.SetActiveRecursively(false);
	  BallCostText.Text = string.Empty;
	  // The lock child is named ball name plus "lock", matching the names given in
	  // CreateBallIcons.
	  if((CurrentSelButton) && CurrentSelButton.transform.Find((DisplayBall.name + "lock")))
	  {
		oldlock = CurrentSelButton.transform.Find((DisplayBall.name + "lock")).gameObject;
		oldlock.renderer.enabled = false;
	  }			
    }
    else
    {
	  SelectBtn.SetActiveRecursively(false);
	  UnlockBtn.SetActiveRecursively(true);
	  BallCostText.gameObject.SetActiveRecursively(true);
	  if((CurrentSelButton) && CurrentSelButton.transform.Find((DisplayBall.name + "lock")))
	  {
		oldlock = CurrentSelButton.transform.Find((DisplayBall.name + "lock")).gameObject;
		oldlock.renderer.enabled = true;
	  }
	  BallLock.active = true;
    }
}

/// <summary>
/// Buys the displayed ball when the balance covers its cost. Otherwise it opens the "Confirm_GPins"
/// panel.
/// </summary>
public virtual void Unlock () {
    int gp = ((PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned")) - PlayerPrefs.GetInt("skPinsSpent"));
    string ballname = DisplayBall.name;
    string cost = PlayerPrefs.GetString(ballname + "Cost");
    int valuecost = UnityBuiltins.parseInt(cost);
    if(gp >= valuecost)
    {
	  Debug.Log((((("Unlock " + ballname) + " ") + cost)));
	  int spent = PlayerPrefs.GetInt("skPinsSpent");
	  // The purchase raises the spent counter rather than lowering a balance; with a balance of
	  // 3000 and a cost of 2500, spent grows by 2500 and the shown total drops to 500.
	  PlayerPrefs.SetInt("skPinsSpent",(valuecost + spent));
	  PlayerPrefs.SetString((ballname + "Purchased"),"1");
	  LocalyticsBinding.tagEvent("Ball_Purchased_" + ballname);
	  // Refreshes the buttons after the purchase flag is written, so Select replaces Unlock and
	  // the icon's lock is hidden.
	  UpdateSelectButtons();
	  SpriteText gptext = GameObject.Find("GoldpinTotal_Text").GetComponent("SpriteText") as SpriteText;
	  int gptotal = PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned") - PlayerPrefs.GetInt("skPinsSpent");
	  gptext.Text = System.Text.RegularExpressions.Regex.Replace (
						    gptotal + string.Empty,"(\\d)(?=(\\d{3})+$)"	,"$1,");
	  
	  Hash	punchscaleargs = new Hash();
	  punchscaleargs.Add("amount",new Vector3(0.5f,0.5f,0.5f));
	  punchscaleargs.Add("time",0.5f);
	  punchscaleargs.Add("ignoretimescale",true);
	  // iTween PunchScale briefly enlarges the total text; ignoretimescale keeps it running when
	  // time is scaled.
	  iTween.PunchScale(gptext.gameObject,punchscaleargs);

	  if(PlayerPrefs.GetInt("SOUND") != 0)
	  	audio.PlayOneShot(sfx_unlock_ball);
	  string type = PlayerPrefs.GetString(ballname + "Type");
	  // A custom ball that has just been bought shows the customise button at once.
	  if(CustomBtn && type == "Custom")
	  CustomBtn.SetActiveRecursively(true);
    }
    else
    {
	  UpdateSelectButtons();
	  PanelMgr.BringInImmediate("Confirm_GPins");
    }
}

public virtual void PlayKaching()
{
    if(PlayerPrefs.GetInt("SOUND") != 0)
    audio.PlayOneShot(sfx_show_buy_gp);
}

/// <summary>
/// The order matters: ParseData fills BallKeys, which CreateBallPages needs; CreateBallIcons looks
/// up Page_0; CreateIndicators looks up the Page_i indicators made by CreateBallPages. Init throws
/// if the parent has no catalogue text asset at the given path.
/// </summary>
public virtual void Init () {
	// PanelMgr is taken from the parent object and replaces any value set in the inspector.
	PanelMgr = transform.parent.GetComponent("UIPanelManager") as UIPanelManager;
    BallLock.active = false;
    Debug.Log("Init Ball Selection");
    Debug.Log((BallDataLocation + " file loaded, parsing data now"));
    TextAsset ballfile = Resources.Load(BallDataLocation,typeof(TextAsset)) as TextAsset;
    ParseData(ballfile.text);
    CreateBallPages();
    CreateBallIcons();
    CreateIndicators();
    SetPanel();
    UpdateSelectedPageImmediate();
    UpdateCustomBallCost();
}

/// <summary>
/// For the two free game tags, it overwrites the costs of the six custom balls after ParseData has
/// written them.
/// </summary>
public virtual void UpdateCustomBallCost () {
    if((PlayerPrefs.GetString("gameTag") == "_Free") || (PlayerPrefs.GetString("gameTag") == "_HD_Free")){
	  PlayerPrefs.SetString("BowlingBall_Custom1Cost","2500");
	  PlayerPrefs.SetString("BowlingBall_Custom2Cost","2500");
	  PlayerPrefs.SetString("BowlingBall_Custom3Cost","2500");
	  PlayerPrefs.SetString("BowlingBall_Custom4Cost","2500");
	  PlayerPrefs.SetString("BowlingBall_Custom5Cost","2500");
	  PlayerPrefs.SetString("BowlingBall_Custom6Cost","2500");
    }
}

public virtual void OnApplicationQuit () {
	CustomBall.CleanUpTextures();
}

/// <summary>
/// Hides the first-time dialog by moving it far to the left instead of deactivating it, and turns
/// swipe, spin and the display ball's collider back on.
/// </summary>
public virtual void CloseFirstTimeCustomDialog () {
    DialogIn = false;
    Rotate = true;
    if(DisplayBall)
    DisplayBall.collider.enabled = true;
    if(FirstTimeCustom)
    {
	  Vector3 customposition = FirstTimeCustom.transform.localPosition;
	  customposition.x = -100000;
	  FirstTimeCustom.transform.localPosition = customposition;
    }
}

/// <summary>
/// Shows the first-time dialog by moving it back to x = 0, and stops the spin and collider input
/// behind it. It needs FirstTimeCustom to be assigned.
/// </summary>
public virtual void BringInProShopInfo () {
    Rotate = false;
    if(DisplayBall && DisplayBall.collider)
    DisplayBall.collider.enabled = false;
    Vector3 customposition = FirstTimeCustom.transform.localPosition;
    customposition.x = 0;
    FirstTimeCustom.transform.localPosition = customposition;
}
/// <summary>
/// Restores the screen for the current player. If another panel is on top of the breadcrumb stack
/// it only refreshes the buttons, and it does nothing when no "CurrentPlayer" pref exists.
/// </summary>
public virtual void SetPanel() {
 
    UIPanel currentpanel;
    if(PanelMgr.breadcrumbs.Count > 0){
	  currentpanel = PanelMgr.breadcrumbs[PanelMgr.breadcrumbs.Count - 1] as UIPanel;
	  print(currentpanel.name);
	  if(currentpanel.name != "BallSelect_Panel"){
		UpdateSelectButtons();
		return;
	  }
    }
    
    if(!PlayerPrefs.HasKey("CurrentPlayer"))
    return;
    if(LevelControl)
    LevelControl.HLBtn1();
    DialogIn = false;
    int playerid = PlayerPrefs.GetInt("CurrentPlayer");
    // The last ball is read from the key SelectBall writes; the DisplayBall pref is set first
    // because InitSelection and UpdateBallSelectionName read it.
    string ballname = PlayerPrefs.GetString(("User_" + playerid + "stLastBall"));
    if(PlayerNameText)
    PlayerNameText.Text = PlayerPrefs.GetString("User_" + playerid + "stName");
    PlayerPrefs.SetString("DisplayBall",ballname);
    InitSelection();
    int i = 0;
    UpdateSelectedPage();
    // force is false, so a ball that is already shown under that name is kept.
    SetDisplayBall(ballname,null,false);
    UpdateBallSelection(ballname);
    ChangeCubemap cubemap = null;
    if(DisplayBall && DisplayBall.GetComponent("ChangeCubemap")) {
	  cubemap = DisplayBall.GetComponent("ChangeCubemap") as ChangeCubemap;
	  if(cubemap)
	  {
		GameObject levelsettingsGO = GameObject.Find("LevelSettings");				
		if(levelsettingsGO)
		{	
		    LevelSettings loadscript = levelsettingsGO.GetComponent("LevelSettings") as LevelSettings;
		    cubemap.changeTexture(loadscript.SphereMap);
		}
		else if(SphereMap)
		cubemap.changeTexture(SphereMap);
	  }
	  int	speedcached = UnityBuiltins.parseInt(PlayerPrefs.GetString(DisplayBall.name + "Speed"));
	  int 	spincached = UnityBuiltins.parseInt(PlayerPrefs.GetString(DisplayBall.name + "Spin"));
	  i = 0;
	  for(int j = 0; j < 5; j++)
	  {
		if(j < spincached)
		SpinStars[j].SetToggleState(0);
		else
		SpinStars[j].SetToggleState(1);
	  }
	  i = 0;
	  for(int j = 0; j < 5; j++)
	  {
		if(j < speedcached)
		SpeedStars[j].SetToggleState(0);
		else
		SpeedStars[j].SetToggleState(1);
	  }
	  // The first time, marked by the absence of the "wtfcustom1" pref, it opens the dialog,
	  // records the pref so this happens once, and jumps straight to page 6. On later visits it
	  // keeps the dialog off screen.
	  if(FirstTimeCustom)
	  if(!PlayerPrefs.HasKey("wtfcustom1"))
	  {
		BringInProShopInfo();
		PlayerPrefs.SetInt("wtfcustom1",1);
		CurrentSelectedPage = 6;
		UpdateSelectedPageImmediate();
	  } else {
		Vector3 customposition = FirstTimeCustom.transform.localPosition;
		customposition.x = -100000;
		FirstTimeCustom.transform.localPosition = customposition;
	  }
    }
    // Re-sends the set-up messages to every custom icon ball, with the icon animation and a
    // particle scale of 2.
    for(i = 0; i < CustomBalls.Count; i++)
    {
	  CustomBalls[i].BroadcastMessage("InitCustomBall",SendMessageOptions.DontRequireReceiver);
	  CustomBalls[i].BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);		
	  CustomBalls[i].BroadcastMessage("ScaleParticles",2f,SendMessageOptions.DontRequireReceiver);		
	  CustomBalls[i].BroadcastMessage("MatchLayer",SendMessageOptions.DontRequireReceiver);		
	  CustomBalls[i].BroadcastMessage("Play","icon",SendMessageOptions.DontRequireReceiver);
    }
    UpdateBallVisuals();
}

/// <summary>
/// Works like SetPanel but always rebuilds the display ball. On a first visit it moves the dialog
/// in directly and sets DialogIn, without recording the "wtfcustom1" pref or stopping the spin.
/// </summary>
public virtual void ForcePanel() {
    
    UIPanel currentpanel;
    if(PanelMgr.breadcrumbs.Count > 0){
	  currentpanel = PanelMgr.breadcrumbs[PanelMgr.breadcrumbs.Count - 1] as UIPanel;
	  print(currentpanel.name);
	  if(currentpanel.name != "BallSelect_Panel"){
		UpdateSelectButtons();
		return;
	  }
    }

    if(!PlayerPrefs.HasKey("CurrentPlayer"))
    return;
    if(LevelControl)
    LevelControl.HLBtn1();
    DialogIn = false;
    if(FirstTimeCustom) {
	  if(!PlayerPrefs.HasKey("wtfcustom1")) {
		DialogIn = true;
		Vector3 customposition = FirstTimeCustom.transform.localPosition;
		customposition.x = 0;
		FirstTimeCustom.transform.localPosition = customposition;
		CurrentSelectedPage = 6;
		UpdateSelectedPageImmediate();
	  }
	  else
	  {
		Vector3 customposition = FirstTimeCustom.transform.localPosition;
		customposition.x = -100000;
		FirstTimeCustom.transform.localPosition = customposition;
	  }
    }
    int playerid = PlayerPrefs.GetInt("CurrentPlayer");
    string ballname = PlayerPrefs.GetString(("User_" + playerid + "stLastBall"));
    if(PlayerNameText)
    PlayerNameText.Text = PlayerPrefs.GetString("User_" + playerid + "stName");
    PlayerPrefs.SetString("DisplayBall",ballname);
    InitSelection();
    int i = 0;
    UpdateSelectedPage();
    // force is true, so the display ball is destroyed and reloaded even when its name has not
    // changed.
    SetDisplayBall(ballname,null,true);
    UpdateBallSelection(ballname);
    ChangeCubemap cubemap = null;
    if(DisplayBall && DisplayBall.GetComponent("ChangeCubemap")) {
	  cubemap = DisplayBall.GetComponent("ChangeCubemap") as ChangeCubemap;
	  if(cubemap)
	  {
		GameObject levelsettingsGO = GameObject.Find("LevelSettings");				
		if(levelsettingsGO)
		{	
		    LevelSettings loadscript = levelsettingsGO.GetComponent("LevelSettings") as LevelSettings;
		    cubemap.changeTexture(loadscript.SphereMap);
		}
		else if(SphereMap)
		cubemap.changeTexture(SphereMap);
	  }
	  int	speedcached = UnityBuiltins.parseInt(PlayerPrefs.GetString(DisplayBall.name + "Speed"));
	  int 	spincached = UnityBuiltins.parseInt(PlayerPrefs.GetString(DisplayBall.name + "Spin"));
	  i = 0;
	  for(int j = 0; j < 5; j++)
	  {
		if(j < spincached)
		SpinStars[j].SetToggleState(0);
		else
		SpinStars[j].SetToggleState(1);
	  }
	  i = 0;
	  for(int j = 0; j < 5; j++)
	  {
		if(j < speedcached)
		SpeedStars[j].SetToggleState(0);
		else
		SpeedStars[j].SetToggleState(1);
	  }
    }

    // forces reset for initialization
    i = 0;
    for(i = 0; i < CustomBalls.Count; i++)
    {
	  CustomBalls[i].BroadcastMessage("InitCustomBall",SendMessageOptions.DontRequireReceiver);
	  CustomBalls[i].BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);		
	  CustomBalls[i].BroadcastMessage("ScaleParticles",2f,SendMessageOptions.DontRequireReceiver);		
	  CustomBalls[i].BroadcastMessage("MatchLayer",SendMessageOptions.DontRequireReceiver);		
	  CustomBalls[i].BroadcastMessage("Play","icon",SendMessageOptions.DontRequireReceiver);
    }
    UpdateBallVisuals();
}

/// <summary>
/// Snaps the page container and the controls to the current page and ball. The condition groups as
/// (panel exists and is not BallSelect_Panel) or no display ball, so a null CurrentPanel alone does
/// not stop it.
/// </summary>
public virtual void InitSelection() {
    if( (PanelMgr.CurrentPanel) && PanelMgr.CurrentPanel.name != "BallSelect_Panel" ||
	  DisplayBall == null)
    return;
    SetSelectedBallInd();
    UpdateBallSelectionName();
    Vector3	pageposition = BallPages.transform.position;
    pageposition.y = -75;
    BallPages.transform.position = pageposition;
    // For page 2 this gives -150 + 800 * 2 = 1450.
    float	xpos = -150 + (PageSpacing *CurrentSelectedPage);
    pageposition = BallPages.transform.position;
    pageposition.x = xpos;
    BallPages.transform.position = pageposition;
    if(CurrentSelectedPage == 0) PrevButton.active = false; else PrevButton.active = true;
    if(CurrentSelectedPage == PageCount-1)NextButton.active = false; else NextButton.active = true; 
    BallLock.active = false;
    if(PlayerPrefs.HasKey((DisplayBall.name + "Purchased")))
    {
	  SelectBtn.SetActiveRecursively(true);
	  UnlockBtn.SetActiveRecursively(false);
	  BallCostText.gameObject.SetActiveRecursively(false);
	  BallCostText.Text = string.Empty;
    }
    else
    {
	  // Only the root objects are toggled here, where UpdateSelectButtons toggles them
	  // recursively.
	  SelectBtn.active = false;
	  UnlockBtn.active = true;
	  BallLock.active = true;
	  BallCostText.gameObject.SetActiveRecursively(true);
    }
    int gp = ((PlayerPrefs.GetInt("skPinsPurchased") + PlayerPrefs.GetInt("skPinsEarned")) - PlayerPrefs.GetInt("skPinsSpent"));
    GoldpinTotal.Text =  System.Text.RegularExpressions.Regex.Replace((gp + string.Empty), "(\\d)(?=(\\d{3})+$)"	,"$1,"); 
}

/// <summary>
/// Hooks up one indicator per page: it looks up the child "Page_i" made in CreateBallPages, gives
/// it its index and adds its toggle to the static IndSelectPage.PageInd list, which grows on each
/// call.
/// </summary>
public virtual void CreateIndicators() {
    GameObject PageIndicators = GameObject.Find("PageIndicators");
    for(int i = 0; i < (PageCount); i++)
    {
	  IndSelectPage indicatortoggle = PageIndicators.transform.Find(("Page_" + i)).GetComponent("IndSelectPage") as IndSelectPage;
	  indicatortoggle.PageIndex = i;
	  IndSelectPage.PageInd.Add(indicatortoggle.GetComponent("UIStateToggleBtn") as UIStateToggleBtn);
    }
}

public virtual void CreateBallPages() {
    // Rounds up to whole pages of six: 14 keys give 14 / 6 = 2, and since 2.33 - 2 > 0 the count
    // becomes 3.
    PageCount = ((BallKeys.Length / 6));
    if(((BallKeys.Length / 6f) - PageCount) > 0) //remainder
    PageCount += 1;
    GameObject PageIndicators = GameObject.Find("PageIndicators");
    string sel = PlayerPrefs.GetString("SelectedPage");
    for(int i = 0; i < PageCount; i++)
    {
	  GameObject page = new GameObject();
	  page.transform.parent = BallPages.transform;
	  page.name = ("Page_" + i);
	  // Restores the page saved by UpdateSelectedPage; if no name matches, CurrentSelectedPage
	  // keeps its value.
	  if(sel == page.name) CurrentSelectedPage = i;
	  page.transform.localPosition = new Vector3((PageSpacing * i),40,0);
	  GameObject indicator = Instantiate(PageIndicatorRef, PageIndicators.transform.position, PageIndicators.transform.rotation) as GameObject;
	  indicator.name = page.name; 
	  indicator.transform.parent = PageIndicators.transform;
	  // Centres the indicator row on zero: with 3 pages and a spacing of 30, the x positions are
	  // -30, 0 and 30.
	  indicator.transform.localPosition = new Vector3((i*LevelIndSpacing)-((LevelIndSpacing*(PageCount-1))/2),0,0);
	  indicator.layer = LayerMask.NameToLayer("UI");
	  indicator.transform.localScale = new Vector3(LevelIndScale,LevelIndScale,LevelIndScale);
    }
}

/// <summary>
/// Shows the custom controls that fit the stored display ball when it is owned, then makes sure
/// that ball is displayed.
/// </summary>
public virtual void UpdateBallSelectionName () {
    Debug.Log((((("UpdateBallSelectionName - " + PlayerPrefs.GetInt("CurrentPlayer")) + " : ") + PlayerPrefs.GetString((("Player" + PlayerPrefs.GetInt("CurrentPlayer")) + "Name")))));
    string ballname = PlayerPrefs.GetString("DisplayBall");
    string type = PlayerPrefs.GetString(ballname + "Type");
    if(CustomBtn && (PlayerPrefs.HasKey(ballname + "Purchased")))
    {		
	  if(ProShopHelpBtn)
	  if(type == "Custom") ProShopHelpBtn.SetActiveRecursively(true); else ProShopHelpBtn.SetActiveRecursively(false);
	  if(type == "Custom" && PlayerPrefs.HasKey(ballname + "Purchased"))
	  CustomBtn.SetActiveRecursively(true); else CustomBtn.SetActiveRecursively(false);
    }
    SetDisplayBall(ballname,null,false);
}

/// <summary>
/// Fills the name, type and comma-grouped cost labels from the per-ball prefs written by ParseData.
/// The help button follows the type, and the customise button appears only for owned custom balls.
/// </summary>
public virtual void UpdateBallSelection(string ballname) {
    BallNameText.Text = PlayerPrefs.GetString(ballname + "Name");
    BallCostText.Text = System.Text.RegularExpressions.Regex.Replace((PlayerPrefs.GetString(ballname + "Cost") + string.Empty),"(\\d)(?=(\\d{3})+$)"	,"$1,"); 
    string type = PlayerPrefs.GetString(ballname + "Type");
    BallTypeText.Text = ("TYPE: " + PlayerPrefs.GetString(ballname + "Type"));
    
    
    if(CustomBtn){
	  if(ProShopHelpBtn)
	  if(type == "Custom") ProShopHelpBtn.SetActiveRecursively(true); else ProShopHelpBtn.SetActiveRecursively(false);
	  if(type == "Custom" && PlayerPrefs.HasKey(ballname + "Purchased"))
	  CustomBtn.SetActiveRecursively(true); else CustomBtn.SetActiveRecursively(false);
    }
}

/// <summary>
/// Applies the page with no animation, using a zero-time linear move; UpdateSelectedPage is the
/// animated version. Both save the page name so CreateBallPages can restore it.
/// </summary>
public virtual void UpdateSelectedPageImmediate() {
    PlayerPrefs.SetString("SelectedPage",("Page_" + CurrentSelectedPage));
    SetSelectedBallInd();
    Hash	positionmove = new Hash();
    positionmove.Add("x",(-150 + (PageSpacing * CurrentSelectedPage)));
    positionmove.Add("time",0f);
    positionmove.Add("easetype","linear");
    positionmove.Add("ignoretimescale",true);
    iTween.MoveTo(BallPages,positionmove);
    // The Prev and Next buttons hide at the first and last page, so the page index cannot be
    // pushed out of range with them.
    if(CurrentSelectedPage == 0) PrevButton.active = false; else PrevButton.active = true;
    if(CurrentSelectedPage == PageCount-1)NextButton.active = false; else NextButton.active = true; 
}

public virtual void UpdateSelectedPage() {
    PlayerPrefs.SetString("SelectedPage",("Page_" + CurrentSelectedPage));
    SetSelectedBallInd();
    Hash	positionmove = new Hash();
    positionmove.Add("x",(-150 + (PageSpacing * CurrentSelectedPage)));
    // Takes a 0.5 s spring ease, and ignoretimescale keeps it moving when time is scaled.
    positionmove.Add("time",0.5f);
    positionmove.Add("easetype","spring");
    positionmove.Add("ignoretimescale",true);
    iTween.MoveTo(BallPages,positionmove);
    if(CurrentSelectedPage == 0) PrevButton.active = false; else PrevButton.active = true;
    if(CurrentSelectedPage == PageCount-1)NextButton.active = false; else NextButton.active = true; 
}

/// <summary>
/// Scans the whole scene for IndSelectPage components and highlights the one named after the
/// current page, resetting all the others.
/// </summary>
public virtual void SetSelectedBallInd() {
    IndSelectPage[]	indsselect = (IndSelectPage[])Object.FindObjectsOfType(typeof(IndSelectPage));
    foreach(IndSelectPage indicator in indsselect)
    if(indicator.name == ("Page_" + CurrentSelectedPage))
    indicator.UpdateSelection(); else indicator.ResetPage();
}

public virtual void NextBallPage() {
    if(CurrentSelectedPage < PageCount-1) {
	  CurrentSelectedPage++;
	  UpdateSelectedPage();
    }
}

public virtual void PrevBallPage() {
    if(CurrentSelectedPage > 0) {
	  CurrentSelectedPage--;
	  UpdateSelectedPage();
    }
}
//start parsing the ball data
public virtual void ParseData(string data) {
    char[]	delimiter1 = new char[]{"\n"[0]};
    string[]	datasplit1 = data.Split(delimiter1);
    int	i = 0;
    BallKeys = new string[datasplit1.Length];
    BallData = new string[datasplit1.Length];
    for(i = 0; i < datasplit1.Length; i++)
    {
	  char[]	delimite = new char[]{":"[0]};
	  string[]	datasplit = datasplit1[i].Split(delimite);
	  string	ballname = datasplit[0];
	  BallKeys[i] = ballname;
	  BallData[i] = datasplit[1];
	  
	  char[]	delimiter2 = new char[]{","[0]};
	  string[]	datasplit2 = BallData[i].Split(delimiter2);
	  for (int j = 0; j < datasplit2.Length; j++)
	  {
		char[] delimiter3 = new char[]{"="[0]};
		string[] datasplit3 = datasplit2[j].Split(delimiter3);
		// A cost of "0" marks the ball as owned from the start, and the cost is still stored
		// below.
		if((datasplit3[0] == "Cost") && (datasplit3[1] == "0") )
		PlayerPrefs.SetString((ballname + "Purchased"),"1");
		// For custom balls, the stored Speed, Spin and Name are kept instead of the file's values.
		// The type is read from prefs, so on a first run the check works only if Type appears
		// earlier on the same line.
		if(	(datasplit3[0] == "Speed" || datasplit3[0] == "Spin" || datasplit3[0] == "Name") &&
		   (PlayerPrefs.GetString(ballname + "Type") == "Custom")) // use values from ball for these
		continue;
		PlayerPrefs.SetString(ballname + datasplit3[0],datasplit3[1]); 
	  }
    }
}

/// <summary>
/// Gives every icon ball that has a ChangeCubemap the LevelSettings sphere map, and skips slots
/// left null for empty keys.
/// </summary>
public virtual void UpdateBallVisuals() {
    for(int i = 0; i < BallReferences.Length; i++)
    {
	  GameObject ball = BallReferences[i];
	  if(ball) 
	  {
		ChangeCubemap cubemap = ball.GetComponent("ChangeCubemap") as ChangeCubemap;
		if(cubemap)
		{
		    if((settingGO == null))
		    {
			  GameObject levelsettingsGO = GameObject.Find("LevelSettings");
			  if(levelsettingsGO)
			  settingGO = levelsettingsGO.GetComponent("LevelSettings") as LevelSettings;
		    }
		    if(settingGO)
		    cubemap.changeTexture(settingGO.SphereMap);
		}
	  }
    }
}
//set up ball indicators
public virtual void CreateBallIcons() {
    GameObject	curpage = BallPages.transform.Find("Page_0").gameObject;
    int	j = 0;
    int 	k = 0;
    int 	curpagenum = 0;
    BallReferences = new GameObject[BallKeys.Length];
    for(int i = 0; i < BallKeys.Length; i++)
    {		
	  if(BallKeys[i] != string.Empty)
	  {
		GameObject ball = Instantiate(Resources.Load((("BowlingBalls" + "/") + BallKeys[i]), typeof(GameObject))) as GameObject;
		BallReferences[i] = ball;
		ball.rigidbody.useGravity = false;
		ball.rigidbody.isKinematic = false;
		// Icon balls lose their collider and BallController, so they only display.
		Destroy(ball.collider);
		Destroy(ball.GetComponent("BallController"));
		GameObject IconIndicator = Instantiate(BallIconRef, new Vector3(0,0,0), Quaternion.identity) as GameObject;
		IconIndicator.name = BallKeys[i];
		ball.transform.parent = IconIndicator.transform;
		ball.transform.localScale = new Vector3(BallIconScale,BallIconScale,BallIconScale);
		ball.transform.localPosition = new Vector3(0,0,100);
		ball.transform.Rotate(new Vector3(0,250,20));
		ball.BroadcastMessage("DoFirstTimeCheck",SendMessageOptions.DontRequireReceiver);
		ball.BroadcastMessage("DisableMeshScaling",SendMessageOptions.DontRequireReceiver);		
		ball.BroadcastMessage("ScaleParticles",2f,SendMessageOptions.DontRequireReceiver);		
		ball.BroadcastMessage("MatchLayer",SendMessageOptions.DontRequireReceiver);						
		if(ball.GetComponent("CustomBall"))
		CustomBalls.Add(ball);
		
		// Hides the icon ball after it is set up; the shown code does not turn it on again.
		ball.SetActiveRecursively(false);
		BallIcon onclick = IconIndicator.AddComponent("BallIcon") as BallIcon;
		onclick.BallSelectionRef = this;
		UIButton uibtn = IconIndicator.GetComponent("UIButton") as UIButton;
		// Clicks on the icon button go to the BallIcon component added here, which holds a
		// reference back to this component.
		uibtn.scriptWithMethodToInvoke = onclick;
		uibtn.methodToInvoke = "SelectBall";
		// Adds a lock plane for balls not yet owned, named icon name plus "lock" so
		// UpdateSelectButtons can find it; its collider is removed so it does not block clicks.
		if(! PlayerPrefs.HasKey((IconIndicator.name + "Purchased"))) {
		GameObject lockicon = GameObject.CreatePrimitive(PrimitiveType.Plane);
		lockicon.renderer.material = new Material(Shader.Find("Unlit/Transparent"));
		lockicon.renderer.material.mainTexture = Resources.Load("Textures/lock_icon_kw", typeof(Texture2D)) as Texture2D;
		lockicon.transform.parent = IconIndicator.transform;
		lockicon.transform.localScale = new Vector3(7,7,7);
		lockicon.transform.localPosition = new Vector3(0,0,200);
		Vector3 lockangles = lockicon.transform.localEulerAngles;
		lockangles.x = 90;
		lockicon.transform.localEulerAngles = lockangles;
		lockangles = lockicon.transform.localEulerAngles;
		lockangles.y = 0;
		lockicon.transform.localEulerAngles = lockangles;
		lockangles = lockicon.transform.localEulerAngles;
		lockangles.z = 0;
		lockicon.transform.localEulerAngles = lockangles;
		lockicon.layer = LayerMask.NameToLayer("UI");
		lockicon.name = (IconIndicator.name + "lock");
		onclick.Lock = lockicon;
		
		Destroy(lockicon.collider);
		}
		
		IconIndicator.transform.parent = curpage.transform;
		IconIndicator.transform.localPosition = new Vector3(j*BallIconSpacing,k*BallIconSpacing*-1);
		j++;
		// After the sixth icon (j reaches 3 on row 1) it moves to the next page; if that page does
		// not exist, later icons stay on the current page.
		if(j == 3)
		{
		    k++;
		    if((j == 3) && (k==2))
		    {
			  curpagenum++;
			  if(BallPages.transform.Find(("Page_" + curpagenum)))
			  curpage = BallPages.transform.Find(("Page_" + curpagenum)).gameObject;
		    }
		    j = 0;
		}
		if(k == 2)k = 0;
	  }			
    }
}

/// <summary>
/// Each frame it pins BallPages to z = 300, spins the display ball and handles swipe paging.
/// Everything after the z step stops while Rotate is false.
/// </summary>
public virtual void Update() {
    Vector3	pos = BallPages.transform.localPosition;
    pos.z = 300;
    BallPages.transform.localPosition = pos;
    if(! Rotate) return;
    if(DisplayBallParent && Rotate)
    DisplayBallParent.transform.Rotate(0,(Time.deltaTime*7),0);
	
    if(! PanelMgr)
    return;
    if(! PanelMgr.CurrentPanel)
    return;
    if(PanelMgr.CurrentPanel.name != "BallSelect_Panel")
    return;
    if(DialogIn)
    return;
    if(Input.GetMouseButton(0)) {
	  // Swipes only start in the lower 55% of the screen and right of the left 17%, measured in
	  // pixels from the bottom-left.
	  if((Input.mousePosition.y <= (Camera.main.pixelHeight * 0.55f)) &&
	     (Input.mousePosition.x >= (Camera.main.pixelWidth * 0.17f)))	
	  {
		if((isMouseDown == false))
		{
		    isMouseDown = true;
		    LastMousePosition = Input.mousePosition;
		    MouseTimeInput = Time.time;
		}
		else
		{
		    float	difx = (Input.mousePosition.x - LastMousePosition.x)/Camera.main.pixelWidth;
		    // While dragging, the pages follow the finger: a drag of half the screen width shifts
		    // them by 0.5 * 500 = 250 units from the page's resting x.
		    float	pagesX = -150 + (PageSpacing * CurrentSelectedPage) - ((difx) * 500);
		    Vector3	pos1 = BallPages.transform.position;
		    pos1.x = pagesX;
		    BallPages.transform.position = pos1;
		}
		return;
	  }
    }
    if(isMouseDown) {
	  // On release, the speed is the horizontal pixels per second over the whole press.
	  float	mousediffx = (Input.mousePosition.x - LastMousePosition.x)/(Time.time - MouseTimeInput);
	  float	velForceX = Mathf.Clamp(Mathf.Abs(mousediffx), 0, 4000);
	  int	pagediff = CurrentSelectedPage;
	  // A fast flick of 500 px/s or more jumps up to five pages in proportion to speed, so 2000
	  // px/s gives (int)(2000 / 4000 * 5) = 2. A slower drag rounds 0.75 * distance to whole
	  // pages, so 600 px gives (450 + 400) / 800 = 1 and 400 px gives 0.
	  if(velForceX >= 500)
	  pagediff = ((int)(((velForceX)/4000) * 5));
	  else
	  pagediff = ((int)(((Mathf.Abs((Input.mousePosition.x - LastMousePosition.x)))*0.75f + (PageSpacing*0.5f))/PageSpacing));
	  // Dragging right, a non-negative difference, moves to an earlier page; dragging left moves
	  // to a later one. The result is then clamped to the valid pages.
	  if(mousediffx >= 0)
	  pagediff = CurrentSelectedPage - pagediff;
	  else
	  pagediff = CurrentSelectedPage + pagediff;
	  CurrentSelectedPage = Mathf.Clamp(pagediff,0,PageCount-1);
	  UpdateSelectedPage();
	  isMouseDown = false;
    }
}

/// <summary>
/// Stops the ball's spin via a StopSpeed message, then springs it back over 0.8 s to a fixed
/// orientation of (0, 270, 0).
/// </summary>
public virtual void ResetRotation() {
    DisplayBall.SendMessage("StopSpeed",SendMessageOptions.DontRequireReceiver);
    Hash	rotateargs = new Hash();
    rotateargs.Add("x",0);
    rotateargs.Add("y",270);
    rotateargs.Add("z",0);
    rotateargs.Add("easetype","spring");
    rotateargs.Add("time",0.8f);
    iTween.RotateTo(DisplayBall,rotateargs);
}

/// <summary>
/// Needs two calls within 0.5 s to reset: the first arms FirstResetClick and schedules
/// StopResetClick to disarm it, and the second resets and disarms at once.
/// </summary>
public virtual void ResetRotation1() {
    if(FirstResetClick)
    {
	  ResetRotation();
	  StopResetClick();
    }
    else
    {
	  FirstResetClick = true;
	  Invoke("StopResetClick",0.5f);
    }
}

public virtual void StopResetClick() {
    FirstResetClick = false;
}
/// <summary>
/// Sets the same defaults as the field initialisers; Unity fills public serialised fields such as
/// Rotate from the inspector after construction.
/// </summary>
public BallSelection()
{
DefaultBallPagePosition = 150;
LastMousePosition = new Vector2();
BallDataLocation = "BowlingBalls";
BallIconSpacing = 90;
BallIconScale	 = 100;
BallIndScale	 = 1.5f;
BallIndSpacing = 10;
PageSpacing = 800;
LevelIndScale	 = 0.5f;
LevelIndSpacing= 30;
Rotate = true;
}
}
