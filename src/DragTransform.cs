/*
 * Lets the mouse drag this object in the plane at its current screen depth, on the chosen axes,
 * and tints it while the cursor is over it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DragTransform : MonoBehaviour {

	public Color mouseOverColor = Color.blue;
	private Color originalColor;

	public bool xAxis = true;
	public bool yAxis = true;
	public bool zAxis = true;
	public bool changeColor = true;
	
	
	public virtual void Start () {
		// The sharedMaterial colour is saved so OnMouseExit can restore it after hover tints,
		// which write to the per-object renderer.material.
		originalColor = renderer.sharedMaterial.color;
	}

	public virtual void OnMouseEnter () {
		if(changeColor)
			renderer.material.color = mouseOverColor;
	}

	public virtual void OnMouseExit () {
		if(changeColor)
			renderer.material.color = originalColor;
	}
	
	public virtual IEnumerator OnMouseDown () {
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		// The offset keeps the grab point under the cursor, so the object doesn't jump to centre
		// on it.
		Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		
		// The coroutine runs once per frame until the button is released. The z of screenPoint
		// keeps the drag at the object's starting depth.
		while (Input.GetMouseButton (0)) {
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);

			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
			
			// Each axis is copied only when its flag is set, so clearing a flag locks that axis.
			if (xAxis) { Vector3 pos = transform.position; pos.x = curPosition.x; transform.position = pos; }
			if (yAxis) { Vector3 pos = transform.position; pos.y = curPosition.y; transform.position = pos; }
			if (zAxis) { Vector3 pos = transform.position; pos.z = curPosition.z; transform.position = pos; }
			yield return null;
		}
	}
	
}
