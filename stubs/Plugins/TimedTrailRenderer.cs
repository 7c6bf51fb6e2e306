// Stand-in for the TimedTrailRenderer script (a trail behind a moving object): the stand-in renderer draws no trail, so none is kept.
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour
{
	/// <summary>Clears the trail; the stand-in keeps no trail points, so there is nothing to clear.</summary>
	public virtual void Reset()
	{
	}
}
