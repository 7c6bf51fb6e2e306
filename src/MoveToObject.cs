/*
 * Snaps this object onto the world position of the object named in Object, at Awake, at Start, or
 * both. If both flags are set it moves twice; if no object has that name it stays put.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MoveToObject : UnityEngine.MonoBehaviour
{
	public virtual void Start ()
	{
		if (this.OnStart)
		{
			this.MoveMe();
			return;
		}
		return;
	}

	public virtual void Awake ()
	{
		if (this.OnAwake)
		{
			this.MoveMe();
			return;
		}
		return;
	}

	public virtual void MoveMe ()
	{
		UnityEngine.GameObject objFrom = UnityEngine.GameObject.Find(this.Object);
		if ( objFrom )
    	{
        	transform.position = objFrom.transform.position;
		}
	}

	public virtual void Main ()
	{
		return;
	}

	public MoveToObject ()
	{
		this.OnStart = true;
	}

	public bool OnStart;

	public bool OnAwake;

	public string Object;
}
