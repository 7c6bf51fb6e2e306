using UnityEngine;

/// <summary>The small parts the host's scene builders (and the tests' scenes) make their objects of.</summary>
public static class SceneParts
{
	public static GameObject Obj(string name, GameObject parent)
	{
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	// An object that is drawn (a renderer), and tapped when it has a collider.
	public static GameObject Drawn(string name, GameObject parent, bool tapped = false)
	{
		GameObject go = Obj(name, parent);
		Add<MeshRenderer>(go);
		if (tapped) Add<Collider>(go);
		return go;
	}

	public static SpriteText Text(string name, GameObject parent) { return Add<SpriteText>(Drawn(name, parent)); }

	// A panel under its panel manager's object, put away until the manager brings it in.
	public static GameObject Panel(string name, GameObject manager)
	{
		GameObject go = Obj(name, manager);
		Add<UIPanel>(go);
		go.active = false;
		return go;
	}

	// The object's button of type T (added when it has none), sending the method to the target's object when tapped.
	public static T Wire<T>(GameObject go, MonoBehaviour target, string method) where T : UIButton
	{
		T button = (T)(go.GetComponent(typeof(T)) ?? go.AddComponent(typeof(T)));
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		return button;
	}

	public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method) { return Wire<UIButton>(Obj(name, parent), target, method); }

	public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }
}
