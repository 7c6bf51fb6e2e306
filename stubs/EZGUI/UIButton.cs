// Stand-in for EZGUI's buttons (the EZGUI UI kit is not here): the host calls Tap() where the player's finger
// would tap the button.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	// EZGUI finds the touched button by its collider: a button whose collider is switched off takes no tap.
	protected bool Untouchable { get { return collider && !collider.enabled; } }

	// The method is sent by name to the script's object, as EZGUI does.
	public virtual void Tap()
	{
		if (Untouchable) return;
		if (scriptWithMethodToInvoke && methodToInvoke != "") scriptWithMethodToInvoke.SendMessage(methodToInvoke);
	}
}

public class UIBtnChangePanel : UIButton
{
	public string panel = "";
	// The manager that holds the panel; when none is set, the nearest UIPanelManager above the button.
	public UIPanelManager panelManager;

	public override void Tap()
	{
		if (Untouchable) return;
		UIPanelManager manager = panelManager;
		for (Transform t = transform.parent; !manager; t = t.parent) manager = (UIPanelManager)t.GetComponent(typeof(UIPanelManager));
		manager.BringIn(panel);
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
		if (Untouchable) return;
		ToggleState();
		base.Tap();
	}
}
