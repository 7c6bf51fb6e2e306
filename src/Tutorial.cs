/*
 * Shows an animated hand and a caption that demonstrate one of six control tips, picked by the
 * level's tip number. PlayTutorial is the entry point: it checks the TUTORIAL preference, then
 * either resumes a tip already shown or starts the matching Play*Tut method, which activates the
 * objects, starts the ShowTut fade-in and gives the hand an iTween motion. IsRunning is set by
 * ShowTut and cleared by IncreaseCounter and Disable, and it decides whether a later call resumes
 * or restarts.
 */
using System;
using Boo.Lang;

using UnityEngine;
using System.Collections;

[Serializable]
public class Tutorial : MonoBehaviour
{
	public LevelController LevelControl;
	public bool IsRunning;
	public GameObject Hand;
	public SpriteText TutText;
	public GameObject YouTubeBtn;
	public GameObject PowerBtn;
	public GameObject VideoBoxBase;
	public GameObject VideoBox;
	public GameObject VideoTexture;
	public string[] YoutubeLinks;
	public Vector3 DefaultPos;

	public virtual void Awake()
	{
		// The video box's local position is read before the box is destroyed below, and Disable
		// hides the hand, caption and button so nothing shows until a tip is played.
		DefaultPos = VideoBox.transform.localPosition;
		Disable();
		Destroy(VideoBoxBase);
		Destroy(VideoTexture);
		Destroy(VideoBox);
	}
	
	public virtual void PlayTutorial()
	{
		Debug.Log("PlayTutorial " + IsRunning);
		// PlayerPrefs.GetInt returns 0 for a missing key, so the tutorial stays off unless
		// TUTORIAL holds a nonzero value.
		if (PlayerPrefs.GetInt("TUTORIAL") == 0)
		{
			DisableTut();
		}
		else if (IsRunning)
		{
			// A running tip is resumed rather than restarted: the fade coroutine runs again and
			// the paused hand tween continues. Tip numbers other than 1 to 6 show nothing in the
			// branch below.
			StartCoroutine(ShowTut());
			iTween.Resume(Hand);
		}
		else
		{
			int tipNumber = LevelControl.GetTipNumber();
			if (tipNumber == 1)
			{
				PlayThrowTut();
			}
			else if (tipNumber == 2)
			{
				PlayPositionTut();
			}
			else if (tipNumber == 3)
			{
				PlayAimTut();
			}
			else if (tipNumber == 4)
			{
				PlaySpinTut();
			}
			else if (tipNumber == 5)
			{
				PlayAimSpinTut();
			}
			else if (tipNumber == 6)
			{
				PlayPowerTut();
			}
		}
	}
	
	public virtual void IncreaseCounter()
	{
		iTween.Stop(Hand);
		IsRunning = false;
		// The counter advances when the tutorial is on, or when it is off but the tip number is
		// still 0.
		if (PlayerPrefs.GetInt("TUTORIAL") != 0 || LevelControl.GetTipNumber() == 0)
		{
			LevelControl.IncreaseTipCounter();
		}
	}
	
	public virtual void OpenYoutubeVideo()
	{
		int tipNumber = LevelControl.GetTipNumber();
		
		// Tip numbers are 1-based, so tip 1 opens YoutubeLinks[0], and the tip number must lie
		// between 1 and the array length.
		Application.OpenURL(YoutubeLinks[tipNumber - 1]);
	}
	
	public virtual void PlayThrowTut()
	{
		ActivateTut();
		StartCoroutine(ShowTut());
		TutText.Text = "Grab the ball, swipe upwards to throw";
		Hand.transform.localPosition = new Vector3(130f, 130f, -300f);
		// The hand rises from y 130 to 450 over 4 seconds, then the loop jumps it back, giving a
		// repeated upward swipe.
		iTween.MoveTo(Hand, new Hash { { "position", new Vector3(130f, 450f, -300f) }, { "delay", 0.5f }, { "islocal", true }, { "looptype", "loop" }, { "time", 4 }, { "easetype", "linear" } });
	}
	
	
	public virtual void PlayPositionTut()
	{
		ActivateTut();
		StartCoroutine(ShowTut());
		TutText.Text = "Slide left and right to position";
		Hand.transform.localPosition = new Vector3(300f, 150f, -300f);
		iTween.MoveTo(Hand, new Hash { { "position", new Vector3(-60f, 150f, -300f) }, { "delay", 0 }, { "islocal", true }, { "looptype", "pingpong" }, { "time", 4 }, { "easetype", "linear" } });
	}
	
	
	public virtual void PlayAimTut()
	{
		ActivateTut();
		StartCoroutine(ShowTut());
		TutText.Text = "Slide green arrow left and right to aim";
		Hand.transform.localPosition = new Vector3(200f, 250f, -300f);
		iTween.MoveTo(Hand, new Hash { { "position", new Vector3(30f, 250f, -300f) }, { "delay", 0 }, { "islocal", true }, { "looptype", "pingpong" }, { "time", 4 }, { "easetype", "linear" } });
	}
	
	
	public virtual void PlaySpinTut()
	{
		ActivateTut();
		StartCoroutine(ShowTut());
		TutText.Text = "Curve your swipe to spin the ball";
		Hand.transform.localPosition = new Vector3(130f, 130f, -300f);
		
		Vector3[] path = new Vector3[3];
		path[0] = new Vector3(130f, 130f, -300f);
		path[1] = new Vector3(130f, 330f, -300f);
		path[2] = new Vector3(-200f, 400f, -300f);
		
		// With movetopath false the tween does not first glide to path[0], so each loop starts
		// from the position set above and traces the upward stroke bending left.
		iTween.MoveTo(Hand, new Hash
		{
			{ "path", path },
			{ "delay", 0.5f },
			{ "islocal", true },
			{ "looptype", "loop" },
			{ "movetopath", false },
			{ "time", 4 },
			{ "easetype", "linear" }
		});
	}
	
	public virtual void PlayPowerTut()
	{
		ActivateTut();
		StartCoroutine(ShowTut());
		TutText.Text = "Click power button to select a power-up";
		// The path sits beside the power button's x position and spans only a few units, so the
		// 1-second pingpong reads as a tap.
		Hand.transform.localPosition = new Vector3(PowerBtn.transform.position.x + 130, 400f, -300f);
		
		Vector3[] path = new Vector3[3];
		path[0] = new Vector3(PowerBtn.transform.position.x + 130, 400f, -300f);
		path[1] = new Vector3(PowerBtn.transform.position.x + 125, 410f, -300f);
		path[2] = new Vector3(PowerBtn.transform.position.x + 120, 425f, -300f);
		
		iTween.MoveTo(Hand, new Hash
		{
			{ "path", path },
			{ "delay", 0.5f },
			{ "islocal", true },
			{ "looptype", "pingpong" },
			{ "movetopath", false },
			{ "time", 1 },
			{ "easetype", "linear" }
		});
	}
	
	public virtual void PlayAimSpinTut()
	{
		ActivateTut();
		StartCoroutine(ShowTut());
		TutText.Text = "Aim, then spin, to bowl like a pro";
		// The two helpers call each other through iTween's oncomplete, which makes an endless
		// cycle of an aim slide and then a curved swipe. iTween.Stop on the hand breaks the cycle.
		PlayAimSpinTutHelper1();
	}
	
	public virtual void PlayAimSpinTutHelper1()
	{
		Hand.transform.localPosition = new Vector3(160f, 230f, -200f);
		
		Vector3[] path = new Vector3[2];
		path[0] = new Vector3(160f, 230f, -200f);
		path[1] = new Vector3(70f, 230f, -200f);
		
		Hashtable args = new Hash();
		args.Add("path", path);
		args.Add("delay", 0.5f);
		args.Add("islocal", true);
		args.Add("looptype", "none");
		args.Add("movetopath", false);
		args.Add("time", 2);
		args.Add("easetype", "linear");
		// iTween calls the named method on this object when the 2-second slide ends.
		args.Add("oncompletetarget", gameObject);
		args.Add("oncomplete", "PlayAimSpinTutHelper2");

		iTween.MoveTo(Hand, args);
	}
	
	public virtual void PlayAimSpinTutHelper2()
	{
		Hand.transform.localPosition = new Vector3(115f, 130f, -200f);
		
		Vector3[] path = new Vector3[3];
		path[0] = new Vector3(115f, 130f, -200f);
		path[1] = new Vector3(70f, 350f, -200f);
		path[2] = new Vector3(230f, 450f, -200f);
		
		Hashtable args = new Hash();
		args.Add("path", path);
		args.Add("delay", 1);
		args.Add("islocal", true);
		args.Add("looptype", "none");
		args.Add("movetopath", false);
		args.Add("time", 3);
		args.Add("easetype", "linear");
		args.Add("oncompletetarget", gameObject);
		args.Add("oncomplete", "PlayAimSpinTutHelper1");
		
		iTween.MoveTo(Hand, args);
	}
	
	public virtual void ActivateTut()
	{
		TutText.gameObject.SetActiveRecursively(true);
		Hand.SetActiveRecursively(true);
		YouTubeBtn.SetActiveRecursively(true);
	}
	
	
	public virtual IEnumerator ShowTut()
	{
		// Both alphas are set to zero first, so the fades below always start from invisible.
		int HandAlpha = 0;
		Color handColor = Hand.renderer.material.color;
		handColor.a = HandAlpha;
		Hand.renderer.material.color = handColor;

		int TextAlpha = 0;
		Color textColor = TutText.gameObject.renderer.material.color;
		textColor.a = TextAlpha;
		TutText.gameObject.renderer.material.color = textColor;

		// A resumed tip waits 4 seconds and fades back in only if the level is still in the Hold
		// state. A new tip fades in over half a second. IsRunning becomes true only after this,
		// which in the resume branch is after the wait.
		if (IsRunning)
		{
			yield return new WaitForSeconds(4f);
			if (LevelControl.getState() == "Hold")
			{
				iTween.FadeTo(Hand, new Hash { { "alpha", 1 }, { "time", 1 }, { "ignoretimescale", true } });
				iTween.FadeTo(TutText.gameObject, new Hash { { "alpha", 1 }, { "time", 1 }, { "ignoretimescale", true } });
			}
		}
		else
		{
			iTween.FadeTo(Hand, new Hash { { "alpha", 1 }, { "time", 0.5f }, { "ignoretimescale", true } });
			iTween.FadeTo(TutText.gameObject, new Hash { { "alpha", 1 }, { "time", 0.5f }, { "ignoretimescale", true } });
		}

		IsRunning = true;
    }
	
	
	public virtual void Pause()
	{
		// Only the renderers and the button are hidden, and tweens and IsRunning stay as they are,
		// so UnPause can resume through PlayTutorial.
		Hand.renderer.enabled= false;
		TutText.renderer.enabled= false;
		YouTubeBtn.SetActiveRecursively(false);
	}
	
	public virtual void UnPause()
	{
		Hand.renderer.enabled= true;
		TutText.renderer.enabled= true;
		YouTubeBtn.SetActiveRecursively(true);
		
		PlayTutorial();
	}
	
	public virtual void HideTut()
	{
		iTween.FadeTo(Hand, new Hash { { "alpha", 0 }, { "time", 0.25f }, { "ignoretimescale", true } });
		iTween.FadeTo(TutText.gameObject, new Hash { { "alpha", 0 }, { "ignoretimescale", true }, { "time", 0.25f } });
	}
	
	public virtual void DisableTut()
	{
		YouTubeBtn.SetActiveRecursively(false);
		iTween.FadeTo(Hand, new Hash { { "alpha", 0 }, { "time", 0.25f }, { "ignoretimescale", true } });
		// Disable runs only when the caption's 0.25-second fade ends, so the objects are
		// deactivated after they are invisible.
		iTween.FadeTo(TutText.gameObject, new Hash { { "alpha", 0 }, { "ignoretimescale", true }, { "time", 0.25f }, { "oncompletetarget", gameObject }, { "oncomplete", "Disable" } });
	}
	
	public virtual void Disable()
	{
		IsRunning = false;
		iTween.Stop(Hand);
		TutText.gameObject.SetActiveRecursively(false);
		Hand.SetActiveRecursively(false);
		YouTubeBtn.SetActiveRecursively(false);
	}
	
	public virtual void Main()
	{
	}
}
