// Stand-in for UnityEngine.Object (Unity's engine is not here): names, null-on-destroy, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		internal bool destroyPending;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Uses the short type name, so a GameObject prints as "Cube (GameObject)", where Unity
		/// uses the full name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static implicit operator bool(Object exists) { return Alive(exists); }
		public static bool operator ==(Object x, Object y)
		{
			bool ax = Alive(x), ay = Alive(y);
			if (!ax || !ay) return ax == ay;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		/// <summary>Destroys at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj)
		{
			if (!Alive(obj) || obj.destroyPending) return;
			obj.destroyPending = true;
			Engine.QueueDestroy(obj);
		}

		internal virtual void DestroyNow() { destroyed = true; }

		/// <summary>Called on a fresh copy after Instantiate copied the fields.</summary>
		internal virtual void AfterClone() { }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
			if (go)
			{
				go.transform.position = position;
				go.transform.rotation = rotation;
			}
			return copy;
		}

		/// <summary>A deep copy: a GameObject's tree with its components' serialized fields, references inside
		/// the copy pointed at the copy. Other objects (textures, materials) are copied field by field.</summary>
		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				Object plain = CloneFields(original, null);
				plain.name = original.name + "(Clone)";
				return plain;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(sourceGo, null, map);
			root.name = sourceGo.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component sc) CopyComponentState(sc, (Component)pair.Value, map);
			Engine.Register(root);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetLocal(src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
			if (parent != null) go.transform.AttachTo(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children.ToArray())
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyComponentState(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Transform) return;
			bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !Serialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, engineType));
				}
			}
			dst.enabledSelf = src.enabledSelf;
			dst.AfterClone();
		}

		/// <summary>
		/// Any public or SerializeField field passes here, whatever its type, unlike Unity, which
		/// skips types it cannot serialize such as Dictionary; through CopyValue such a field in a
		/// copy then refers to the same instance as in the original.
		/// </summary>
		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		/// <summary>As Unity's serializer leaves a script's fields: a null string, array, list or serializable
		/// class in a serialized field becomes an empty one.</summary>
		internal static void SerializedDefaults(object o)
		{
			foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!Serialized(f) || f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object inner = Activator.CreateInstance(t);
					SerializedDefaults(inner);
					f.SetValue(o, inner);
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, bool engineType)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Object) return value;
			Type t = value.GetType();
			if (t.IsArray && !(value is byte[] && engineType))
			{
				var src = (Array)value;
				Array a = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) a.SetValue(CopyValue(src.GetValue(i), map, engineType), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, engineType));
				return list;
			}
			if (!t.IsValueType && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
				return CloneFields(value, map);
			return value;
		}

		static T CloneFields<T>(T src, Dictionary<object, object> map) where T : class
		{
			Type t = src.GetType();
			object dst = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					if (v is Array arr && !(v is byte[])) v = arr.Clone();
					else if (map != null) v = CopyValue(v, map, false);
					f.SetValue(dst, v);
				}
			if (dst is Object o) { o.destroyed = false; o.destroyPending = false; o.AfterClone(); }
			return (T)dst;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu path is ignored here; Unity keeps it for the editor's Add Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}
}
