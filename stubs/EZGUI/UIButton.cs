// Stand-in for EZGUI's buttons (the EZGUI UI kit is not here): the host calls Tap() where the player's finger
// would tap the button.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	// The method is sent by name to the script's object, as EZGUI does.
	public virtual void Tap()
	{
		if (scriptWithMethodToInvoke && methodToInvoke != "") scriptWithMethodToInvoke.SendMessage(methodToInvoke);
	}
}

public class UIBtnChangePanel : UIButton
{
	public string panel = "";

	// Brings the panel in on the nearest UIPanelManager above the button.
	public override void Tap()
	{
		Transform t = transform.parent;
		while (!t.GetComponent(typeof(UIPanelManager))) t = t.parent;
		((UIPanelManager)t.GetComponent(typeof(UIPanelManager))).BringIn(panel);
		base.Tap();
	}
}

// The game's toggles have two states, 0 and 1.
public class UIStateToggleBtn : UIButton
{
	int state;

	public int StateNum { get { return state; } }

	public void SetToggleState(int s) { state = s; }

	// There are no transitions here, so suppressing them changes nothing.
	public void SetToggleState(int s, bool suppressTransition) { state = s; }

	public int ToggleState()
	{
		state = (state + 1) % 2;
		return state;
	}

	public override void Tap()
	{
		ToggleState();
		base.Tap();
	}
}
