// Stand-in for EZGUI's SpriteText (the EZGUI UI kit is not here): it keeps its text and draws nothing; its
// object's renderer carries colour and visibility.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public Camera renderCamera;
	string text = "";

	public virtual string Text { get { return text; } set { text = value; } }

	// Sizing the drawn text: nothing is drawn here, so there is nothing to size.
	public void CalcSize() { }
}
