// Stand-in for EZGUI's text field, key focus and UI manager (the EZGUI UI kit is not here): the host types a
// name and calls Commit(text) where the player would press Done on the keyboard.
using UnityEngine;

public interface IUIObject { }

public interface IKeyFocusable
{
	string Content { get; }
}

public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public class UITextField : MonoBehaviour, IUIObject, IKeyFocusable
{
	string text = "";
	EZKeyboardCommitDelegate commitDelegate;

	public string Text { get { return text; } set { text = value; } }
	public string Content { get { return text; } }

	// Puts the insertion point at the end of the new text.
	public string SetInputText(string inputText, ref int insert)
	{
		text = inputText;
		insert = text.Length;
		return text;
	}

	public void SetCommitDelegate(EZKeyboardCommitDelegate del) { commitDelegate = del; }

	public void Commit(string typed)
	{
		text = typed;
		if (commitDelegate != null) commitDelegate(this);
	}
}

public class UIManager
{
	public static UIManager instance { get; } = new UIManager();

	// The control that keyboard input goes to.
	public IUIObject FocusObject { get; set; }
}
