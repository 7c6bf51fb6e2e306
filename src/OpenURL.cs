/*
 * Holds a web address and opens it with Application.OpenURL when Upsell runs. SetURL or the
 * Inspector supplies the address. The object's scale returns to DefaultScale, which is 1,1,1
 * unless set in the Inspector, at Start and on every enable.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class OpenURL : UnityEngine.MonoBehaviour
{
	public OpenURL ()
	{
		this.DefaultScale = new UnityEngine.Vector3(1f, 1f, 1f);
		this.Offset = default(UnityEngine.Vector3);
	}

	public virtual void Start ()
	{
		this.transform.localScale = this.DefaultScale;
		return;
	}

	/// <summary>
	/// Start runs once, but OnEnable runs on each re-enable, so any scale change made while the
	/// object was active is undone when it reappears.
	/// </summary>
	public virtual void OnEnable ()
	{
		this.transform.localScale = this.DefaultScale;
		return;
	}

	public virtual void SetURL (string sUrl)
	{
		this.url = sUrl;
		return;
	}

	/// <summary>
	/// Opens the stored address; url stays null until SetURL is called or the Inspector sets it.
	/// </summary>
	public virtual void Upsell ()
	{
		UnityEngine.Debug.Log("Opening URL: " + this.url);
		UnityEngine.Application.OpenURL(this.url);
		return;
	}

	public virtual void Main ()
	{
		return;
	}

	public UnityEngine.Vector3 DefaultScale;

	public UnityEngine.Vector3 Offset;

	private UnityEngine.Vector3 DefaultPos;

	public string url;
}
