// Stand-in for Unity's Resources: reads src/Resources as copied beside the program (or the folder in the setting GAME_RESOURCES).
// A prefab is a .prefab text file listing its objects and components; a ScriptableObject is a .asset file of JSON fields;
// a TextAsset is the file itself. What is not there is missing art: a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];
		public TextAsset() { }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static Dictionary<string, List<string>> index;
		static string indexRoot;
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		public static string Root
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "Resources") : dir;
			}
		}

		static string Key(string path) { return path.Replace('\\', '/').Trim('/').ToLowerInvariant(); }

		static Dictionary<string, List<string>> Index
		{
			get
			{
				// A run in the same process may give another folder: what was read from the last one is dropped.
				if (index != null && indexRoot == Root) return index;
				index = new Dictionary<string, List<string>>();
				indexRoot = Root;
				loaded.Clear();
				if (!Directory.Exists(Root)) return index;
				foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
				{
					string rel = Path.GetRelativePath(Root, f);
					string key = Key(Path.Combine(Path.GetDirectoryName(rel), Path.GetFileNameWithoutExtension(rel)));
					if (!index.TryGetValue(key, out List<string> list)) index[key] = list = new List<string>();
					list.Add(f);
				}
				return index;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			Index.TryGetValue(Key(path), out List<string> files);
			if (loaded.TryGetValue((Key(path), type), out Object cached) && cached) return cached;
			// Where no file fits the asked type, even a prefab that lacks the asked component, a
			// placeholder comes back; Unity's Load gives null there. Here only an abstract type,
			// or a non-engine type with no parameterless constructor, still gives null.
			Object asset = Read(files, path, type) ?? Placeholder(Path.GetFileName(path), type);
			if (asset != null) loaded[(Key(path), type)] = asset;
			return asset;
		}

		static Object Read(List<string> files, string path, Type type)
		{
			if (files == null) return null;
			string prefab = files.FirstOrDefault(f => f.EndsWith(".prefab"));
			string asset = files.FirstOrDefault(f => f.EndsWith(".asset"));
			if (prefab != null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				GameObject go = Engine.Prefab(File.ReadAllLines(prefab), Path.GetFileName(path));
				return type == typeof(Object) || type == typeof(GameObject) ? go : (Object)go.GetComponent(type);
			}
			if (asset != null && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
				return Engine.Asset(File.ReadAllText(asset), type, Path.GetFileName(path));
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string text = files.FirstOrDefault(f => f.EndsWith(".txt") || f.EndsWith(".json") || f.EndsWith(".bytes") || f.EndsWith(".xml") || f.EndsWith(".csv"));
				if (text != null) return new TextAsset(File.ReadAllBytes(text)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		/// A blank object of the asked type, standing for art or data that is not there.
		static Object Placeholder(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject(name, true);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract) return null;
				return new GameObject(name, true).AddComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) { if (type.IsAbstract) return null; ScriptableObject so = ScriptableObject.CreateInstance(type); so.name = name; return so; }
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			Object o = (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		/// <summary>
		/// Loads at once, so the request is already done when it is returned, where Unity's request
		/// finishes on a later frame.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), isDone = true }; }

		public static Object[] LoadAll(string folder, Type type)
		{
			string k = Key(folder);
			// Only paths below the folder match, so a path that names a single asset gives nothing
			// here, where Unity returns that asset.
			return Index.Keys.Where(p => k.Length == 0 || p.StartsWith(k + "/")).OrderBy(p => p)
				.Select(p => Read(Index[p], Path.GetFileNameWithoutExtension(Index[p][0]), type)).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
		}
		public static T[] LoadAll<T>(string folder) where T : Object { return LoadAll(folder, typeof(T)).Cast<T>().ToArray(); }

		/// Editor only in Unity: a player build finds nothing.
		public static Object LoadAssetAtPath(string assetPath, Type type) { return null; }

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Engine.FindAll(type, true).Concat(loaded.Values.Where(o => o && type.IsInstanceOfType(o))).Distinct().ToArray();
		}
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
		/// <summary>
		/// Unloads nothing and is done at once; Unity frees the assets that nothing references any
		/// more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
