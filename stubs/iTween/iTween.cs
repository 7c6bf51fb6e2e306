// Stand-in for iTween, the tweening library (not here): each tween is a component on the tweened object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	Func<Action<float>> begin;
	Action<float> apply;
	float clock;
	bool reverse, stopped;

	/// <summary>A Hashtable of key, value, key, value ...</summary>
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Moves to position, to x, y, z (the others stay), or along path (from where it is unless
	/// movetopath is false); world space unless islocal.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, () =>
		{
			Transform tr = target.transform;
			bool local = Bool(args, "islocal", false);
			Vector3 from = local ? tr.localPosition : tr.position;
			Vector3[] points;
			if (args["path"] is Vector3[] path)
			{
				points = path;
				if (Bool(args, "movetopath", true)) { points = new Vector3[path.Length + 1]; points[0] = from; path.CopyTo(points, 1); }
			}
			else points = new[] { from, Axes(args, args["position"] is Vector3 p ? p : from) };
			return t => { Vector3 at = Along(points, t); if (local) tr.localPosition = at; else tr.position = at; };
		});
	}

	/// <summary>Scales to scale, or to x, y, z (the others stay).</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, () =>
		{
			Transform tr = target.transform;
			Vector3 from = tr.localScale, to = Axes(args, args["scale"] is Vector3 s ? s : from);
			return t => tr.localScale = Vector3.Lerp(from, to, t);
		});
	}

	/// <summary>Turns to the euler angles x, y, z (the others stay) the short way round.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, () =>
		{
			Transform tr = target.transform;
			Vector3 from = tr.eulerAngles, to = Axes(args, from);
			Vector3 turn = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
			return t => tr.eulerAngles = t < 1 ? from + turn * t : to;
		});
	}

	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }

	/// <summary>Fades the material colours of the object's renderer and its children's to alpha.</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Tint(target, args, c => { c.a = Num(args, "alpha"); return c; }, false);
	}

	public static void ColorTo(GameObject target, Hashtable args) { Tint(target, args, c => (Color)args["color"], false); }

	/// <summary>Starts at color and returns to the colours the materials have.</summary>
	public static void ColorFrom(GameObject target, Hashtable args) { Tint(target, args, c => (Color)args["color"], true); }

	/// <summary>Swells the scale by amount and wobbles back to where it was.</summary>
	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, args, () =>
		{
			Transform tr = target.transform;
			Vector3 from = tr.localScale, amount = (Vector3)args["amount"];
			return t => tr.localScale = from + amount * (Mathf.Sin(t * Mathf.PI * 4) * (1 - t));
		});
	}

	/// <summary>Shakes the position by up to x, y, z, less and less, and ends where it was.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, () =>
		{
			Transform tr = target.transform;
			Vector3 from = tr.localPosition, amount = Axes(args, Vector3.zero);
			return t => tr.localPosition = from + Vector3.Scale(amount, UnityEngine.Random.insideUnitSphere) * (1 - t);
		});
	}

	/// <summary>Removes every tween without calling back.</summary>
	public static void Stop()
	{
		foreach (UnityEngine.Object o in FindObjectsOfType(typeof(iTween))) ((iTween)o).Remove();
	}

	public static void Stop(GameObject target)
	{
		foreach (Component c in target.components.ToArray()) if (c is iTween t) t.Remove();
	}

	public static void Resume(GameObject target)
	{
		foreach (Component c in target.components) if (c is iTween t && !t.stopped) t.enabled = true;
	}

	static void Launch(GameObject target, Hashtable args, Func<Action<float>> begin)
	{
		var tween = (iTween)target.AddComponent(typeof(iTween));
		tween.args = args;
		tween.begin = begin;
	}

	static void Tint(GameObject target, Hashtable args, Func<Color, Color> goal, bool from)
	{
		Launch(target, args, () =>
		{
			var mats = new List<Material>();
			Materials(target.transform, mats);
			var a = new Color[mats.Count];
			var b = new Color[mats.Count];
			for (int i = 0; i < mats.Count; i++)
			{
				a[i] = mats[i].color;
				b[i] = goal(a[i]);
				if (from) (a[i], b[i]) = (b[i], a[i]);
			}
			return t => { for (int i = 0; i < mats.Count; i++) mats[i].color = Color.Lerp(a[i], b[i], t); };
		});
	}

	static void Materials(Transform tr, List<Material> mats)
	{
		if (tr.gameObject.renderer) mats.Add(tr.gameObject.renderer.material);
		foreach (Transform child in tr) Materials(child, mats);
	}

	void Remove()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped) return;
		clock += Bool(args, "ignoretimescale", false) ? Time.unscaledDeltaTime : Time.deltaTime;
		float delay = Num(args, "delay"), time = Num(args, "time");
		if (clock < delay) return;
		if (apply == null) apply = begin();
		float p = time > 0 ? Mathf.Clamp01((clock - delay) / time) : 1;
		apply(reverse ? 1 - p : p);
		if (p < 1) return;
		string loop = args["looptype"] as string;
		if (loop == "loop" || loop == "pingpong")
		{
			clock = delay;
			reverse ^= loop == "pingpong";
			return;
		}
		Remove();
		if (args["oncomplete"] is string method)
			((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	// ---- reading the arguments: numbers come as int, float or double ----

	static float Num(Hashtable args, string key) { return args[key] == null ? 0 : Convert.ToSingle(args[key]); }

	static bool Bool(Hashtable args, string key, bool otherwise) { return args[key] is bool b ? b : otherwise; }

	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		if (args.ContainsKey("x")) v.x = Num(args, "x");
		if (args.ContainsKey("y")) v.y = Num(args, "y");
		if (args.ContainsKey("z")) v.z = Num(args, "z");
		return v;
	}

	static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

	/// <summary>The point a share t of the way along the lines through the points.</summary>
	static Vector3 Along(Vector3[] points, float t)
	{
		float total = 0;
		for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
		float left = t * total;
		for (int i = 1; i < points.Length && t < 1; i++)
		{
			float d = Vector3.Distance(points[i - 1], points[i]);
			if (left <= d && d > 0) return Vector3.Lerp(points[i - 1], points[i], left / d);
			left -= d;
		}
		return points[points.Length - 1];
	}
}
