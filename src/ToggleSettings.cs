/*
 * Runs a settings screen. It loads on/off preferences from PlayerPrefs into toggle buttons, flips
 * those preferences when buttons are pressed, and applies audio changes to objects found by tag.
 * Global keys (MUSIC, SOUND, COMM, VOICE, TUTORIAL) sit beside per-player keys that end with the
 * stored CurrentPlayer number. SetToggleMenu pushes stored values into the checkboxes. Each Toggle
 * method rewrites one key, and most of them also tag an analytics event. In free builds, steering
 * stays locked until UnlockSteering spends pins to unlock it.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

[System.Serializable]
public class ToggleSettings : MonoBehaviour
{
	
	/// <summary>
	/// SetToggleState(1) shows a checkbox as on and 0 as off. The Toggle methods below only write
	/// preferences, so stored values reach these checkboxes through SetToggleMenu.
	/// </summary>
	public UIStateToggleBtn CheckBox_Commentary ;
	public UIStateToggleBtn CheckBox_FollowMode ;
	public UIStateToggleBtn CheckBox_Music ;
	public UIStateToggleBtn CheckBox_Sound ;
	public UIStateToggleBtn CheckBox_Tutorial ;
	public UIStateToggleBtn CheckBox_Fullscreen ;
	public UIStateToggleBtn CheckBox_Voice ;
	public UIStateToggleBtn CheckBox_Replay ;
	public UIStateToggleBtn CheckBox_Steering ;
	
	public SpriteText NameEntrySteerText ;
	public GameObject CheckBoxBackPlate ;
			
	public GameObject SettingsGroup ;
	
	public LevelController LevelControl ;
	public GameObject UpgradeBtn ;
	public UIPanelManager PanelMgr;
	
	public SpriteText GoldpinTotal;
	public Main_Menu MainMenu; 
	
	public GameObject UnlockSteeringObject;
	public AudioClip sfx_unlock_ball;
	
	public virtual void  Awake (){
		// Unity destroys the object at the end of the frame. After that, the
		// `if(CheckBox_Fullscreen)` test in SetToggleMenu is false and the fullscreen checkbox is
		// skipped.
		Destroy(CheckBox_Fullscreen.transform.parent.gameObject);
		
		// Transform.position returns a Vector3 copy, so the copy is edited and then assigned back
		// to move the group to y = -25.
		Vector3 settingsPos = SettingsGroup.transform.position;
		settingsPos.y = -25;
		SettingsGroup.transform.position = settingsPos;
					
		GameObject[] g = GameObject.FindGameObjectsWithTag("Voice");
		foreach (GameObject go in g){
			// A missing VOICE key reads as 0 here, which mutes voice, as in ToggleVoice.
			if (PlayerPrefs.GetInt("VOICE") != 0)
			{
				go.audio.mute = false;
				go.audio.volume = 1;
			}
			else
			{
				go.audio.mute = true;
				go.audio.volume = 0;
			}
		}
		
		// The ad-fetch callbacks only write log lines. OnDisable removes them so the static events
		// stop calling this component.
		GreystripeManager.failedToFetchAdEvent += GreyStripeFailed;
		GreystripeManager.fetchedAdEvent += GreyStripeAdLoaded;

	}
	
	public virtual void  OnDisable (){
		GreystripeManager.failedToFetchAdEvent -= GreyStripeFailed;
		GreystripeManager.fetchedAdEvent -= GreyStripeAdLoaded;
	}
	
	public virtual void  GreyStripeFailed ( string error  ){
		Debug.Log ("GreyStripe:Failed to fetch ad:" + error );
	}
	
	public virtual void  GreyStripeAdLoaded (){
		Debug.Log ("GreyStripe:Ad Loaded");
	}
	
	/// <summary>
	/// A stored value of exactly 1 shows a box as on; 0, a missing key or any other value shows it
	/// off. Per-player boxes are set only when CurrentPlayer is nonzero, and the ad banner is torn
	/// down last.
	/// </summary>
	public virtual void  SetToggleMenu (){
		
		if(LevelControl)
		LevelControl.HLBtn3();
			
		if(	PlayerPrefs.GetInt("MUSIC") == 1){
			CheckBox_Music.SetToggleState(1);
		}
		else{
			CheckBox_Music.SetToggleState(0);
		}
		
		if(	PlayerPrefs.GetInt("SOUND") == 1){
			CheckBox_Sound.SetToggleState(1);
		}
		else{
			CheckBox_Sound.SetToggleState(0);
		}
		
		if(	PlayerPrefs.GetInt("COMM") == 1){
			CheckBox_Commentary.SetToggleState(1);
		}
		else{
			CheckBox_Commentary.SetToggleState(0);
		}
		
		if(	PlayerPrefs.GetInt("VOICE") == 1){
			CheckBox_Voice.SetToggleState(1);
		}
		else{
			CheckBox_Voice.SetToggleState(0);
		}
		
		if(	PlayerPrefs.GetInt("TUTORIAL") == 1){
			CheckBox_Tutorial.SetToggleState(1);
		}
		else{
			CheckBox_Tutorial.SetToggleState(0);
		}
		
		if(CheckBox_Fullscreen){
			if(	Screen.fullScreen == true){
				CheckBox_Fullscreen.SetToggleState(1);
			}
				else{
				CheckBox_Fullscreen.SetToggleState(0);
			}
		}
		
		// Per-player keys append the player number, so player 2 reads "REPLAY_2", "FOLLOW_2" and
		// "STEER_2".
		int curplayer = PlayerPrefs.GetInt("CurrentPlayer");
		if(curplayer != 0)
		{
			if(CheckBox_Replay)
			{
				if(	PlayerPrefs.GetInt("REPLAY_" + curplayer) == 1){
					CheckBox_Replay.SetToggleState(1);
				}
				else{
					CheckBox_Replay.SetToggleState(0);
				}
			}
			
			if(CheckBox_FollowMode){
				if(	PlayerPrefs.GetInt("FOLLOW_" + curplayer) == 1){
					CheckBox_FollowMode.SetToggleState(1);
				}
				else{
					CheckBox_FollowMode.SetToggleState(0);
				}
			}
			
			if(CheckBox_Steering)
			{

				// Free builds are recognised by gameTag. free_steering is seeded to 0 so the key
				// exists. Steering shows its stored STEER value only after it has been unlocked
				// (1.0) and while an unlock object is assigned; in every other case it is forced
				// off.
				if (PlayerPrefs.GetString ("gameTag") == "_Free" || PlayerPrefs.GetString ("gameTag") == "_HD_Free") 
				{
					if (!PlayerPrefs.HasKey ("free_steering")) 
					{
						PlayerPrefs.SetFloat ("free_steering", 0);
					}
					
					if (UnlockSteeringObject && PlayerPrefs.GetFloat ("free_steering") == 1.0f) 
					{
						UnlockSteeringObject.SetActiveRecursively (false);
						
						if (PlayerPrefs.GetInt ("STEER_" + curplayer) == 1) {
							CheckBox_Steering.SetToggleState (1);
						} else {
							CheckBox_Steering.SetToggleState (0);
						}
					}
					else {
						CheckBox_Steering.SetToggleState (0);
					}
				}
				else
				{
					// Outside the free builds steering needs no unlock, so the unlock offer is
					// hidden.
					if(UnlockSteeringObject)
						UnlockSteeringObject.SetActiveRecursively(false);
						
					if(	PlayerPrefs.GetInt("STEER_" + curplayer) == 1)
					{
						CheckBox_Steering.SetToggleState(1);
					}
					else
					{
						CheckBox_Steering.SetToggleState(0);
					}
				}
			}
		}
		
		AdBinding.destroyAdBanner();
		Debug.Log ("Destroy Ad Banner...");
	}
	
	
	/// <summary>
	/// A missing MUSIC key reads as 0, so the first press turns music on. Every "Music"-tagged
	/// source is then set to 0.4 volume when on, or 0 when off.
	/// </summary>
	public virtual void  ToggleMusic (){		
		if(PlayerPrefs.GetInt("MUSIC") == 1){
			LocalyticsBinding.tagEvent("Settings_MusicOff");
			PlayerPrefs.SetInt("MUSIC", 0);
		}
		else{
			LocalyticsBinding.tagEvent("Settings_MusicOn");
			PlayerPrefs.SetInt("MUSIC", 1);
		}
		
		GameObject[] g = GameObject.FindGameObjectsWithTag("Music");
		foreach (GameObject go in g){
			if (PlayerPrefs.GetInt("MUSIC") != 0){
				go.audio.volume = 0.4f;
			}
			else{
				go.audio.volume = 0;
			}
		}
	}
	
	public virtual void  ToggleVoice ()
	{		
		// A missing key counts as off, as at startup, so a first toggle turns voice on.
		if (PlayerPrefs.GetInt("VOICE") == 1) {
			LocalyticsBinding.tagEvent("Settings_VoiceOff");
			PlayerPrefs.SetInt("VOICE", 0);
		}
		else {
			LocalyticsBinding.tagEvent("Settings_VoiceOn");
			PlayerPrefs.SetInt("VOICE", 1);
		}
		
		GameObject[] g = GameObject.FindGameObjectsWithTag("Voice");
		foreach (GameObject go in g)
		{
			if (PlayerPrefs.GetInt("VOICE") != 0)
			{
				go.audio.mute = false;
				go.audio.volume = 1;
			}
			else
			{
				go.audio.mute = true;
				go.audio.volume = 0;
			}
		}
	}
	
	public virtual void  ToggleTut (){
		if (PlayerPrefs.GetInt("TUTORIAL") == 1) {
			LocalyticsBinding.tagEvent("Settings_TutorialOff");
			PlayerPrefs.SetInt("TUTORIAL", 0);
		}
		else{
			LocalyticsBinding.tagEvent("Settings_TutorialOn");
			PlayerPrefs.SetInt("TUTORIAL", 1);
		}
	}
	
	public virtual void  ToggleFullscreen (){
			Screen.fullScreen = !Screen.fullScreen;
		}
	
	/// <summary>
	/// The int preference becomes the volume directly: 1 gives full volume and 0 gives silence. The
	/// same holds for commentary below.
	/// </summary>
	public virtual void  ToggleSound (){
		if(PlayerPrefs.GetInt("SOUND") == 1){
			LocalyticsBinding.tagEvent("Settings_SoundOff");
			PlayerPrefs.SetInt("SOUND", 0);
		}
		else{
			LocalyticsBinding.tagEvent("Settings_SoundOn");
			PlayerPrefs.SetInt("SOUND", 1);
		}
		
		GameObject[] g = GameObject.FindGameObjectsWithTag("Sound");
		foreach (GameObject go in g){
			go.audio.volume = PlayerPrefs.GetInt("SOUND");
		}
	}
	
	public virtual void  ToggleCommentary ()
	{		
		if (PlayerPrefs.GetInt("COMM") == 1) {
			LocalyticsBinding.tagEvent("Settings_CommentatorsOff");
			PlayerPrefs.SetInt("COMM", 0);
		} else {
			LocalyticsBinding.tagEvent("Settings_CommentatorsOn");
			PlayerPrefs.SetInt("COMM", 1);
		}
		
		GameObject[] g = GameObject.FindGameObjectsWithTag("Commentators");
		foreach (GameObject go in g){
			go.audio.volume = PlayerPrefs.GetInt("COMM");
		}
	}
	
	/// <summary>
	/// Flips the follow flag for the current player; unlike the other toggles, it tags no analytics
	/// event.
	/// </summary>
	public virtual void  ToggleFollowMode (){
		Debug.Log ("ToggleFollowMode");
		int curplayer = PlayerPrefs.GetInt("CurrentPlayer");
		if(	PlayerPrefs.GetInt("FOLLOW_" + curplayer) == 1){
			PlayerPrefs.SetInt("FOLLOW_" + curplayer, 0);
		}
		else {
			PlayerPrefs.SetInt("FOLLOW_" + curplayer, 1);
		}
	}
	
	public virtual void  ToggleReplay (){
		Debug.Log ("ToggleReplay");
		
		int curplayer = PlayerPrefs.GetInt("CurrentPlayer");
		if(PlayerPrefs.GetInt("REPLAY_" + curplayer) == 1){
			LocalyticsBinding.tagEvent("Settings_ReplayOff");
			PlayerPrefs.SetInt("REPLAY_" + curplayer, 0);
		}
		else{
			LocalyticsBinding.tagEvent("Settings_ReplayOn");
			PlayerPrefs.SetInt("REPLAY_" + curplayer, 1);
		}
	}
	
	public virtual void  ToggleSteering (){
		Debug.Log ("ToggleSteering");
		// A locked free build leaves the preference unchanged and forces the checkbox back to off.
		if(PlayerPrefs.GetString("gameTag") == "_Free" || PlayerPrefs.GetString("gameTag") == "_HD_Free") {
			if (PlayerPrefs.GetFloat("free_steering") == 0) {
				CheckBox_Steering.SetToggleState(0);
				return;
			}
		}
			
		int curplayer = PlayerPrefs.GetInt("CurrentPlayer");
		if(PlayerPrefs.GetInt("STEER_" + curplayer) == 1){
			LocalyticsBinding.tagEvent("Settings_TurnOffSteer");
			PlayerPrefs.SetInt("STEER_" + curplayer, 0);
		}
		else{
			LocalyticsBinding.tagEvent("Settings_TurnOnSteer");
			PlayerPrefs.SetInt("STEER_" + curplayer, 1);
			
		}
		
		// After the steering flag changes, focus goes back to the name entry field.
		if(MainMenu)
			MainMenu.GiveFocusBackToNameEntry();
		
		Debug.Log ("ToggleSteer " + PlayerPrefs.GetInt("STEER_" + curplayer));

	}
	
	
	/// <summary>
	/// Opens the default link, then steps the panel manager back one panel.
	/// </summary>
	public virtual void  Upsell (){
		string enlink = "";
		string deflink = "http://www.studio.example";
		
		if(enlink != "")
			deflink = enlink;
		
		Application.OpenURL(deflink);
		PanelMgr.MoveBack();
		Debug.Log ("Opening URL: " + deflink);
	}
	
	/// <summary>
	/// Tags an analytics event and opens a fixed store page; UpsellWordUp below does the same with
	/// its own event and page.
	/// </summary>
	public virtual void  UpsellQB (){
		string qblink = "http://itunes.apple.com/us/app/qbeez/id297757688?mt=8";
		LocalyticsBinding.tagEvent("Settings_UpsellQB");
		Application.OpenURL(qblink);
	}
	
	public virtual void  UpsellWordUp (){
		string wordlink = "http://itunes.apple.com/us/app/word-up/id304683114?mt=8";
		LocalyticsBinding.tagEvent("Settings_UpsellWordUp");
		Application.OpenURL(wordlink);
	}
	
	/// <summary>
	/// Shows the Confirm_Upgrade panel at once; CloseUpsell steps back from it.
	/// </summary>
	public virtual void  BringUpUpsellFromLevel (){
		PanelMgr.BringInImmediate("Confirm_Upgrade");
	}
	
	public virtual void  CloseUpsell (){
		PanelMgr.MoveBack();
	}
	
	public virtual void  UnlockSteering ()
	{
	// The balance is purchased plus earned minus spent. An unlock costs 5000, which is charged by
	// adding it to skPinsSpent. For example, a balance of 6200 becomes 1200 after unlocking.
	int tGP = (PlayerPrefs.GetInt ("skPinsPurchased") + PlayerPrefs.GetInt ("skPinsEarned")) - PlayerPrefs.GetInt ("skPinsSpent");
	int newPPs = 5000;
		
	if (tGP >= 5000)
	{
		PlayerPrefs.SetFloat ("free_steering", 1.0f);
		UnlockSteeringObject.SetActiveRecursively(false);
		PlayerPrefs.SetInt ("skPinsSpent", newPPs + PlayerPrefs.GetInt ("skPinsSpent"));
		LocalyticsBinding.tagEvent("Settings_UnlockSteering");
		
		int newGP = (PlayerPrefs.GetInt ("skPinsPurchased") + PlayerPrefs.GetInt ("skPinsEarned")) - PlayerPrefs.GetInt ("skPinsSpent");
		// The regex puts a comma after any digit that is followed by a whole number of three-digit
		// groups up to the end. 1200 becomes "1,200" and 1234567 becomes "1,234,567".
		GoldpinTotal.Text = Regex.Replace(newGP + string.Empty, @"(\d)(?=(\d{3})+$)", "$1,");
		
		// The total display gets a punch-scale of half a unit for half a second. ignoretimescale
		// lets it play even while Time.timeScale is 0.
		iTween.PunchScale(GoldpinTotal.gameObject, new Hashtable{{"amount", new Vector3(0.5f, 0.5f, 0.5f)}, {"time", 0.5f}, {"ignoretimescale", true}});
		
		// The unlock sound plays only when the SOUND preference is nonzero.
		if (PlayerPrefs.GetInt ("SOUND") != 0)
			audio.PlayOneShot (sfx_unlock_ball);
		
		
	} 
	else
	{
			// When the balance is under 5000, no preference changes and the Confirm_NoGP panel is
			// shown.
			PanelMgr.BringInImmediate("Confirm_NoGP");
	}
	}
	
}
