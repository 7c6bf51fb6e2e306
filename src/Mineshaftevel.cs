/*
 * Animates a mine cart: after a random 10 to 60 second wait, RollCart slides the cart with iTween
 * from a fixed local start point to a fixed end point, and CartReady snaps it back once the tween
 * completes. Each scheduled RollCart gives one run. ResetPlayer and ResetFrame cancel this
 * component's pending invokes, park the cart and schedule the next run.
 */
using System;

[System.Serializable]
public class Mineshaftevel : UnityEngine.MonoBehaviour
{
	public virtual void ResetPlayer ()
	{
		this.CancelInvoke();
		this.CartReady();
		this.Invoke("RollCart", UnityEngine.Random.Range(10f, 60f));
	}

	public virtual void ResetFrame ()
	{
		this.CancelInvoke();
		this.CartReady();
		this.Invoke("RollCart", UnityEngine.Random.Range(10f, 60f));
	}

	public virtual void Start ()
	{
		this.Invoke("RollCart", UnityEngine.Random.Range(10f, 60f));
	}

	public virtual void RollCart ()
	{
		// CartRolling stops a second tween from starting mid-run; CartReady clears it. The run
		// takes 4 times a factor from 0.5 to 1, so 2 to 4 seconds after the 0.1 s delay.
		if (!this.CartRolling)
		{
			this.CartRolling = true;
			this.Cart.transform.transform.localPosition = new UnityEngine.Vector3(-315f, 115f, 10f);
			var timeFactor = UnityEngine.Random.Range(0.5f, 1f);
			var hash = new Boo.Lang.Hash();
			hash.Add("position", new UnityEngine.Vector3(425f, -311f, -47f));
			hash.Add("delay", 0.1f);
			hash.Add("islocal", true);
			hash.Add("time", 4 * timeFactor);
			hash.Add("easetype", "linear");
			hash.Add("oncomplete", "CartReady");
			hash.Add("oncompletetarget", this.gameObject);
			iTween.MoveTo(this.Cart, hash);
		}
		return;
	}

	public virtual void CartReady ()
	{
		this.CartRolling = false;
		this.Cart.transform.transform.localPosition = new UnityEngine.Vector3(-315f, 115f, 10f);
		return;
	}

	public virtual void Main ()
	{
		return;
	}

	public Mineshaftevel () { }

	public UnityEngine.GameObject Cart;

	public bool CartRolling;

	public UnityEngine.GameObject ShakeMe;
}
