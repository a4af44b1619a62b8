// Stand-in of the Unity engine: the parser of prefab views, the plain-text form of the game's prefabs under Resources.
//
// A view file <path>.prefab.txt holds one tree; each node is a line, two spaces of indent per level below its parent:
//   Name : ComponentType, ComponentType        (the Transform is always there; "Name" alone is a node without components)
// Lines starting with @ under a node set a member (field or settable property, any visibility) of one of its components:
//   @ComponentType.member = value
//   @GameObject.active = false | @GameObject.layer = 5 | @GameObject.tag = "Player"     (the node's GameObject)
// Values: a number; true/false; a "string" (\" \\ \n escapes); an enum member name (A | B for flags); null;
//   (1, 2, 3) a Vector2/3/4, Color... built from its float constructor; [a, b, c] an array or List<T>;
//   &child/path  the GameObject at that path below the root (& alone: the root); &child/path:ComponentType that component;
//   $Prefab/Path  another asset by Resources.Load (a prefab template, or a placeholder of the member's type).
// A GameObject value given to a component-typed member gives that component of it. Component types are found by name
// (or full name) in the loaded assemblies; an unknown name is an error. Blank lines and lines starting with # are skipped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class PrefabView
	{
		class Assignment
		{
			public GameObject node; public string target, member, value; public int line;
		}

		internal static GameObject Load(string file, Action<GameObject> loaded)
		{
			string[] lines = File.ReadAllLines(file);
			GameObject root = null, current = null;
			List<GameObject> stack = new List<GameObject>();
			List<Assignment> assignments = new List<Assignment>();
			for (int i = 0; i < lines.Length; i++)
			{
				string raw = lines[i].Replace("\t", "  ");
				string s = raw.Trim();
				if (s.Length == 0 || s.StartsWith("#")) continue;
				string where = file + ":" + (i + 1) + ": ";
				if (s.StartsWith("@"))
				{
					int eq = s.IndexOf('='), dot = eq < 0 ? -1 : s.LastIndexOf('.', eq);
					if (current == null || eq < 0 || dot < 0) throw new FormatException(where + "expected @ComponentType.member = value under a node");
					Assignment a = new Assignment();
					a.node = current;
					a.target = s.Substring(1, dot - 1).Trim();
					a.member = s.Substring(dot + 1, eq - dot - 1).Trim();
					a.value = s.Substring(eq + 1).Trim();
					a.line = i + 1;
					assignments.Add(a);
					continue;
				}
				int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
				int colon = s.IndexOf(':');
				GameObject go = new GameObject(colon < 0 ? s : s.Substring(0, colon).Trim(), false);
				if (depth == 0)
				{
					if (root != null) throw new FormatException(where + "a view holds one root node");
					root = go;
				}
				else
				{
					if (root == null || depth > stack.Count) throw new FormatException(where + "node indented too deep");
					Transform parent = stack[depth - 1].m_transform;
					go.m_transform.m_parent = parent;
					parent.children.Add(go.m_transform);
				}
				stack.RemoveRange(depth, stack.Count - depth);
				stack.Add(go);
				current = go;
				if (colon < 0) continue;
				foreach (string part in s.Substring(colon + 1).Split(','))
				{
					string name = part.Trim();
					if (name.Length == 0) continue;
					Type t = TypeFinder.Find(name);
					if (t == null) throw new FormatException(where + "unknown component type " + name);
					if (t != typeof(Transform)) go.Attach(t);
				}
			}
			if (root == null) throw new FormatException(file + ": empty view");
			loaded(root);
			foreach (Assignment a in assignments)
			{
				try
				{
					Apply(root, a);
				}
				catch (Exception e)
				{
					throw new FormatException(file + ":" + a.line + ": " + e.Message, e);
				}
			}
			return root;
		}

		static void Apply(GameObject root, Assignment a)
		{
			GameObject go = a.node;
			if (a.target == "GameObject")
			{
				if (a.member == "active") go.m_active = (bool)Value(a.value, typeof(bool), root);
				else if (a.member == "layer") go.layer = (int)Value(a.value, typeof(int), root);
				else if (a.member == "tag") go.tag = (string)Value(a.value, typeof(string), root);
				else throw new FormatException("GameObject has active, layer and tag only");
				return;
			}
			Type t = TypeFinder.Find(a.target);
			if (t == null) throw new FormatException("unknown component type " + a.target);
			Component c = null;
			foreach (Component k in go.components) if (t.IsInstanceOfType(k)) { c = k; break; }
			if (c == null) throw new FormatException("node " + go.name + " has no " + a.target);
			const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type k = c.GetType(); k != null; k = k.BaseType)
			{
				FieldInfo fi = k.GetField(a.member, f);
				if (fi != null) { fi.SetValue(c, Value(a.value, fi.FieldType, root)); return; }
				PropertyInfo pi = k.GetProperty(a.member, f);
				if (pi != null && pi.GetSetMethod(true) != null) { pi.SetValue(c, Value(a.value, pi.PropertyType, root)); return; }
			}
			throw new FormatException(a.target + " has no member " + a.member);
		}

		static object Value(string v, Type type, GameObject root)
		{
			v = v.Trim();
			if (v == "null") return null;
			if (v.StartsWith("\""))
			{
				if (type != typeof(string) && type != typeof(object)) throw new FormatException("a string given to a " + type.Name);
				return Unquote(v);
			}
			if (v.StartsWith("["))
			{
				if (!v.EndsWith("]")) throw new FormatException("unclosed list " + v);
				List<string> items = Split(v.Substring(1, v.Length - 2));
				Type e = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
				if (e == null) throw new FormatException("a list given to a " + type.Name);
				if (type.IsArray)
				{
					Array arr = Array.CreateInstance(e, items.Count);
					for (int i = 0; i < items.Count; i++) arr.SetValue(Value(items[i], e, root), i);
					return arr;
				}
				IList list = (IList)Activator.CreateInstance(type);
				foreach (string item in items) list.Add(Value(item, e, root));
				return list;
			}
			if (v.StartsWith("("))
			{
				if (!v.EndsWith(")")) throw new FormatException("unclosed tuple " + v);
				List<string> parts = Split(v.Substring(1, v.Length - 2));
				object[] args = new object[parts.Count];
				Type[] types = new Type[parts.Count];
				for (int i = 0; i < parts.Count; i++) { args[i] = float.Parse(parts[i], CultureInfo.InvariantCulture); types[i] = typeof(float); }
				ConstructorInfo ctor = type.GetConstructor(types);
				if (ctor == null) throw new FormatException(type.Name + " has no constructor of " + parts.Count + " floats");
				return ctor.Invoke(args);
			}
			if (v.StartsWith("&"))
			{
				string body = v.Substring(1);
				int colon = body.IndexOf(':');
				string path = colon < 0 ? body : body.Substring(0, colon);
				Transform t = path.Length == 0 ? root.m_transform : root.m_transform.Find(path);
				if (t == null) throw new FormatException("no node at " + path);
				if (colon < 0) return Fit(t.m_go, type);
				Type ct = TypeFinder.Find(body.Substring(colon + 1));
				if (ct == null) throw new FormatException("unknown component type " + body.Substring(colon + 1));
				Component c = t.m_go.GetComponent(ct);
				if (c == null) throw new FormatException(path + " has no " + ct.Name);
				return Fit(c, type);
			}
			if (v.StartsWith("$"))
			{
				Type asked = type == typeof(Object) ? typeof(GameObject) : type;
				return Fit(Resources.Load(v.Substring(1), asked), type);
			}
			if (type == typeof(bool)) return bool.Parse(v);
			if (type.IsEnum) return Enum.Parse(type, v.Replace('|', ','));
			if (type.IsPrimitive) return Convert.ChangeType(double.Parse(v, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
			throw new FormatException("cannot read " + v + " as a " + type.Name);
		}

		static object Fit(Object o, Type type)
		{
			if (o == null || type.IsInstanceOfType(o)) return o;
			if (o is GameObject && typeof(Component).IsAssignableFrom(type))
			{
				Component c = ((GameObject)o).GetComponent(type);
				if (c == null) throw new FormatException(o.name + " has no " + type.Name);
				return c;
			}
			if (o is Component && type == typeof(GameObject)) return ((Component)o).m_go;
			throw new FormatException(o.name + " is not a " + type.Name);
		}

		static string Unquote(string v)
		{
			if (v.Length < 2 || !v.EndsWith("\"")) throw new FormatException("unclosed string " + v);
			StringBuilder b = new StringBuilder();
			for (int i = 1; i < v.Length - 1; i++)
			{
				char c = v[i];
				if (c == '\\' && i + 1 < v.Length - 1)
				{
					c = v[++i];
					if (c == 'n') c = '\n';
				}
				b.Append(c);
			}
			return b.ToString();
		}

		// Splits at the commas that are outside quotes, brackets and parentheses.
		static List<string> Split(string s)
		{
			List<string> parts = new List<string>();
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (quoted) { if (c == '\\') i++; else if (c == '"') quoted = false; continue; }
				if (c == '"') quoted = true;
				else if (c == '[' || c == '(') depth++;
				else if (c == ']' || c == ')') depth--;
				else if (c == ',' && depth == 0) { parts.Add(s.Substring(start, i - start).Trim()); start = i + 1; }
			}
			if (s.Trim().Length > 0) parts.Add(s.Substring(start).Trim());
			return parts;
		}
	}
}
