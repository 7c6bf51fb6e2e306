/*
 * Runs the achievement system: it counts strikes and spares in PlayerPrefs, turns game events into
 * achievement ids with a percent done, reports them and marks finished ones as earned. Finished
 * achievements are queued and shown one at a time as a sliding badge. The same data builds a paged
 * window of badge slots that the player can page through by dragging or with buttons. Awake loads
 * the badge list and the "lang_" strings that the popup text reads. The window takes drag input
 * only after LaunchAchievements sets Ready.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Achievements : MonoBehaviour {
	
	public string GameTag;
	
	public GameObject Badge;
	public SpriteText BadgeText;
	public GameObject BadgeIcon;
	
	/// <summary>
	/// Ids of finished achievements waiting to be shown; BadgeReady lets only one popup be on
	/// screen at a time.
	/// </summary>
	public UnityScript.Lang.Array BadgeQueue = new UnityScript.Lang.Array();
	public bool BadgeReady = true;

	
	public GameObject AchievementWindow;

	public GameObject PrevButton;
	public GameObject NextButton;
	

	public UIPanelManager GUIParent;
	
	
	/// <summary>
	/// The window's x for page 0; each later page moves it PageSpacing further along x.
	/// </summary>
	private int DefaultPagePosition = 125;
	private int PageSpacing = 600;

	private int CurrentPage = 0;
	private int PageCount = 0;

	private Vector2 LastMousePosition = new Vector2();
	private bool isMouseDown = false;
	private float MouseTimeInput;

	private bool Ready = false;

	/// <summary>
	/// One entry per line of AchievementNames; lines that are not "key:value" leave a null entry.
	/// </summary>
	private Badge[] Slots;
	
	public Camera GUI_Cam;
	
	public virtual void Awake () {
		ParseAchievementNames();
		ParseLanguage();
	}

	public virtual void Start () {
		// Replaces any value set in the inspector; AwardAchievement appends it to every id it
		// reports.
		GameTag = PlayerPrefs.GetString("gameTag");
		
		Debug.Log("ACHIEVEMENT: tTag " +GameTag);
	}

	public virtual void LaunchAchievements () {
		if (GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated())
		{
			// Uses the native achievement view when it is available; otherwise it opens the
			// in-game panel.
			GameCenterBinding.showAchievements();
		}
		else
		{
			PlayerPrefs.SetString("Mode", "Achievement");
			
			GUIParent.BringInImmediate("Achievements_Panel");
			
			// Lets LateUpdate take drag input, then snaps the window to the current page without
			// tweening.
			Ready = true;
			
			UpdateSelectedPageImmediate();
		}
		
		Debug.Log("Launching Achievements");
		
	}
	
	public virtual void StrikeAchievement (int streak) {
		// The running total is kept in PlayerPrefs across sessions. For example, the 4th strike
		// reports 40% of gb_10_strikes and 4% of gb_100_strikes. From the 101st strike on, no
		// count achievement is reported.
		var curStrikes = PlayerPrefs.GetInt("stStrikesTotal")+1;
		PlayerPrefs.SetInt("stStrikesTotal", curStrikes);
		Debug.Log(" ACHIEVEMENT (stStrikesTotal): "+PlayerPrefs.GetInt("stStrikesTotal"));
		if(curStrikes == 1) {
			AwardAchievement("gb_strike_1", 100f);

			AwardAchievement("gb_10_strikes", curStrikes / 10f * 100f);
			AwardAchievement("gb_100_strikes", curStrikes / 100f * 100f);
		} else if (curStrikes < 11) {
			AwardAchievement("gb_10_strikes", curStrikes / 10f * 100f);
			AwardAchievement("gb_100_strikes", curStrikes / 100f * 100f);
		} else if (curStrikes < 101) {
			AwardAchievement("gb_100_strikes", curStrikes / 100f * 100f);
		}
		
		// Only exact streak lengths from 2 to 5 award; any other streak length awards nothing.
		if(streak == 2) {
			Debug.Log("ACH: Double");
			AwardAchievement("gb_double_1", 100f);
		} else if(streak == 3){
			Debug.Log("ACH: Turkey");
			AwardAchievement("gb_turkey_1", 100f);
		} else if(streak == 4){
			Debug.Log("ACH: Four Bagger");
			AwardAchievement("game_4X_a_row", 100f);
		} else if(streak == 5){
			Debug.Log("ACH: Five Bagger");
			AwardAchievement("game_5X_a_row", 100f);
		}
	}
	
	public virtual void SpareAchievement () {
		
		var curSpares = PlayerPrefs.GetInt("stSparesTotal")+1;
		PlayerPrefs.SetInt("stSparesTotal", curSpares);
		Debug.Log(" ACHIEVEMENT (stSparesTotal): "+PlayerPrefs.GetInt("stSparesTotal"));
		// Same pattern as strikes: the 15th spare reports 75% of the 20-spare goal and 7.5% of the
		// 200-spare goal.
		if(curSpares < 21) {
			AwardAchievement("career_20_spares", curSpares / 20f * 100f);
			AwardAchievement("career_200_spares", curSpares / 200f * 100f);
		} else if (curSpares < 201) {
			AwardAchievement("career_200_spares", curSpares / 200f * 100f);
		}
		
	}
	
	public virtual void GameScoreAchievement (int gamescore) {
			Debug.Log("ACH: Game Score " + gamescore);

			// Only the highest tier reached is awarded. A score of 260 awards only game_score_250,
			// and a score under 100 awards nothing.
			if(gamescore == 300) {
				Debug.Log("ACH: Perfect Game");
				AwardAchievement("game_score_300", 100f);
			} else if(gamescore >= 250){
				Debug.Log("ACH: 250 Game");
				AwardAchievement("game_score_250", 100f);
			} else if(gamescore >= 200){
				Debug.Log("ACH: 200 Game");
				AwardAchievement("game_score_200", 100f);
			} else if(gamescore >= 150){
				Debug.Log("ACH: 150 Game");
				AwardAchievement("game_score_150", 100f);
			} else if (gamescore >= 100) {
				Debug.Log("ACH: 100 Game");
				AwardAchievement("game_score_100", 100f);
			}
	}
	
	public virtual void GoldPinsAchievement (int gamepins) {
			Debug.Log("ACH: Golden Pins " + gamepins);

			// As with scores, only the highest tier is awarded, so 600 pins awards earn_gp_2.
			if(gamepins >= 1000) {
				Debug.Log("ACH: 1000 Pins");
				AwardAchievement("earn_gp_5", 100f);
			} else if(gamepins >= 500){
				Debug.Log("ACH: 500 Pins");
				AwardAchievement("earn_gp_2", 100f);
			} else if (gamepins >= 100) {
				Debug.Log("ACH: 100 Pins");
				AwardAchievement("earn_gp_1", 100f);
			}
	}
	
	public virtual void SplitAchievement (string splitname) {
		Debug.Log("Split Achievement: " + splitname);
		// The name must match exactly, including case; an unknown name awards nothing.
		if(splitname == "Goal Posts") {
			AwardAchievement("split_goalpost", 100f);
		} else if(splitname == "Cincinnati") {
			AwardAchievement("split_2", 100f);
		} else if(splitname == "Woolworth") {
			AwardAchievement("split_3", 100f);
		} else if(splitname == "Dime Store") {
			AwardAchievement("split_4", 100f);
		} else if(splitname == "Sour Apple") {
			AwardAchievement("split_5", 100f);
		} else if(splitname == "Golden Gate") {
			AwardAchievement("split_6", 100f);
		} else if(splitname == "Christmas Tree") {
			AwardAchievement("split_7", 100f);
		} else if(splitname == "Baby Split") {
			AwardAchievement("split_8", 100f);
		} else if(splitname == "The Big Five") {
			AwardAchievement("split_9", 100f);
		} else if(splitname == "The Big Six") {
			AwardAchievement("split_10", 100f);
		} else if(splitname == "The Greek Church") {
			AwardAchievement("split_11", 100f);
		} else if(splitname == "Clothesline") {
			AwardAchievement("split_12", 100f);
		} else if(splitname == "6-7 Split") {
			AwardAchievement("split_13", 100f);
		} else if(splitname == "3-7 Split") {
			AwardAchievement("split_13", 100f);
		}

	}
	
	public virtual void AwardAchievement (string achievementid, float percentdone) {
		
		// On iPhone, every call reports the percent, even for an achievement that is already
		// earned.
		if(Application.platform == RuntimePlatform.IPhonePlayer ) {
			GameCenterBinding.reportAchievement( achievementid+GameTag, percentdone );
		}
		
	// The local flag is set only when the percent is exactly 100. After that the achievement is
	// never shown again, while smaller percents still reach DisplayAchievement.
	if( PlayerPrefs.GetInt(achievementid) != 1 )
	{
		if(  percentdone == 100f )
		{
			PlayerPrefs.SetInt(achievementid, 1);
		}
		DisplayAchievement( achievementid, percentdone );
		
		
	}
		Debug.Log("Achievement Awarded: " + achievementid +", "+ percentdone );

	}

	public virtual void DisplayAchievement (string achievementid, float percentdone) {
		
		// Partial progress is dropped here, so only finished achievements are queued.
		if( percentdone == 100)
		{
			BadgeQueue.Add(achievementid);
			
			Debug.Log("Display Achievement " + achievementid +" "+ BadgeQueue.length );

			
			NextAchievement();
		}
	}

	public virtual void SlideBadgeOut () {
		// Runs when the 5-second Invoke from NextAchievement fires. When the 1-second slide ends,
		// iTween calls BadgeReadyToMove, which frees the popup for the next queued id.
		iTween.MoveTo(Badge, new Hashtable { {"y", 150}, {"time", 1}, {"easetype", "linear"}, {"ignoretimescale", true}, {"oncomplete", "BadgeReadyToMove"}, {"oncompletetarget", gameObject} });
	}
	
	public virtual void BadgeReadyToMove () {
		BadgeReady = true;
		NextAchievement();
	}
	
	private void ParseLanguage () {
		var tf	= (TextAsset)Resources.Load("AppData", typeof(TextAsset));
		// Each line is split on its first character's type, "\n", so a line ending with "\r" keeps
		// that character in its value.
		string[] lines = tf.text.Split("\n"[0]);
		var i	= 0;
		
		Debug.Log("Language strings:");
		for(i=0; i<lines.Length; i++){
			
			string[] values = lines[i].Split(":"[0]);
			
			// Lines with no colon or with more than one colon are skipped, so a value can't
			// contain ':'.
			if(values != null && values.Length == 2) {
				var key = values[0];
				var val = values[1];
				
				PlayerPrefs.SetString("lang_"+key, val);
			}
		}
		
	}
	
	public virtual void NextAchievement () {
		
		// Does nothing while a badge is showing; BadgeReadyToMove calls it again once the
		// slide-out ends.
		if( BadgeReady == true && BadgeQueue.length > 0) {
			BadgeReady = false;
			
			var achievementid = BadgeQueue.Pop()+"";
			
			// The text comes from the "lang_" keys that ParseLanguage stored; an id with no key
			// shows an empty string.
			var message = PlayerPrefs.GetString("lang_"+achievementid)+"";
			BadgeText.Text = message+"";
			
			BadgeIcon.renderer.material.mainTexture = (Texture2D)Resources.Load("Textures/"+achievementid, typeof(Texture2D));
			
			iTween.MoveTo(Badge, new Hashtable { {"y", 100}, {"time", .25f}, {"easetype", "spring"}, {"ignoretimescale", true} });
			Invoke("SlideBadgeOut", 5);
		}
		
	}
	
	public virtual void CheckAchievementsEarned () {
		
		// Refreshes every slot from the saved flags. SetBadge runs first because it resets the
		// description and colours, which GrayOut then overrides for unearned badges.
		for(var i = 0; i < Slots.Length; i++)
		{
			if (Slots[i] == null) continue;
			Slots[i].SetBadge();
			if (PlayerPrefs.GetInt(Slots[i].name) != 0) {
				Slots[i].Desc.Text = Slots[i].EarnedInfo;
				
			} else {
				Slots[i].Desc.Text = Slots[i].NonEarnedInfo;
				Slots[i].GrayOut();
			}
		}
		
	}
	
	public virtual void ParseAchievementNames () {
		Debug.Log("Building Achievements:");
		
		var tf	= (TextAsset)Resources.Load("AchievementNames", typeof(TextAsset));
		var tfd	= (TextAsset)Resources.Load("AchievementEarned", typeof(TextAsset));
		var tfnd	= (TextAsset)Resources.Load("AchievementNotEarned", typeof(TextAsset));
		
		
		// The three files are matched line by line. The earned and not-earned files must have at
		// least as many lines as the names file, and each matching line must hold a colon, or the
		// lookups below fail.
		string[] lines = tf.text.Split("\n"[0]);
		string[] linesd = tfd.text.Split("\n"[0]);
		string[] linesnd = tfnd.text.Split("\n"[0]);
		
		
		var i	= 0;
		var wInd	= 0;
		var hInd	= 0;
		
		Slots = new Badge[lines.Length];
		
		for(i=0; i<lines.Length; i++){
			
			string[] values = lines[i].Split(":"[0]);
			string[] valuesd = linesd[i].Split(":"[0]);
			string[] valuesnd = linesnd[i].Split(":"[0]);
			
			if(values != null && values.Length == 2) {
				var key = values[0];
				var val = values[1];
				
				var badge = Instantiate(Resources.Load("Prefabs/Badge", typeof(GameObject))) as GameObject;
				badge.name = key;
				
				var b = badge.GetComponent("Badge") as Badge;
				
				b.SetBadge();
				
				Slots[i] = b;
				
				b.Title.Text = val;
				
				b.name = key;
				
				b.EarnedInfo = valuesd[1]+"";
				b.NonEarnedInfo = valuesnd[1]+"";
				
				b.Desc.renderCamera = GUI_Cam;
				
				if (PlayerPrefs.GetInt(key) != 0) {
					b.Desc.Text = b.EarnedInfo;
					
				} else {
					b.Desc.Text = b.NonEarnedInfo;
					b.GrayOut();
				}
				
				badge.transform.parent = AchievementWindow.transform;
				
				// Slots go down a column 60 units apart, five to a column. Each column sits
				// PageSpacing further along negative x, so each column is one page.
				var newy = AchievementWindow.transform.position.y + (hInd*-60);
				var tmpPos2 = badge.transform.position;
				tmpPos2.y = newy;
				badge.transform.position = tmpPos2;
				
				var newx =  0 - (PageSpacing) * wInd;
				var tmpPos = badge.transform.position;
				tmpPos.x = newx;
				badge.transform.position = tmpPos;
				
				var newz = 400;
				var tmpPos3 = badge.transform.position;
				tmpPos3.z = newz;
				badge.transform.position = tmpPos3;
				
				
				hInd++;
				// A full column closes a page. For example, 12 entries fill two full pages and
				// leave 2 on a third, so PageCount becomes 3.
				if(hInd == 5) {
					PageCount++;
					wInd++;
					hInd = 0;
				}
			}
		}
		if(hInd > 0) PageCount++;
		
		UpdateSelectedPage();
	}
	
	public virtual void LateUpdate (){
		
		// Input is ignored until the panel is launched and while the window is missing or
		// inactive.
		if(!Ready || !AchievementWindow || !AchievementWindow.active) {
			return;
		}
		
		if(Input.GetMouseButton(0)) {
			// Presses in the leftmost 17% of the screen don't drag. A held button there falls
			// through to the release handling below.
			if(Input.mousePosition.x >= .17f * Camera.main.pixelWidth) {
				if(!isMouseDown) {
					isMouseDown = true;
					
					LastMousePosition = Input.mousePosition;
					MouseTimeInput = Time.time;
					
				} else {
					// The offset is measured from where the press began, so a drag across the full
					// screen width moves the window 500 units.
					var deltaPage = (Input.mousePosition.x - LastMousePosition.x) / Camera.main.pixelWidth;
					var newx =  DefaultPagePosition + (PageSpacing * CurrentPage) - (deltaPage * 500);
					
					var tmpPos = AchievementWindow.transform.position;
					tmpPos.x = newx;
					
					AchievementWindow.transform.position = tmpPos;
				}
				
				return;
			}
			
			
		}
		if(isMouseDown){
			
			// Average speed in pixels per second over the whole drag, from press to release.
			float tVelocity = (Input.mousePosition.x - LastMousePosition.x)/(Time.time - MouseTimeInput);
			var tSpeed = Mathf.Clamp(Mathf.Abs(tVelocity), 0, 4000);
			
			var jumpPage = CurrentPage;
			// A slow drag goes to the nearest page. For example, a 400-pixel drag gives (340 +
			// 300) / 600, which rounds down to 1 page. A fast flick maps its speed onto 0 to 5
			// pages, so 2000 px/s gives 2 pages.
			if(!(tSpeed >= 500)) {
				jumpPage = (int)((Mathf.Abs(Input.mousePosition.x - LastMousePosition.x)* .85f) + PageSpacing*.5f) / PageSpacing;
			} else {
				jumpPage = (int)((tSpeed/4000)  * 5);
			}
			
			// Dragging left (negative velocity) moves toward later pages, and dragging right moves
			// toward earlier ones.
			if(!(tVelocity >= 0)) {
				jumpPage = CurrentPage + jumpPage;
			} else {
				jumpPage = CurrentPage - jumpPage;
			}
			
			// The page is clamped so a long flick stops at the first or last page.
			CurrentPage = Mathf.Clamp(jumpPage, 0, PageCount-1);
			
			UpdateSelectedPage();
			isMouseDown = false;
		}
	}
	
	/// <summary>
	/// Same layout as UpdateSelectedPage, but the window is placed at once instead of tweened. The
	/// arrows are hidden at either end, and with a single page both are hidden.
	/// </summary>
	public virtual void UpdateSelectedPageImmediate () {
	
		var newx =  DefaultPagePosition + (PageSpacing * CurrentPage);
		var tmpPos = AchievementWindow.transform.position;
		tmpPos.x = newx;
		
		AchievementWindow.transform.position = tmpPos;
		
		if(CurrentPage == 0) {
			PrevButton.active = false;
		} else {
			PrevButton.active = true;	
		}
		
		if(CurrentPage == PageCount-1) {
			NextButton.active = false;
		} else {
			NextButton.active = true;	
		}
	}
	
	public virtual void UpdateSelectedPage () {
		iTween.MoveTo(AchievementWindow, new Hashtable { {"x", DefaultPagePosition + (PageSpacing * CurrentPage)}, {"time", .5f}, {"easetype", "spring"}, {"ignoretimescale", true} });
		if(CurrentPage == 0) {
			PrevButton.active = false;
		} else {
			PrevButton.active = true;	
		}
		
		if(CurrentPage == PageCount-1) {
			NextButton.active = false;
		} else {
			NextButton.active = true;	
		}
	}
	
	public virtual void NextPage () {
		if(CurrentPage < PageCount-1) {
			CurrentPage = CurrentPage + 1;
			UpdateSelectedPage();
		}
	}
	
	public virtual void PrevPage () {
		if(CurrentPage > 0){
			CurrentPage = CurrentPage - 1;
			UpdateSelectedPage();
		}
	}
	
	public virtual void StopPanelMovement () {
		//**Reset the location before hide
		iTween.Stop(AchievementWindow);
		
		var newx =  DefaultPagePosition + (PageSpacing * CurrentPage);
		var tmpPos = AchievementWindow.transform.position;
		tmpPos.x = newx;
		
		AchievementWindow.transform.position = tmpPos;
		
		var z = 160;
		var tmpPos2 = AchievementWindow.transform.localPosition;
		tmpPos2.z = z;
		
		AchievementWindow.transform.localPosition = tmpPos2;
		
		PlayerPrefs.SetString("Mode", "Menu");
	}
}
