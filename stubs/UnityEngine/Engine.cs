// The stand-in engine's own host API (Unity's player loop is not here): the frame loop, lifecycle calls,
// messages, coroutines, Invoke timers, scenes, and the input a host feeds in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		static List<Component> batch;
		static string pendingLevel;
		static float fixedAccumulator;
		static GameObject hovered;
		static bool mouseWasHeld;

		/// <summary>Exceptions the scripts threw; Unity logs them and goes on, and so does this loop.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static int FrameCount { get; private set; }

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		/// <summary>Clears the world, the timers, the input and the clock; PlayerPrefs stay as they are.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) go.DestroyNow();
			scene.Clear(); startPending.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			scenes.Clear(); Exceptions.Clear();
			batch = null; pendingLevel = null; fixedAccumulator = 0; FrameCount = 0;
			hovered = null; mouseWasHeld = false;
			Resources.ClearCache();
			Time.ResetClock();
			Input.Reset();
			Application.ResetState();
			Screen.Reset();
			Camera.ResetMain();
		}

		// ---- scenes ----

		public static void RegisterScene(string levelName, Action builder) { scenes[levelName] = builder; }

		/// <summary>Runs a builder as a scene is loaded: Awake and OnEnable come once every object is built and wired.</summary>
		public static void BuildScene(Action builder)
		{
			bool outer = batch == null;
			if (outer) batch = new List<Component>();
			try { builder(); }
			finally
			{
				if (outer)
				{
					List<Component> built = batch;
					batch = null;
					foreach (Component c in built) if (!c.destroyed) Activate(c);
				}
			}
		}

		/// <summary>Loads a registered scene now: the objects of the last one go, the builder makes the new ones.</summary>
		public static void LoadLevel(string levelName)
		{
			if (!scenes.TryGetValue(levelName, out Action builder))
			{
				Debug.LogError("Level '" + levelName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null) go.DestroyNow();
			coroutines.RemoveAll(c => !c.owner.gameObject.inScene);
			Application.loadedLevelName = levelName;
			BuildScene(builder);
		}

		internal static void RequestLevel(string levelName) { pendingLevel = levelName; }
		internal static bool HasScene(string levelName) { return scenes.ContainsKey(levelName); }

		// ---- registry and lifecycle ----

		internal static IEnumerable<GameObject> SceneObjects() { return scene.ToArray(); }

		internal static void Register(GameObject root)
		{
			var added = new List<Component>();
			RegisterTree(root, added);
			foreach (Component c in added)
			{
				if (batch != null) batch.Add(c);
				else Activate(c);
			}
		}
		static void RegisterTree(GameObject go, List<Component> added)
		{
			if (go.inScene) return;
			go.inScene = true;
			scene.Add(go);
			added.AddRange(go.components);
			foreach (Transform child in go.transform.children) RegisterTree(child.gameObject, added);
		}
		internal static void Unregister(GameObject go)
		{
			go.inScene = false;
			scene.Remove(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (batch != null) batch.Add(c);
			else Activate(c);
		}

		static void Activate(Component c)
		{
			if (c.destroyed || !c.gameObject.activeSelf || !c.gameObject.inScene) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
				if (c.destroyed || !c.gameObject.activeSelf) return;
			}
			if (c.enabledSelf && !c.onEnabledCalled)
			{
				c.onEnabledCalled = true;
				Call(c, "OnEnable");
			}
			if (c is MonoBehaviour b && !b.started && !startPending.Contains(b)) startPending.Add(b);
		}

		static void Deactivate(Component c)
		{
			if (c.onEnabledCalled)
			{
				c.onEnabledCalled = false;
				Call(c, "OnDisable");
			}
		}

		internal static void ActiveChanged(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (go.activeSelf) Activate(c);
				else
				{
					Deactivate(c);
					if (c is MonoBehaviour b) StopCoroutines(b, null);
				}
			}
		}

		internal static void EnabledChanged(Component c)
		{
			if (!c.gameObject.activeSelf) return;
			if (c.enabledSelf) Activate(c);
			else Deactivate(c);
		}

		internal static void DestroyComponent(Component c, bool live)
		{
			if (c.destroyed) return;
			if (live) Deactivate(c);
			if (c.awoken) Call(c, "OnDestroy");
			if (c is MonoBehaviour b)
			{
				StopCoroutines(b, null);
				CancelInvoke(b, null);
				startPending.Remove(b);
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

		// ---- the frame ----

		/// <summary>Runs one frame of dt seconds: Start, FixedUpdate, Update, coroutines, Invoke timers,
		/// LateUpdate, OnPreCull on the cameras' scripts, then the destroys and a level load that were asked for.</summary>
		public static void Step(float dt = 1f / 60f)
		{
			FrameCount++;
			Time.Advance(dt);
			Input.BeginFrame();
			RunStarts();
			MouseEvents();
			fixedAccumulator += Time.deltaTime;
			while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				ForEachLive("FixedUpdate");
			}
			ForEachLive("Update");
			RunCoroutines();
			RunInvokes();
			ForEachLive("LateUpdate");
			foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				if (((Camera)o).enabled && ((Camera)o).gameObject.activeSelf)
					foreach (Component c in ((Camera)o).gameObject.components.ToArray())
						if (c is MonoBehaviour b && b.started && b.enabledSelf && !b.destroyed) Call(b, "OnPreCull");
			Application.Tick();
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) if (!o.destroyed) o.DestroyNow();
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			PlayerPrefs.Flush();
		}

		/// <summary>Runs frames of dt seconds until the given real seconds have passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / dt));
			for (int i = 0; i < frames; i++) Step(dt);
		}

		/// <summary>Runs frames until the condition holds or the seconds run out; returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < maxSeconds; t += dt)
			{
				if (condition()) return true;
				Step(dt);
			}
			return condition();
		}

		static void RunStarts()
		{
			while (true)
			{
				MonoBehaviour[] ready = startPending.Where(b => !b.destroyed && b.gameObject.activeSelf && b.enabledSelf).ToArray();
				if (ready.Length == 0) return;
				foreach (MonoBehaviour b in ready)
				{
					startPending.Remove(b);
					if (b.started || b.destroyed) continue;
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		/// <summary>OnMouseEnter, OnMouseExit and OnMouseDown for the nearest collider under the mouse, as seen
		/// from the main camera.</summary>
		static void MouseEvents()
		{
			GameObject over = null;
			Camera cam = Camera.main;
			if (cam)
			{
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				float best = float.MaxValue;
				foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
				{
					var c = (Collider)o;
					if (c.enabled && c.gameObject.active && c.Raycast(ray, out RaycastHit hit, cam.farClipPlane) && hit.distance < best)
					{
						best = hit.distance;
						over = c.gameObject;
					}
				}
			}
			if (over != hovered)
			{
				if (hovered) Deliver(hovered, "OnMouseExit", null, false);
				if (over) Deliver(over, "OnMouseEnter", null, false);
				hovered = over;
			}
			bool held = Input.GetMouseButton(0);
			// Only enter, exit and down are sent here. Unity also sends OnMouseOver, OnMouseDrag,
			// OnMouseUp and OnMouseUpAsButton, which never arrive in this stub.
			if (held && !mouseWasHeld && over) Deliver(over, "OnMouseDown", null, false);
			mouseWasHeld = held;
		}

		static void ForEachLive(string method)
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (!go.activeSelf || go.destroyed) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && b.started && b.enabledSelf && !b.destroyed && go.activeSelf)
						Call(b, method);
			}
		}

		// ---- calls by name ----

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		static void Call(Component c, string method)
		{
			if (!(c is MonoBehaviour b)) return;
			MethodInfo m = FindMethod(b.GetType(), method, 0);
			if (m != null) Invoke(b, m, null);
		}

		/// <summary>Calls a script's method as the engine does: an exception is logged and kept, and an
		/// IEnumerator result runs as a coroutine.</summary>
		internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.GetType().Name + " in " + b.GetType().Name + "." + m.Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
				return null;
			}
			if (result is IEnumerator routine) StartCoroutine(b, routine, m.Name);
			return result;
		}

		internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(go, method, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			if (!BroadcastTree(go, method, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}
		static bool BroadcastTree(GameObject go, string method, object value, bool hasValue)
		{
			bool any = Deliver(go, method, value, hasValue);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf && !child.gameObject.destroyed) any |= BroadcastTree(child.gameObject, method, value, hasValue);
			return any;
		}

		static bool Deliver(GameObject go, string method, object value, bool hasValue)
		{
			// Whether go itself is active is not checked, so a message sent straight to an
			// inactive object still reaches its scripts. Unity does not send messages to inactive
			// objects.
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				MethodInfo one = FindMethod(b.GetType(), method, 1);
				MethodInfo none = FindMethod(b.GetType(), method, 0);
				object arg = value;
				if (hasValue && one != null && Fits(one.GetParameters()[0].ParameterType, ref arg))
					Invoke(b, one, new[] { arg });
				else if (none != null) Invoke(b, none, null);
				else if (one != null)
				{
					Debug.LogError("Failed to call function " + method + " of class " + b.GetType().Name + ": the argument does not fit.");
					continue;
				}
				else continue;
				any = true;
			}
			return any;
		}

		static bool Fits(Type type, ref object value)
		{
			if (value == null) return !type.IsValueType;
			if (type.IsInstanceOfType(value)) return true;
			if (!type.IsPrimitive || !value.GetType().IsPrimitive) return false;
			value = Convert.ChangeType(value, type);
			return true;
		}

		internal static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out Type cached)) return cached;
			Type found = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; if (t.Namespace == null) break; }
				if (found != null && found.Namespace == null) break;
			}
			if (found != null) typeCache[name] = found;
			return found;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeSelf)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, methodName = name, startedFrame = FrameCount };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && (name == null || co.methodName == name)) { co.done = true; coroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Exceptions.Add(e);
					Debug.LogError(e.GetType().Name + " in coroutine of " + co.owner.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
					more = false;
					co.stack.Clear();
				}
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				object y = top.Current;
				co.waitingOn = null;
				co.resumeAt = 0;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				else if (y != null) co.waitingOn = y;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.resumeAt > 0) return Time.time >= co.resumeAt;
			switch (co.waitingOn)
			{
				case Coroutine other: return other.done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				// Anything else yielded resumes on the next frame's coroutine pass. In Unity,
				// WaitForEndOfFrame resumes at the end of the frame and WaitForFixedUpdate after
				// the next fixed step.
				default: return true;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.startedFrame == FrameCount && co.resumeAt == 0 && co.waitingOn == null) continue;
				if (co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co)) Advance(co);
			}
		}

		// ---- Invoke timers ----

		internal static void Invoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.time < i.due) continue;
				invokes.Remove(i);
				if (i.owner.destroyed) continue;
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Invoke(i.owner, m, null);
			}
		}

		// ---- input the host feeds in ----

		/// <summary>Sets the mouse (or a touch) for the next frames: its screen position and whether button 0 is held.</summary>
		public static void SetMouse(Vector3 position, bool buttonDown, int button = 0) { Input.Set(position, buttonDown, button); }

		/// <summary>Sets the tilt the phone's accelerometer reports.</summary>
		public static void SetAcceleration(Vector3 acceleration) { iPhoneInput.acceleration = acceleration; }

		/// <summary>Types into the open on-screen keyboard; done closes it as the Done key does.</summary>
		public static void TypeText(string text, bool done = false)
		{
			iPhoneKeyboard k = iPhoneKeyboard.current;
			if (k == null) { Debug.LogWarning("No keyboard is open."); return; }
			k.text = text;
			if (done) { k.done = true; k.active = false; }
		}
	}
}
