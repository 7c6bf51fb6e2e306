/*
 * Lets the current player edit their stored name with the iPhone on-screen keyboard.
 * StartNameEntry reads the player number from "CurrentPlayer" and opens the keyboard on the saved
 * name. While the keyboard is open, Update caps the text at 10 characters, mirrors it into the
 * label and saves it on every frame.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class NameEntry : UnityEngine.MonoBehaviour
{
	public virtual void StartNameEntry ()
	{
		// GetInt gives 0 when the key is missing, so the key read below becomes "User_0stName".
		// This call always overwrites the constructor's 1.
		this.CurPlayer = UnityEngine.PlayerPrefs.GetInt("CurrentPlayer");
		string name = UnityEngine.PlayerPrefs.GetString("User_" + this.CurPlayer + "stName");
		this.keyboard = UnityEngine.iPhoneKeyboard.Open(name, UnityEngine.iPhoneKeyboardType.ASCIICapable, false, false, false);
		this.NameTextField.Text = name;
	}

	public virtual void Update ()
	{
		if (null != this.keyboard)
		{
			if (this.keyboard.active)
			{
				if (this.keyboard.text.Length > 10)
				{
					this.keyboard.text = this.keyboard.text.Substring(0, 10);
				}
				this.NameTextField.Text = this.keyboard.text;
				UnityEngine.PlayerPrefs.SetString("User_" + this.CurPlayer + "stName", this.NameTextField.Text);
			}
			if (this.keyboard.done)
			{
				// Dropping the reference ends the per-frame polling until StartNameEntry opens a
				// new keyboard.
				this.keyboard = null;
			}
		}
		return;
	}

	public virtual void Main ()
	{
		return;
	}

	public NameEntry ()
	{
		this.CurPlayer = 1;
	}

	public UIPanelManager PanelMgr;

	public DynamicFontSizeSpriteText NameTextField;

	private UnityEngine.iPhoneKeyboard keyboard;

	private int CurPlayer;
}
