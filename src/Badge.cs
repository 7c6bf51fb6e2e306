/*
 * Fills in one achievement slot: the icon texture is named after the game object, and the bar and
 * icon are tinted. To show an unearned slot, call SetBadge and then GrayOut, because SetBadge sets
 * the earned text and colours that GrayOut then replaces.
 */
using UnityEngine;
using System;

[Serializable]
public class Badge : MonoBehaviour {
	
	public SpriteText Title;
	public SpriteText Desc;
	
	public string EarnedInfo;
	public string NonEarnedInfo;
	
	public GameObject Bar;
	public GameObject Icon;
	
	public virtual void SetBadge() {
		var achievementid = gameObject.name;
		Icon.renderer.material.mainTexture = (Texture2D)Resources.Load("Textures/"+achievementid, typeof(Texture2D));
		
		// The earned text is always set here; callers switch it to the not-earned text with
		// GrayOut.
		Desc.Text = EarnedInfo;
		Desc.CalcSize();
		
		//0.00, 0.04, 0.36, 1.00
		Bar.renderer.material.color = new Color(0, 0.043137256f, 0.3647059f, 1);
		Icon.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1);
		
	}
	
	public virtual void GrayOut () {
		Bar.renderer.material.color = new Color(0.2f, 0.2f, 0.2f, 1);
		Icon.renderer.material.mainTexture = (Texture2D)Resources.Load("Textures/blank", typeof(Texture2D));
		
		Desc.Text = NonEarnedInfo;
		Desc.CalcSize();
		
	}

}
