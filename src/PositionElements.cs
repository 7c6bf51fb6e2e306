/*
 * When ScaleToWidthOfScreen is set, Start logs the screen, camera and object widths plus the
 * camera aspect, then resets the object's local x scale to 1 and leaves y and z as they were.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PositionElements : MonoBehaviour
{
	public bool ScaleToWidthOfScreen;

	public Camera renderCamera;

	public PositionElements()
	{
	}

	public virtual void Start()
	{
		if (this.ScaleToWidthOfScreen)
		{
			Debug.Log("Screen width " + Screen.width);
			Debug.Log(RuntimeServices.op_Addition("Camera width ", this.renderCamera.pixelWidth));
			Debug.Log(RuntimeServices.op_Addition("Object width ", this.transform.localScale.x));
			// pixelWidth and pixelHeight are ints, so the ratio is integer division: 1024 by 768
			// logs 1.
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Aspect Ratio ", this.renderCamera.pixelWidth), " "), this.renderCamera.pixelHeight), " "), this.renderCamera.pixelWidth / this.renderCamera.pixelHeight));
			Vector3 scale = this.transform.localScale;
	        // The logged values play no part in the scale; x becomes 1 whatever the screen size.
	        scale.x = 1;
	        this.transform.localScale = scale;
		}
	}

	public virtual void Main()
	{
	}
}
