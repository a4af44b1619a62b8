// Stand-in of the Unity engine: Resources (assets read from the Resources folder beside the program), TextAsset and AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A prefab view (<path>.prefab.txt) gives a GameObject template, a data file (<path>.bytes/.txt/.json) a TextAsset;
		// art that is not there gives a blank placeholder of the asked type (a blank GameObject for a prefab-like asset).
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance == null || systemTypeInstance == typeof(Object) ? ArtType(path) ?? typeof(Object) : systemTypeInstance;
			bool objectLike = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (objectLike)
			{
				GameObject template = Template(path);
				if (template != null) return type == typeof(Object) || type == typeof(GameObject) ? template : template.GetComponent(type);
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				TextAsset text = Text(path);
				if (text != null) return text;
			}
			string key = path + "|" + type.FullName;
			Object blank;
			if (cache.TryGetValue(key, out blank)) return blank;
			if (objectLike)
			{
				GameObject go = new GameObject(Name(path), false);
				go.placeholder = true;
				blank = type == typeof(Object) || type == typeof(GameObject) ? go : go.GetComponent(type);
			}
			else if (type != typeof(TextAsset) && !type.IsAbstract && typeof(Object).IsAssignableFrom(type))
			{
				blank = (Object)Activator.CreateInstance(type, true);
				blank.name = Name(path);
			}
			// A missing asset gives a cached blank here, the same object for each path and type,
			// where Unity's Resources.Load returns null.
			cache[key] = blank;
			return blank;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is freed and the operation is done at once; Unity unloads unreferenced
			// assets in the background.
			AsyncOperation op = new AsyncOperation();
			op.progress = 1f;
			op.isDone = true;
			return op;
		}

		static string Name(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

		// An empty <path>.controller file marks a blank animator controller, for untyped loads.
		static Type ArtType(string path)
		{
			return File.Exists(Path.Combine(root, path + ".controller")) ? typeof(RuntimeAnimatorController) : null;
		}

		internal static GameObject Template(string path)
		{
			string key = path + "|prefab";
			Object found;
			if (cache.TryGetValue(key, out found)) return (GameObject)found;
			string file = Path.Combine(root, path + ".prefab.txt");
			if (!File.Exists(file)) return null;
			return PrefabView.Load(file, t => cache[key] = t);
		}

		static TextAsset Text(string path)
		{
			string key = path + "|text";
			Object found;
			if (cache.TryGetValue(key, out found)) return (TextAsset)found;
			foreach (string ext in new string[] { ".bytes", ".txt", ".json" })
			{
				string file = Path.Combine(root, path + ext);
				if (!File.Exists(file)) continue;
				TextAsset t = new TextAsset(File.ReadAllBytes(file));
				t.name = Name(path);
				cache[key] = t;
				return t;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] data) { this.data = data; }
		public byte[] bytes { get { return data; } }
	}

	public sealed class AssetBundle : Object
	{
		internal AssetBundle() { }
		public Object mainAsset { get; private set; }
		// The stand-in reads no asset bundles: the assets come from Resources.
		public static AssetBundle CreateFromFile(string path) { return null; }
	}

	// Finds a component type by its name (or full name) in every loaded assembly (the game's, Plugins, UnityEngine).
	internal static class TypeFinder
	{
		static readonly Dictionary<string, Type> found = new Dictionary<string, Type>();

		internal static Type Find(string name)
		{
			Type t;
			if (found.TryGetValue(name, out t)) return t;
			t = Search(name);
			if (t == null)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					foreach (AssemblyName r in a.GetReferencedAssemblies())
					{
						if (r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft") || r.Name == "netstandard" || r.Name == "mscorlib") continue;
						try { Assembly.Load(r); } catch (Exception) { }
					}
				t = Search(name);
			}
			if (t != null) found[name] = t;
			return t;
		}

		static readonly Dictionary<Assembly, List<Type>> components = new Dictionary<Assembly, List<Type>>();

		static Type Search(string name)
		{
			List<Type> hits = new List<Type>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				string an = a.GetName().Name;
				if (a.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib") continue;
				List<Type> list;
				if (!components.TryGetValue(a, out list))
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
					list = new List<Type>();
					foreach (Type t in types) if (t != null && typeof(Component).IsAssignableFrom(t)) list.Add(t);
					components[a] = list;
				}
				foreach (Type t in list) if ((t.FullName == name || t.Name == name) && !hits.Contains(t)) hits.Add(t);
			}
			foreach (Type t in hits) if (t.FullName == name) return t;
			if (hits.Count > 1) throw new InvalidOperationException("Component type name " + name + " is ambiguous; write its full name");
			return hits.Count == 1 ? hits[0] : null;
		}
	}
}
