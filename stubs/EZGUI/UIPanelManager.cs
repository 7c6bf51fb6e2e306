// Stand-in for EZGUI's panels and panel manager (the EZGUI UI kit is not here): a panel is shown when its
// object is active, and it comes in and goes out with its children; the manager's panels are the objects
// below it, found by name.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelBase : MonoBehaviour { }

public class UIPanel : UIPanelBase { }

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION { Forwards, Backwards }

	// The panels brought in, the shown one last.
	public List<UIPanelBase> breadcrumbs = new List<UIPanelBase>();

	public UIPanelBase CurrentPanel { get { return breadcrumbs.Count > 0 ? breadcrumbs[breadcrumbs.Count - 1] : null; } }

	public void BringIn(string panelName) { BringIn(panelName, MENU_DIRECTION.Forwards); }

	// There are no transitions here, so the direction changes nothing.
	public void BringIn(string panelName, MENU_DIRECTION dir)
	{
		Transform t = transform.Find(panelName);
		UIPanelBase panel = t ? (UIPanelBase)t.GetComponent(typeof(UIPanelBase)) : null;
		if (!panel) { Debug.LogError("UIPanelManager " + name + ": no panel named " + panelName); return; }
		// One panel at a time: the others go out, whatever showed them.
		foreach (Transform other in transform.children.ToArray())
			if (other != t && other.GetComponent(typeof(UIPanelBase))) other.gameObject.SetActiveRecursively(false);
		panel.gameObject.SetActiveRecursively(true);
		if (CurrentPanel != panel) breadcrumbs.Add(panel);
	}

	public void BringInImmediate(string panelName) { BringIn(panelName); }

	public void Dismiss()
	{
		if (CurrentPanel) CurrentPanel.gameObject.SetActiveRecursively(false);
		breadcrumbs.Clear();
	}

	// Hides the shown panel and shows the one before it; false when there was none before it.
	public bool MoveBack()
	{
		if (breadcrumbs.Count == 0) return false;
		CurrentPanel.gameObject.SetActiveRecursively(false);
		breadcrumbs.RemoveAt(breadcrumbs.Count - 1);
		if (breadcrumbs.Count == 0) return false;
		CurrentPanel.gameObject.SetActiveRecursively(true);
		return true;
	}
}
