// The stand-in's serialization: what Unity's inspector data, prefabs and Instantiate give a script.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class Engine
	{
		static readonly HashSet<string> engineState = new HashSet<string> { "instanceId", "destroyed", "owner", "awoken", "live", "started", "routines", "invokes", "parentInternal", "children", "unwired" };
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }
		static bool Has(MemberInfo m, string attribute) { return m.GetCustomAttributes(true).Any(a => a.GetType().Name == attribute || a.GetType().Name == attribute + "Attribute"); }

		/// The fields Unity would serialize for this type: public or [SerializeField], not static and not [NonSerialized].
		static IEnumerable<FieldInfo> SerializedFields(Type type, bool all)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(InstanceFields))
				{
					if (f.IsLiteral || engineState.Contains(f.Name) && IsEngineType(f.DeclaringType)) continue;
					if (all || (f.IsPublic && !f.IsNotSerialized) || Has(f, "SerializeField")) yield return f;
				}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract
				&& t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		/// Gives a script what a scene would: empty strings and lists, new serializable objects, and for each null
		/// GameObject, Transform or engine/NGUI component field the inspector shows, a new child named after the field
		/// holding that component — the blank placeholder of what a scene or prefab would have wired there.
		internal static void FillDefaults(Component c)
		{
			if (IsEngineType(c.GetType())) return;
			foreach (FieldInfo f in SerializedFields(c.GetType(), false))
			{
				if (f.GetValue(c) != null || f.IsInitOnly || c.unwired != null && c.unwired.Contains(f.Name)) continue;
				Type t = f.FieldType;
				if (t == typeof(GameObject) || t == typeof(Transform) || (typeof(Component).IsAssignableFrom(t) && IsEngineType(t) && !t.IsAbstract))
				{
					if (Has(f, "HideInInspector")) continue;
					GameObject child = new GameObject(f.Name, c.owner.isAsset);
					child.transform.SetParent(c.transform, false);
					f.SetValue(c, t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : (object)child.AddComponent(t));
				}
				else f.SetValue(c, Blank(t, 0));
			}
		}

		static object Blank(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (depth < 4 && IsSerializableClass(t))
			{
				object o = Activator.CreateInstance(t);
				foreach (FieldInfo f in SerializedFields(t, false))
					if (f.GetValue(o) == null && !f.IsInitOnly && !typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(o, Blank(f.FieldType, depth + 1));
				return o;
			}
			return null;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(), IsEngineType(original.GetType()));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject clone = CloneTree(source, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c) CopyFields(c, pair.Value, map, IsEngineType(c.GetType()));
			clone.name = source.name + "(Clone)";
			RefreshTree(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, isStatic = source.isStatic };
			go.selfActive = source.selfActive;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1)) if (!c.destroyed) map[c] = go.AddComponentInternal(c.GetType());
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				roots.Remove(cg);
				cg.transform.parentInternal = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, bool all)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType(), all))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !all) continue;
				// Readonly fields are copied into the clone too, since only constants are left out
				// of SerializedFields; Unity does not serialize readonly fields and leaves the
				// clone with its own initial value.
				f.SetValue(to, CopyValue(f.GetValue(from), map, all, 0));
			}
			if (from is Behaviour b) ((Behaviour)to).behaviourEnabled = b.behaviourEnabled;
			if (from is Component fc) ((Component)to).unwired = fc.unwired;
		}

		static object CopyValue(object v, Dictionary<object, object> map, bool all, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, all, depth + 1), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CopyValue(e, map, all, depth + 1));
				return copy;
			}
			if (depth < 8 && IsSerializableClass(v.GetType()))
			{
				object copy = Activator.CreateInstance(v.GetType());
				foreach (FieldInfo f in SerializedFields(v.GetType(), false)) f.SetValue(copy, CopyValue(f.GetValue(v), map, all, depth + 1));
				return copy;
			}
			// Anything else is shared rather than copied. A Dictionary, a class without
			// [Serializable], or a [Serializable] class without a parameterless constructor ends
			// up as the same object in the original and the clone. Unity copies such a
			// serializable class, and leaves a field it does not serialize at the clone's own
			// default.
			return v;
		}

		// ---- prefabs and assets ----
		/// A prefab file: one line an object, "Name: Component, Component", two more spaces of indent a level deeper,
		/// a leading '-' for an inactive object; a line "@Component.member = value" (or "@Component[2].member" for a second one of a type) sets a member on the object above,
		/// the value being JSON, or plain text, or for an object reference a path below the prefab's root or in Resources (null: left unwired).
		internal static GameObject Prefab(string[] lines, string name)
		{
			GameObject root = null;
			var stack = new List<GameObject>();
			var sets = new List<(GameObject, string, string)>();
			foreach (string raw in lines)
			{
				string line = raw.TrimEnd();
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				int depth = (line.Length - line.TrimStart().Length) / 2;
				line = line.Trim();
				if (line.StartsWith("@")) { sets.Add((stack[stack.Count - 1], line.Substring(1), null)); continue; }
				bool inactive = line.StartsWith("-");
				if (inactive) line = line.Substring(1);
				int colon = line.IndexOf(':');
				string objName = colon < 0 ? line : line.Substring(0, colon).Trim();
				GameObject go = new GameObject(objName, true) { selfActive = !inactive };
				if (colon >= 0)
					foreach (string type in line.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
					{
						Type t = FindType(type);
						if (t == null) Debug.LogWarning("Prefab " + name + ": no component type " + type);
						else go.AddComponentInternal(t);
					}
				if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
				if (depth == 0) root = go;
				else { go.transform.parentInternal = stack[depth - 1].transform; stack[depth - 1].transform.children.Add(go.transform); }
				stack.Add(go);
			}
			if (root == null) root = new GameObject(name, true);
			foreach (var (go, assignment, _) in sets)
			{
				int eq = assignment.IndexOf('=');
				string[] target = assignment.Substring(0, eq).Trim().Split('.');
				// "Comp[2]" names the second component of that type on the object.
				string[] nth = target[0].Split('[', ']');
				Component c = go.components.Where(x => x.GetType().Name == nth[0]).Skip(nth.Length > 1 ? int.Parse(nth[1]) - 1 : 0).FirstOrDefault();
				if (c == null) { Debug.LogWarning("Prefab " + name + ": no component " + target[0] + " on " + go.name); continue; }
				SetMember(c, target[1], assignment.Substring(eq + 1).Trim(), root);
			}
			// As a scene or prefab holds it, an object's data is there before it is first woken, active or not.
			foreach (GameObject g in root.Tree().ToArray())
				foreach (Component c in g.components.ToArray()) FillDefaults(c);
			return root;
		}

		/// Builds a scene from lines in the prefab format, where each line without indent is a root object.
		public static void BuildScene(string[] lines)
		{
			GameObject holder = Prefab(new[] { "scene" }.Concat(lines.Select(l => "  " + l)).ToArray(), "scene");
			var built = new List<GameObject>();
			foreach (Transform t in holder.transform.children.ToArray())
			{
				t.parentInternal = null;
				foreach (GameObject g in t.gameObject.Tree()) g.isAsset = false;
				roots.Add(t.gameObject);
				built.Add(t.gameObject);
			}
			holder.transform.children.Clear();
			foreach (GameObject g in built) RefreshTree(g);
		}

		static void SetMember(object target, string member, string text, GameObject root)
		{
			Type t = target.GetType();
			FieldInfo f = null;
			PropertyInfo p = null;
			for (Type x = t; x != null && f == null && p == null; x = x.BaseType)
			{
				f = x.GetField(member, InstanceFields);
				if (f == null) p = x.GetProperty(member, InstanceFields);
			}
			Type type = f != null ? f.FieldType : p?.PropertyType;
			if (type == null) { Debug.LogWarning("No member " + member + " on " + t.Name); return; }
			JsonElement value;
			try { value = JsonDocument.Parse(text).RootElement.Clone(); }
			catch (JsonException) { value = JsonDocument.Parse(JsonSerializer.Serialize(text)).RootElement.Clone(); }
			object v = FromJson(value, type, root);
			// An empty inspector slot: no placeholder is put there.
			if (value.ValueKind == JsonValueKind.Null && target is Component c) (c.unwired ??= new HashSet<string>()).Add(member);
			// The member may be any field or property, private and unserialized ones included;
			// Unity's prefab data reaches only serialized fields.
			if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
		}

		/// A ScriptableObject from JSON of its fields; "$type" names the class when the caller does not.
		internal static ScriptableObject Asset(string json, Type type, string name)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				JsonElement r = doc.RootElement;
				if ((type == typeof(Object) || type == typeof(ScriptableObject)) && r.TryGetProperty("$type", out JsonElement tn)) type = FindType(tn.GetString());
				if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
				so.name = name;
				FillObject(so, r, null);
				Call(so, "Awake");
				Call(so, "OnEnable");
				return so;
			}
		}

		static void FillObject(object target, JsonElement json, GameObject root)
		{
			foreach (JsonProperty p in json.EnumerateObject())
			{
				if (p.Name == "$type") continue;
				FieldInfo f = null;
				for (Type x = target.GetType(); x != null && f == null; x = x.BaseType) f = x.GetField(p.Name, InstanceFields);
				// Any field named in the JSON is set, even a private, readonly or unmarked one,
				// and failing that any writable public property; Unity fills only serialized
				// fields.
				if (f != null) { f.SetValue(target, FromJson(p.Value, f.FieldType, root)); continue; }
				PropertyInfo prop = target.GetType().GetProperty(p.Name);
				if (prop != null && prop.CanWrite) prop.SetValue(target, FromJson(p.Value, prop.PropertyType, root));
				else Debug.LogWarning("No member " + p.Name + " on " + target.GetType().Name);
			}
		}

		static object FromJson(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			Type under = Nullable.GetUnderlyingType(t);
			if (under != null) t = under;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsPrimitive || t == typeof(decimal))
				return Convert.ChangeType(v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDecimal(), t, System.Globalization.CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t))
			{
				string path = v.GetString();
				Transform inPrefab = root == null ? null : (path == root.name ? root.transform : root.transform.Find(path.StartsWith(root.name + "/") ? path.Substring(root.name.Length + 1) : path));
				if (inPrefab != null) return t == typeof(GameObject) ? inPrefab.gameObject : t == typeof(Transform) ? inPrefab : (object)inPrefab.gameObject.GetComponent(t);
				return Resources.Load(path, t);
			}
			if (t.IsArray)
			{
				JsonElement[] items = v.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(t.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(FromJson(items[i], t.GetElementType(), root), i);
				return a;
			}
			if (t.IsGenericType && typeof(IList).IsAssignableFrom(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement e in v.EnumerateArray()) list.Add(FromJson(e, t.GetGenericArguments()[0], root));
				return list;
			}
			// A Dictionary is filled from a JSON object, with its keys converted from the property
			// names; Unity does not serialize dictionaries, so there such a field keeps its own
			// default.
			if (t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t))
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(t);
				Type[] args = t.GetGenericArguments();
				foreach (JsonProperty p in v.EnumerateObject()) d[Convert.ChangeType(p.Name, args[0])] = FromJson(p.Value, args[1], root);
				return d;
			}
			// As Unity does, a serialized class without a parameterless constructor is made without running one.
			object o = t.GetConstructor(InstanceFields, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			FillObject(o, v, root);
			return o;
		}
	}
}
