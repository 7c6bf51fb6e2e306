using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class ShareMgr : MonoBehaviour
{
	 /*
	 * The share mgr script controls how the custom ball are saved and share to facebook, twitter, and email
	 */
	public BallSelection BallMgr;
	
	// Snapshot Camera for the ball screen shot
	public Camera Cam;
	// The target texture where the ball image is being captured
	public RenderTexture TargetShot;
	// The captured image of the ball
	public Texture2D ScreenShot;
	// Cameras that render the ball into the target texture
	public Camera SnapCam1;
	public Camera SnapCam2;
	// The frame object that is placed around the ball. The ball still in its aspect ratio
	public GameObject Frame;
	// Vector3 positions for the ball snapshot stage. The default position is the start position
	// The target position is how the ball will move to the a new position
	public Vector3 DefaultPosition;
	public Vector3 TargetPosition;
	public Vector3 DefaultLeftPosition;
	
	public float DefaultSize=200.000f;
	public float TargetSize=125.000f;
	public bool bGetReady;
	public bool bDone;
	
	// The left panel where the ball sits
	public GameObject LeftPanel;
	public GameObject BottomPanel;
	// The share menu
	public GameObject ShareMenu;
	
	public GameObject ImagePlane;
	
	private byte[] ShotBytes;
	private string ShotPath;
	
	public GameObject Dialog;
	public GameObject ScreenBtn;
	public GameObject BackBtn;
	public GameObject ContestBtn;
	public SpriteText OutputText;
	
	public GameObject ContestDialog;
	public SpriteText ContestText;
	public SpriteText ContestTextTitle;
	public SpriteText ContestTextTitle2;
	
	public virtual void BringDialog()
	{
		var Ball=BallMgr.DisplayBall.name;
		var TypeOfBall=PlayerPrefs.GetString(Ball+"Type");
		var FacebookContest=PlayerPrefs.GetString("FacebookContest",string.Empty);
		
		// The contest button is hidden by scaling it to zero rather than deactivating it.
		ContestBtn.transform.localScale=new Vector3(0.000f,0.000f,0.000f);
		iTween.MoveTo(Dialog,new Hashtable{{"y",300},{"islocal",true},{"time",2f},{"easetype","spring"}});
		OutputText.Text=string.Empty;
		
		BackBtn.SetActiveRecursively(false);
		ScreenBtn.SetActiveRecursively(false);
		// Handlers are added on each opening and removed in CloseDialog; opening twice without
		// closing registers them twice.
		FacebookManager.loginFailedEvent+= F_LoginFailed;
		FacebookManager.loginSucceededEvent+= F_Login;
		
		TwitterAndroidManager.requestFailedEvent+=T_Postfailed;
		// Each lambda here is a new delegate instance, so the matching removal in CloseDialog does
		// not detach it; these handlers accumulate on every opening.
		TwitterAndroidManager.requestSucceededEvent+=(result)=>{
			T_Post();
		} ;
		TwitterAndroidManager.loginDidSucceedEvent+=(username)=>{T_Login();};
		TwitterAndroidManager.loginDidFailEvent+= T_Postfailed;
	}
	
	public virtual void CloseDialog()
	{
		iTween.MoveTo(Dialog,new Hashtable{{"y",-300},{"islocal",true},{"time",1f},{"easetype","spring"}});
		BackBtn.SetActiveRecursively(true);
		ScreenBtn.SetActiveRecursively(true);
		
		FacebookManager.loginFailedEvent-= F_LoginFailed;
		FacebookManager.loginSucceededEvent-= F_Login;
		
		TwitterAndroidManager.requestFailedEvent-=T_Postfailed;
		TwitterAndroidManager.requestSucceededEvent-=(result)=>{
			T_Post();
		} ;
		TwitterAndroidManager.loginDidSucceedEvent-=(username)=>{T_Login();};
		TwitterAndroidManager.loginDidFailEvent-= T_Postfailed;
	}
	
	public virtual void GetReadyToShare()
	{
		// Guards against restarting the tweens and overwriting DefaultLeftPosition with a
		// mid-animation position.
		if(bGetReady)return;
		
		BallMgr.Rotate=false;
		bGetReady=true;
		bDone=false;
		
		// Captured before the tween so ZoomOut can return the panel to where it started.
		DefaultLeftPosition=LeftPanel.transform.localPosition;
		iTween.MoveTo(LeftPanel,new Hashtable{{"x",-600},{"y",60},{"islocal",true},{"time",2f}});
		iTween.MoveTo(BottomPanel,new Hashtable{{"y",-200},{"islocal",true},{"time",2f}});
		
		// The menu is snapped off-screen first so the delayed tween always rises from the same
		// start point.
		ShareMenu.transform.localPosition = new Vector3(-12.000f,-500.000f,1200.000f);
		iTween.MoveTo(ShareMenu,new Hashtable{{"position",new Vector3(-12.000f,-10.000f,1200.000f)},{"time",2f},{"delay",0.8f}});
	}
	
	public virtual void ZoomOut()
	{
		// ZoomOut and GetReadyToShare flip bGetReady and bDone so only one of the two camera
		// easings runs in Update.
		if(bDone)return;
		
		BallMgr.Rotate=true;
		bDone = true;
		bGetReady=false;
		iTween.MoveTo(LeftPanel,new Hashtable{{"position",DefaultLeftPosition},{"islocal",true},{"time",2f}});
		iTween.MoveTo(BottomPanel,new Hashtable{{"y",0},{"islocal",true},{"time",2f}});
		iTween.MoveTo(ShareMenu,new Hashtable{{"position",new Vector3(-12.000f,-500.000f,1200.000f)},{"time",2f}});
	}
	
	public virtual void OnZoomInUpdate()
	{
		// Lerping by deltaTime times a rate eases toward the target without reaching it exactly;
		// at 60 fps each frame covers about 2.5% of the remaining gap (1.5/60).
		Cam.orthographicSize = Mathf.Lerp(Cam.orthographicSize,TargetSize,Time.deltaTime*1.500f);
        Cam.gameObject.transform.localPosition = Vector3.Lerp(Cam.gameObject.transform.localPosition,TargetPosition,Time.deltaTime*1.500f);

	}
	
	public virtual void OnZoomOutUpdate()
	{
		// Zooming out uses a faster rate of 2, about 3.3% of the remaining gap per frame at 60
		// fps.
		Cam.orthographicSize = Mathf.Lerp(Cam.orthographicSize,DefaultSize,Time.deltaTime*2.000f);
        Cam.gameObject.transform.localPosition = Vector3.Lerp(Cam.gameObject.transform.localPosition,DefaultPosition,Time.deltaTime*2.000f);
	}
	
	public virtual void Update()
	{
		if(bGetReady)OnZoomInUpdate();
		else if(bDone)OnZoomOutUpdate();
	}
	
	public virtual void ShareEmail()
	{
		ShareHelper();
	}
	
	public virtual void ShareHelper()
	{
		Debug.Log("Share helper");
		var subject = "My Custom Ball";
		// The body is HTML, so breaks use br tags rather than newlines.
		var message = "<br><br>";
		var clickHere = "http://www.studio.example/";
		message+="<br><br>Check out the custom ball I made in Gutterball: Golden Pin Bowling.<br>";
		message+= clickHere;
		LocalyticsBinding.tagEvent("Social_ShareBallEmail");
		// Passing true marks the body as HTML; ShotPath is the attachment, so SnapShot must have
		// run first.
		EtceteraAndroid.showEmailComposer( string.Empty, subject, message, true, ShotPath );					

	}
	
	public virtual void ShareTwitter()
	{
		if(TwitterAndroid.isLoggedIn())
		{
			OutputText.Text="Sending...";
			TwitterAndroid.postUpdateWithImage("My Custom Ball from Gutterball:Golden Pin Bowling",ShotBytes);
			// The text switches to "Image Shared" two seconds later on a timer, whatever the
			// result of the post.
			Invoke("HackSent",2.000f);

		}else
		{
			TwitterAndroid.showLoginDialog();
		}
	}
	
	public virtual void HackSent()
	{
		OutputText.Text="Image Shared";
	}
	
	public virtual void ShareFacebook()
	{
		// First, see if the user has authenticated the app
		if(FacebookAndroid.isSessionValid())
		{
			OutputText.Text="Sending...";
			var data = new Dictionary<string,object>();
			data["message"]="My Custom Ball from Gutterball:Golden Pin Bowling";
			
			data["source"] = ShotPath;
			data["fileUpload"]=true;
			
			// Both the graph request and postImage send the same picture, and each calls
			// FB_PostMessage on completion.
			Facebook.instance.graphRequest("me/photos",Prime31.HTTPVerb.POST,data,FB_PostMessage);
			Facebook.instance.postImage(ShotBytes,"My Custom Ball from Gutterball:Golden Pin Bowling",FB_PostMessage);
		}else
		{
			FacebookAndroid.loginWithRequestedPermissions(new string[]{"publish_actions","user_games_activity","photo_upload","status_update","publish_stream"});
		}
	}
	
	public virtual void ShareFacebookContest()
	{
	}
	
	public virtual void FB_Test(string error,object result)
	{
		Debug.Log("FB_MessageSent");
	}
	
	public virtual void FB_PostMessage(string error,object result)
	{
		Debug.Log("FB_PostMessage: "+error);
		// Facebook errors reuse the Twitter failure handler, which only writes the error text.
		if(error!=null)T_Postfailed(error);
		else
		{
			OutputText.Text="Image Shared";
			LocalyticsBinding.tagEvent("Social_ShareBallFacebook");
		}
	}
	
	public virtual void FB_PostMessageContest(string error,object result)
	{
		Debug.Log("FB_PostMessage: "+error);
		if(error!=null)T_Postfailed(error);
		else
		{
			OutputText.Text="Image Shared";
			LocalyticsBinding.tagEvent("Social_ShareBallFacebook");
			ContestDialog.SetActiveRecursively(true);
		}
	}

	public virtual void T_Post()
	{
		OutputText.Text="Image Shared";
		LocalyticsBinding.tagEvent("Social_ShareBallTwitter");
	}
	
	public virtual void T_Postfailed(string error)
	{
		OutputText.Text="Error:"+error;

	}
	
	public virtual void SnapShot()
	{
		/* This function uses a snapshot camera that renders a copy of the ball it into a texture
		 * This texture is then captured into a byte array. Use this byte array as the source to upload an
		 * image to twitter facebook, or email */
		 
		// First check, to see if the image snapshot already exitst
		if (ScreenShot)
		{
			// If it does, proceed to destroy it.
			Destroy (ScreenShot);
			// Un-load the assets for memory management
			Resources.UnloadUnusedAssets();
			//Clean up garbage
			System.GC.Collect();
		}
		// By default, the frame and image plane are disabled by default
		Frame.SetActiveRecursively(true);
		// Set the target render texture to texture. This is the texture that is targeted to render the scene
		RenderTexture.active = TargetShot;
		// 512 by 512 must match the area read below; RenderTexture.active has to be set before
		// ReadPixels reads from it.
		ScreenShot= new Texture2D(512, 512, TextureFormat.RGB24, false);
		//Snapshot camera renders the ball
		SnapCam2.Render();
		SnapCam1.Render();
		// Turn the frame object off again
		Frame.SetActiveRecursively(false);
		//  Read the pixels into a texture object	
		ScreenShot.ReadPixels (new Rect (0,0,512,512), 0, 0);
		// Save it into a byte array. This is what will be uploaded
		ScreenShot.Apply(false,false);
		
		ShotBytes = ScreenShot.EncodeToPNG();
		// A new GUID name per shot keeps earlier files from being overwritten or attached by
		// mistake.
		var fileName = System.Guid.NewGuid()+".png";
		if(Application.platform==RuntimePlatform.IPhonePlayer)
			ShotPath=GetiPhoneDocumentsPath ()+fileName;
		else ShotPath = Application.temporaryCachePath+"/"+fileName;
		File.WriteAllBytes (ShotPath,ShotBytes);
		BringDialog();
	
		// Cleared last so later rendering is not read from or directed at the snapshot texture.
		RenderTexture.active=null;
	}
	
	public virtual string GetiPhoneDocumentsPath ()
	{
		string _documentPath;
		// Removes the trailing five characters of dataPath, then the last folder, to reach the
		// app's root before adding Library/Caches.
		_documentPath=Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		_documentPath=_documentPath.Substring(0, _documentPath.LastIndexOf("/")); 
		return _documentPath +  "/Library/Caches/";
 
	}
	
	public virtual void T_Login()
	{
		LocalyticsBinding.tagEvent("Social_TwitterLogin");
	}
	
	public virtual void F_Login()
	{
		LocalyticsBinding.tagEvent("Social_FacebookLogin");
	}
	
	public virtual void T_LoginFailed(string error)
	{
		
	}
	
	public virtual void F_LoginFailed(string error)
	{
		
	}
	
	public virtual void SeeContest()
	{
		var url = PlayerPrefs.GetString("FacebookContestURL");
		Debug.Log("Open Contest "+url);
		// Only opens a browser when a contest URL has been stored.
		if(url!=String.Empty)Application.OpenURL(url);
		ContestDialog.SetActiveRecursively(false);
	}
	
	public virtual void CancelContest()
	{
		ContestDialog.SetActiveRecursively(false);
	}
}
