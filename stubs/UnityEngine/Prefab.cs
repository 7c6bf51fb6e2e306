// The stand-in engine's prefab files (Unity's prefab assets are not here): a prefab is a small JSON file under
// Resources that Resources.Load turns into an object tree outside the scene, for Instantiate to copy.
//   { "name": "Badge", "tag": "Untagged", "layer": 0, "active": true,
//     "components": [ { "type": "Badge", "Title": "Title", "Speed": 2 }, { "type": "MeshRenderer", "materials": ["Diffuse"] } ],
//     "children": [ { "name": "Title", ... } ] }
// A field or property given as a string path, when its type is GameObject or a Component, gets that object
// under the prefab's root ("" is the root itself), or its component of that type; a string for other assets
// loads that resource (a blank placeholder for missing art) or names a new one (materials, clips); numbers,
// strings, bools, enums by name, arrays and vectors ([x,y,z], colours [r,g,b,a]) are set as they are.
// An Animation's "clips" is a list of [name, length].
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	static class Prefab
	{
		internal static GameObject Load(string file)
		{
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
			var wiring = new List<Action>();
			GameObject root = Build(doc.RootElement, null, wiring, null);
			foreach (Action wire in wiring) wire();
			return root;
		}

		static GameObject Build(JsonElement e, Transform parent, List<Action> wiring, GameObject root)
		{
			var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", false);
			root = root ?? go;
			if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
			if (e.TryGetProperty("active", out JsonElement active)) go.activeSelf = active.GetBoolean();
			if (e.TryGetProperty("position", out JsonElement p)) go.transform.localPosition = (Vector3)Value(p, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out JsonElement r)) go.transform.localEulerAngles = (Vector3)Value(r, typeof(Vector3), null);
			if (e.TryGetProperty("scale", out JsonElement s)) go.transform.localScale = (Vector3)Value(s, typeof(Vector3), null);
			if (parent != null) go.transform.AttachTo(parent);
			if (e.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					string typeName = c.GetProperty("type").GetString();
					Type t = Engine.FindType(typeName) ?? throw new InvalidDataException("Prefab component type not found: " + typeName);
					Component comp = t == typeof(Transform) ? go.transform : go.AddComponent(t);
					GameObject prefabRoot = root;
					wiring.Add(() => SetMembers(comp, c, prefabRoot));
				}
			if (e.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) Build(child, go.transform, wiring, root);
			return go;
		}

		static void SetMembers(Component comp, JsonElement c, GameObject root)
		{
			foreach (JsonProperty prop in c.EnumerateObject())
			{
				if (prop.Name == "type") continue;
				if (prop.Name == "clips" && comp is Animation anim)
				{
					foreach (JsonElement clip in prop.Value.EnumerateArray()) anim.AddClip(clip[0].GetString(), clip[1].GetSingle());
					continue;
				}
				Type type = comp.GetType();
				FieldInfo f = type.GetField(prop.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) { f.SetValue(comp, Value(prop.Value, f.FieldType, root)); continue; }
				PropertyInfo pi = type.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
				if (pi == null || !pi.CanWrite) throw new InvalidDataException("No member " + prop.Name + " on " + type.Name);
				pi.SetValue(comp, Value(prop.Value, pi.PropertyType, root));
			}
		}

		static object Value(JsonElement v, Type type, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
			{
				var xs = new List<float>();
				foreach (JsonElement x in v.EnumerateArray()) xs.Add(x.GetSingle());
				while (xs.Count < 4) xs.Add(type == typeof(Color) && xs.Count == 3 ? 1 : 0);
				if (type == typeof(Color)) return new Color(xs[0], xs[1], xs[2], xs[3]);
				if (type == typeof(Vector2)) return new Vector2(xs[0], xs[1]);
				return new Vector3(xs[0], xs[1], xs[2]);
			}
			if (type.IsArray)
			{
				var items = new List<object>();
				foreach (JsonElement x in v.EnumerateArray()) items.Add(Value(x, type.GetElementType(), root));
				Array a = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
				return a;
			}
			if (type.IsEnum) return Enum.Parse(type, v.GetString());
			if (type == typeof(string)) return v.GetString();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				string path = v.GetString();
				Transform t = path == "" ? root.transform : root.transform.Find(path);
				if (t == null) throw new InvalidDataException("No object " + path + " in prefab " + root.name);
				return type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				string name = v.GetString();
				if (type == typeof(Material)) return new Material(Shader.Find(name));
				if (type == typeof(Shader)) return Shader.Find(name);
				return Resources.Load(name, type) ?? (Object)Activator.CreateInstance(type).With(name);
			}
			throw new InvalidDataException("Prefab value of type " + type.Name + " is not supported");
		}

		static Object With(this object o, string name) { var obj = (Object)o; obj.name = name; return obj; }
	}
}
