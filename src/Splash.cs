using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Splash : MonoBehaviour
{
	public Color InitColor;
	public Color FadeToColor;
	public GameObject FadeObject;
	public float FadeTime=1.000f;
	public float Delay=2.000f;
	public bool DestroyOnFinish;
	public string EaseType="Linear";
	private bool FadingOut;
	
	public virtual void Awake()
	{
		FadingOut=false;
		// ColorFrom starts FadeObject at InitColor and animates to its current color, then calls
		// WaitToFadeOut on this object.
		iTween.ColorFrom(FadeObject,new Hashtable{{"color",InitColor},{"time",FadeTime},{"easetype",EaseType},{"oncomplete","WaitToFadeOut"},{"oncompletetarget",gameObject}});
		
	}
	
	public virtual void WaitToFadeOut()
	{
		// Holds the full color for Delay seconds before fading.
		Invoke("FadeOut",Delay);
	}
	
	public virtual void FadeOut()
	{
		// Returns if FadeObject is already gone, for instance destroyed during the delay.
		if (FadingOut || FadeObject==null)return;
		iTween.ColorTo(FadeObject,new Hashtable{{"color",FadeToColor},{"time",FadeTime},{"easetype",EaseType},{"oncomplete","Remove"},{"oncompletetarget",gameObject}});

	}
	
	public virtual void Remove()
	{
		// FadeObject is destroyed only when DestroyOnFinish is set; this component itself stays.
		if(DestroyOnFinish && FadeObject)Destroy(FadeObject);
	}
}
