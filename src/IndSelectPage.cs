using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On each page indicator ("Page_n" under "PageIndicators") of the ball shop, next to its
/// UIStateToggleBtn: state 1 shows the page as the one selected, 0 as not.
/// </summary>
[Serializable]
public class IndSelectPage : MonoBehaviour
{
	// The indicators' toggles, in page order, as BallSelection.CreateIndicators adds them.
	public static List<UIStateToggleBtn> PageInd = new List<UIStateToggleBtn>();

	public int PageIndex;

	public virtual void UpdateSelection()
	{
		((UIStateToggleBtn)GetComponent("UIStateToggleBtn")).SetToggleState(1);
	}

	public virtual void ResetPage()
	{
		((UIStateToggleBtn)GetComponent("UIStateToggleBtn")).SetToggleState(0);
	}
}
