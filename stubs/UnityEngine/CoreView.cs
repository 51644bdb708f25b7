// Stand-in for the Unity engine's prefabs and scenes: builds a GameObject tree from a plain view file.
//
// A view file (name.view, or an asset bundle whose first line is a "#" comment) holds one object a line, children indented one tab deeper than their parent. An
// object line is its name (in quotes when it has a space), then "inactive" if it starts switched off. A line starting with "+" adds
// a component: "+ TypeName field=value field="text with spaces"". A value is a number, true/false,
// an enum member's name, "x,y" or "x,y,z" for a vector, or "@path/from/root" for an object of the
// view (the component of the field's type on that object); "@a;@b" fills an array or list;
// "@path:Method" is a callback (NGUI's EventDelegate) to the method of a script on that object, as
// the inspector wires a button's onClick or a tween's onFinished. An engine asset is named by its
// file under Assets, "file:name" naming a part of it (an animator controller's clip); a view reads
// each file once, so its objects share what it names and another view has its own. A list of a
// plain serializable class holds its entries as "field=value field=value;field=value ...".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class View
	{
		/// <summary>The start scene's view file, which Application.LoadLevel loads again.</summary>
		public static string startScene;

		static readonly Regex setting = new Regex("(\\w+)=(\"[^\"]*\"|\\S+)");

		/// <summary>Builds the view as an asset: outside the scene, its scripts not woken.</summary>
		internal static Object LoadAsset(string file)
		{
			if (Path.GetExtension(file) != ".view")
			{
				using (var reader = new StreamReader(file))
				{
					if (reader.Read() != '#')
						return null;
				}
			}
			return Build(file, true)[0];
		}

		/// <summary>Builds the view's objects into the scene and wakes their scripts, as a scene loads.</summary>
		public static void LoadScene(string file)
		{
			foreach (GameObject root in Build(file, false))
				root.Activate();
		}

		/// <summary>The view's top objects; "@path" references are taken from the first.</summary>
		static List<GameObject> Build(string file, bool asset)
		{
			var lines = File.ReadAllLines(file);
			var parents = new List<GameObject>();
			var pending = new List<(object target, MemberInfo member, string value)>();
			var assets = new Dictionary<string, Object>();
			var roots = new List<GameObject>();
			foreach (string raw in lines)
			{
				if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#"))
					continue;
				int depth = raw.Length - raw.TrimStart('\t').Length;
				string line = raw.Trim();
				if (line.StartsWith("+"))
				{
					AddComponent(parents[depth - 1], line.Substring(1).Trim(), pending, assets);
					continue;
				}
				string[] parts = line.Split(' ');
				string name = parts[0];
				if (line.StartsWith("\""))
				{
					name = line.Substring(1, line.IndexOf('"', 1) - 1);
					parts = line.Substring(name.Length + 2).Split(' ');
				}
				var go = new GameObject(name, false);
				go.isAsset = asset;
				go.SetActiveQuiet(Array.IndexOf(parts, "inactive") < 0);
				if (depth > 0)
					go.transform.SetParentQuiet(parents[depth - 1].transform);
				else
					roots.Add(go);
				parents.RemoveRange(depth, parents.Count - depth);
				parents.Add(go);
			}
			foreach (var p in pending)
				Set(p.target, p.member, Reference(roots[0], p.value, MemberType(p.member)));
			return roots;
		}

		static void AddComponent(GameObject go, string line, List<(object, MemberInfo, string)> pending, Dictionary<string, Object> assets)
		{
			int space = line.IndexOf(' ');
			string typeName = space < 0 ? line : line.Substring(0, space);
			Type type = FindType(typeName);
			if (type == null)
				throw new InvalidDataException("View names an unknown component " + typeName);
			Component c = typeName == "Transform" ? go.transform : go.AddComponentQuiet(type);
			if (space >= 0)
				SetAll(c, line.Substring(space), pending, assets);
		}

		/// <summary>Sets the "name=value" settings of the text on a component or an entry of a list.</summary>
		static void SetAll(object target, string text, List<(object, MemberInfo, string)> pending, Dictionary<string, Object> assets)
		{
			Type type = target.GetType();
			foreach (Match m in setting.Matches(text))
			{
				string name = m.Groups[1].Value, value = m.Groups[2].Value.Trim('"');
				MemberInfo member = FindMember(type, name);
				if (member == null)
					throw new InvalidDataException("View sets an unknown member " + type.Name + "." + name);
				Type memberType = MemberType(member);
				Type element = memberType.IsArray ? memberType.GetElementType() : memberType.IsGenericType ? memberType.GetGenericArguments()[0] : null;
				if (value.StartsWith("@"))
					pending.Add((target, member, value));
				else if (IsAsset(memberType) || (element != null && IsAsset(element)))
					Set(target, member, Assets(value, memberType, element, assets));
				else if (element != null && element.IsSerializable && element.IsClass && element != typeof(string))
				{
					Set(target, member, List(memberType, element, value.Split(';'), entry =>
					{
						object item = Activator.CreateInstance(element);
						SetAll(item, entry, pending, assets);
						return item;
					}));
				}
				else
					Set(target, member, Parse(value, memberType));
			}
		}

		// An engine asset: an Object that is neither a GameObject nor a component.
		static bool IsAsset(Type type)
		{
			return typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type);
		}

		/// <summary>The asset, or the list of assets ("a;b"), that the value names.</summary>
		static object Assets(string value, Type type, Type element, Dictionary<string, Object> assets)
		{
			if (element == null)
				return Asset(value, type, assets);
			return List(type, element, value.Split(';'), name => Asset(name, element, assets));
		}

		/// <summary>An array or list of the type holding an item for each value.</summary>
		static IList List(Type type, Type element, string[] values, Func<string, object> item)
		{
			IList list = type.IsArray ? (IList)Array.CreateInstance(element, values.Length) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < values.Length; i++)
			{
				if (type.IsArray)
					list[i] = item(values[i]);
				else
					list.Add(item(values[i]));
			}
			return list;
		}

		static Object Asset(string value, Type type, Dictionary<string, Object> assets)
		{
			string[] parts = value.Split(':');
			Object asset;
			if (!assets.TryGetValue(parts[0], out asset))
			{
				string file = Path.Combine(Application.dataPath, parts[0]);
				asset = Path.GetExtension(file) == ".controller" && File.Exists(file) ? RuntimeAnimatorController.FromFile(file) : null;
				assets[parts[0]] = asset;
			}
			if (parts.Length > 1)
				asset = asset is RuntimeAnimatorController ? ((RuntimeAnimatorController)asset).Clip(parts[1]) : null;
			if (!type.IsInstanceOfType(asset))
				throw new InvalidDataException("View names a missing asset " + value);
			return asset;
		}

		/// <summary>A component type of the game (Assembly-CSharp) or of the engine, by its name.</summary>
		static Type FindType(string name)
		{
			Type t = Type.GetType(name + ", Assembly-CSharp") ?? Type.GetType("UnityEngine." + name);
			return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
		}

		static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, flags | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
				if (m != null)
					return m;
			}
			return null;
		}

		static Type MemberType(MemberInfo member)
		{
			return member is FieldInfo ? ((FieldInfo)member).FieldType : ((PropertyInfo)member).PropertyType;
		}

		static void Set(object target, MemberInfo member, object value)
		{
			if (member is FieldInfo)
				((FieldInfo)member).SetValue(target, value);
			else
				((PropertyInfo)member).SetValue(target, value);
		}

		static object Parse(string value, Type type)
		{
			if (type == typeof(string))
				return value;
			if (type.IsEnum)
				return Enum.Parse(type, value);
			if (type == typeof(bool))
				return bool.Parse(value);
			float[] n = Array.ConvertAll(value.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
			if (type == typeof(Vector2))
				return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3))
				return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			if (type == typeof(Color))
				return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static object Reference(GameObject root, string value, Type type)
		{
			string[] paths = value.Split(';');
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
			if (element == null)
				return Find(root, paths[0], type);
			return List(type, element, paths, path => Find(root, path, element));
		}

		static object Find(GameObject root, string path, Type type)
		{
			path = path.TrimStart('@');
			string[] method = path.Split(':');
			Transform t = root.transform.Find(method[0]);
			if (t == null)
				throw new InvalidDataException("View refers to a missing object " + path);
			if (method.Length > 1)
			{
				foreach (MonoBehaviour mb in t.gameObject.GetComponents<MonoBehaviour>())
				{
					if (mb.GetType().GetMethod(method[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
						return Activator.CreateInstance(type, mb, method[1]);
				}
				throw new InvalidDataException("View refers to a missing method " + path);
			}
			if (type == typeof(GameObject))
				return t.gameObject;
			return t.GetComponent(type);
		}
	}
}
