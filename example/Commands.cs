// The player's commands, as read by Program.cs from standard input (tests drive the same class):
//   wait S | click PATH | down PATH | over PATH | up | key NAME | gyro X Y | type PATH T | pick PATH N
//   call PATH C.M [ARGS] | pause | resume | quit | scene NAME | screen W H | show [PATH] | # comment
// PATH is object names joined by "/" from a root object (active roots first); a number picks a child by
// index. click, down, over, up, key and scene run one frame; wait runs frames; the others run none.
// Errors (unknown path or command, a failing call) print one "error: ..." line and the reader goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	// The object that got the last "down": "up" sends its PointerUp triggers.
	static GameObject pressed;

	// Runs one command line. Returns false after "quit" (the reader stops), true otherwise.
	public static bool Run(string line, TextWriter output)
	{
		line = (line ?? "").Trim();
		if (line.Length == 0 || line.StartsWith("#")) return true;
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		try
		{
			switch (command)
			{
				case "wait": Host.Run(float.Parse(rest, Inv)); break;
				case "click": Click(rest, output); break;
				case "down": Down(rest, output); break;
				case "over": Over(rest, output); break;
				case "up": Up(); break;
				case "key": Host.PressKey(Enum.Parse<KeyCode>(rest, true)); Host.Frame(); break;
				case "gyro": Gyro(rest); break;
				case "type": TypeText(rest, output); break;
				case "pick": Pick(rest, output); break;
				case "call": Call(rest, output); break;
				case "pause": Host.Pause(true); break;
				case "resume": Host.Pause(false); break;
				case "quit": Host.Quit(); return false;
				case "scene": SceneManager.LoadScene(rest); Host.Frame(); break;
				case "show": Show(rest, output); break;
				case "screen": Screen.width = int.Parse(rest.Split(' ')[0]); Screen.height = int.Parse(rest.Split(' ')[1]); break;
				default: output.WriteLine("error: unknown command " + command); break;
			}
		}
		catch (CommandError e)
		{
			output.WriteLine("error: " + e.Message);
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			output.WriteLine("error: " + command + ": " + e.GetType().Name + ": " + e.Message);
		}
		return true;
	}

	class CommandError : Exception
	{
		public CommandError(string message) : base(message) { }
	}

	// ---- finding objects -------------------------------------------------------------------------------

	// The object at PATH, or null.
	public static GameObject Find(string path) => Find(path, null);

	// The first object at PATH that passes accept (when several share the path's names, e.g. clones).
	public static GameObject Find(string path, Func<GameObject, bool> accept)
	{
		string[] parts = path.Trim().Trim('/').Split('/');
		if (parts.Length == 0 || parts[0].Length == 0) return null;
		List<GameObject> roots = Host.Roots.Where(r => r != null).ToList();
		List<GameObject> ordered = roots.Where(r => r.activeSelf).Concat(roots.Where(r => !r.activeSelf)).ToList();
		List<GameObject> first = ordered.Where(r => r.name == parts[0]).ToList();
		if (first.Count == 0 && int.TryParse(parts[0], out int index) && index >= 0 && index < ordered.Count)
			first.Add(ordered[index]);
		foreach (GameObject root in first)
		{
			GameObject found = Descend(root.transform, parts, 1, accept);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject Descend(Transform t, string[] parts, int at, Func<GameObject, bool> accept)
	{
		if (at == parts.Length) return accept == null || accept(t.gameObject) ? t.gameObject : null;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; i++) children.Add(t.GetChild(i));
		List<Transform> named = children.Where(c => c.gameObject.activeSelf && c.name == parts[at])
			.Concat(children.Where(c => !c.gameObject.activeSelf && c.name == parts[at])).ToList();
		if (named.Count == 0 && int.TryParse(parts[at], out int index) && index >= 0 && index < children.Count)
			named.Add(children[index]);
		foreach (Transform child in named)
		{
			GameObject found = Descend(child, parts, at + 1, accept);
			if (found != null) return found;
		}
		return null;
	}

	// The object at PATH, preferring one that has a T; an error when the path names nothing.
	static GameObject Need<T>(string path)
	{
		if (path.Length == 0) throw new CommandError("a path is needed");
		GameObject go = Find(path, g => g.GetComponent<T>() != null) ?? Find(path);
		if (go == null) throw new CommandError("unknown path " + path);
		return go;
	}

	static GameObject Need(string path) => Need<Component>(path);

	// ---- pointer ---------------------------------------------------------------------------------------

	static void Click(string path, TextWriter output)
	{
		GameObject go = Find(path, g => g.GetComponent<Button>() != null || g.GetComponent<EventTrigger>() != null) ?? Need(path);
		Button button = go.GetComponent<Button>();
		EventTrigger trigger = go.GetComponent<EventTrigger>();
		if (button == null && trigger == null) throw new CommandError("nothing to click on " + path);
		if (button != null)
		{
			if (button.interactable && button.isActiveAndEnabled) button.onClick.Invoke();
			else output.WriteLine("note: " + path + " is not interactable");
		}
		Fire(go, EventTriggerType.PointerClick);
		Host.Frame();
	}

	static void Down(string path, TextWriter output)
	{
		GameObject go = Need(path);
		PointAt(go);
		Host.MouseDown();
		pressed = go;
		Fire(go, EventTriggerType.PointerEnter);
		Fire(go, EventTriggerType.PointerDown);
		Host.Frame();
	}

	static void Over(string path, TextWriter output)
	{
		GameObject go = Need(path);
		PointAt(go);
		Fire(go, EventTriggerType.PointerEnter);
		Host.Frame();
	}

	static void Up()
	{
		Host.MouseUp();
		if (pressed != null) Fire(pressed, EventTriggerType.PointerUp);
		pressed = null;
		Host.Frame();
	}

	// The mouse goes to the object's screen point (through the main camera).
	static void PointAt(GameObject go)
	{
		Camera camera = Camera.main;
		Vector3 world = go.transform.position;
		Host.SetMouse(camera != null ? camera.WorldToScreenPoint(world) : world);
	}

	static void Fire(GameObject go, EventTriggerType type)
	{
		EventTrigger trigger = go.GetComponent<EventTrigger>();
		if (trigger == null || !go.activeInHierarchy) return;
		foreach (EventTrigger.Entry entry in trigger.triggers.ToArray())
			if (entry.eventID == type) entry.callback.Invoke(new PointerEventData(EventSystem.current) { position = Input.mousePosition });
	}

	// ---- device ----------------------------------------------------------------------------------------

	static void Gyro(string rest)
	{
		string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (xy.Length != 2) throw new CommandError("gyro X Y");
		Input.gyro.attitude = new Quaternion(float.Parse(xy[0], Inv), float.Parse(xy[1], Inv), 0f, 1f);
	}

	// type PATH T: the longest leading part of the line that names an object is the path, the rest the text.
	static void TypeText(string rest, TextWriter output)
	{
		string[] words = rest.Split(' ');
		for (int k = words.Length; k >= 1; k--)
		{
			string path = string.Join(" ", words.Take(k));
			GameObject go = Find(path, g => g.GetComponent<InputField>() != null) ?? Find(path);
			if (go == null) continue;
			InputField field = go.GetComponent<InputField>();
			if (field == null) throw new CommandError("no InputField on " + path);
			string text = string.Join(" ", words.Skip(k));
			field.text = text;
			field.onEndEdit.Invoke(text);
			return;
		}
		throw new CommandError("unknown path in " + rest);
	}

	static void Pick(string rest, TextWriter output)
	{
		int cut = rest.LastIndexOf(' ');
		if (cut < 0) throw new CommandError("pick PATH N");
		string path = rest.Substring(0, cut).Trim();
		int value = int.Parse(rest.Substring(cut + 1), Inv);
		Dropdown dropdown = Need<Dropdown>(path).GetComponent<Dropdown>();
		if (dropdown == null) throw new CommandError("no Dropdown on " + path);
		// The stand-in's value setter fires onValueChanged when the value changes; fire it once either way.
		int before = dropdown.value;
		dropdown.value = value;
		if (dropdown.value == before) dropdown.onValueChanged.Invoke(dropdown.value);
	}

	// ---- call ------------------------------------------------------------------------------------------

	static void Call(string rest, TextWriter output)
	{
		List<string> tokens = Tokens(rest);
		for (int k = 1; k < tokens.Count; k++)
		{
			int dot = tokens[k].LastIndexOf('.');
			if (dot <= 0 || dot == tokens[k].Length - 1) continue;
			string path = string.Join(" ", tokens.Take(k));
			string typeName = tokens[k].Substring(0, dot), method = tokens[k].Substring(dot + 1);
			GameObject go = Find(path, g => g.GetComponents<Component>().Any(c => IsA(c.GetType(), typeName))) ?? Find(path);
			if (go == null) continue;
			Component target = go.GetComponents<Component>().FirstOrDefault(c => IsA(c.GetType(), typeName));
			if (target == null) throw new CommandError("no component " + typeName + " on " + path);
			Invoke(target, method, tokens.Skip(k + 1).ToArray(), output);
			return;
		}
		throw new CommandError("call PATH Component.Method [ARGS]: no such object in " + rest);
	}

	static bool IsA(System.Type type, string name)
	{
		for (System.Type t = type; t != null; t = t.BaseType)
			if (t.Name == name || t.FullName == name) return true;
		return false;
	}

	static void Invoke(Component target, string name, string[] args, TextWriter output)
	{
		MethodInfo[] methods = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
		if (methods.Length == 0) throw new CommandError("no public method " + target.GetType().Name + "." + name);
		foreach (MethodInfo m in methods.OrderBy(m => m.GetParameters().Length))
		{
			ParameterInfo[] ps = m.GetParameters();
			if (args.Length > ps.Length || args.Length < ps.Count(p => !p.IsOptional)) continue;
			object[] values = new object[ps.Length];
			bool ok = true;
			for (int i = 0; i < ps.Length && ok; i++)
			{
				if (i < args.Length) ok = TryConvert(args[i], ps[i].ParameterType, out values[i]);
				else values[i] = ps[i].DefaultValue;
			}
			if (!ok) continue;
			object result = m.Invoke(target, values);
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			else if (m.ReturnType != typeof(void)) output.WriteLine("= " + Format(result));
			return;
		}
		throw new CommandError("no " + target.GetType().Name + "." + name + " takes (" + string.Join(", ", args) + ")");
	}

	static bool TryConvert(string text, System.Type type, out object value)
	{
		value = null;
		try
		{
			if (type == typeof(string)) value = text;
			else if (type.IsEnum) value = Enum.Parse(type, text, true);
			else if (type == typeof(bool)) value = bool.Parse(text);
			else value = Convert.ChangeType(text, type, Inv);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	// Splits on spaces; "double quotes" keep a string with spaces together.
	static List<string> Tokens(string text)
	{
		List<string> tokens = new List<string>();
		StringBuilder current = null;
		bool quoted = false;
		foreach (char c in text)
		{
			if (c == '"') { quoted = !quoted; current ??= new StringBuilder(); }
			else if (c == ' ' && !quoted) { if (current != null) tokens.Add(current.ToString()); current = null; }
			else (current ??= new StringBuilder()).Append(c);
		}
		if (current != null) tokens.Add(current.ToString());
		return tokens;
	}

	// ---- show ------------------------------------------------------------------------------------------

	// The active objects under PATH (every active root without one), one line each, indented by depth,
	// with their world position and scale; below each, one line per component with its simple public values.
	public static void Show(string path, TextWriter output)
	{
		if (path.Length > 0) ShowTree(Need(path), 0, output);
		else foreach (GameObject root in Host.Roots.ToArray())
			if (root != null && root.activeSelf) ShowTree(root, 0, output);
	}

	static void ShowTree(GameObject go, int depth, TextWriter output)
	{
		string indent = new string(' ', depth * 2);
		Transform t = go.transform;
		string line = indent + go.name + "  pos=" + Vec(t.position);
		if (t.localScale != Vector3.one) line += " scale=" + Vec(t.localScale);
		if (!go.activeSelf) line += " (inactive)";
		output.WriteLine(line);
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Transform) continue;
			string off = c is Behaviour b && !b.enabled ? " (disabled)" : "";
			string head = indent + "  - " + c.GetType().Name + off;
			List<string> values = Values(c);
			if (values.Count == 0) { output.WriteLine(head); continue; }
			// Long value lists go on as further lines under the component, about 110 characters each.
			string current = head + ":";
			foreach (string v in values)
			{
				if (current.Length + 1 + v.Length > 110 && current.Trim().Length > 0 && !current.EndsWith(":"))
				{
					output.WriteLine(current);
					current = indent + "      ";
				}
				current += " " + v;
			}
			output.WriteLine(current);
		}
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject child = t.GetChild(i).gameObject;
			if (child.activeSelf) ShowTree(child, depth + 1, output);
		}
	}

	static readonly System.Type[] EngineBases = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

	// The component's public fields and properties of simple types, from its engine base class down.
	static List<string> Values(Component c)
	{
		List<System.Type> chain = new List<System.Type>();
		for (System.Type t = c.GetType(); t != null && !EngineBases.Contains(t); t = t.BaseType) chain.Insert(0, t);
		List<string> parts = new List<string>();
		HashSet<string> seen = new HashSet<string>();
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		foreach (System.Type t in chain)
		{
			foreach (FieldInfo f in t.GetFields(flags))
				Add(parts, seen, f.Name, f.FieldType, () => f.GetValue(c));
			foreach (PropertyInfo p in t.GetProperties(flags))
				if (p.CanRead && p.GetIndexParameters().Length == 0 && p.GetMethod.IsPublic
					&& p.GetCustomAttribute<ObsoleteAttribute>() == null)
					Add(parts, seen, p.Name, p.PropertyType, () => p.GetValue(c));
		}
		return parts;
	}

	// Values that every object of a kind has and that say little.
	static readonly HashSet<string> Noisy = new HashSet<string> { "raycastTarget", "nearClipPlane", "orthographic", "sortingOrder" };

	static void Add(List<string> parts, HashSet<string> seen, string name, System.Type type, Func<object> get)
	{
		if (!seen.Add(name) || Noisy.Contains(name) || !Shown(type)) return;
		object value;
		try { value = get(); }
		catch (Exception) { return; }
		if (value == null || (value is UnityEngine.Object o && o == null)) return;
		if (value is ICollection list) parts.Add(name + "[" + list.Count + "]");
		else parts.Add(name + "=" + Format(value));
	}

	static bool Shown(System.Type type)
	{
		if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(Color))
			return true;
		if (type == typeof(Sprite) || type == typeof(AudioClip)) return true;   // assets: by name
		if (type.IsArray) return true;
		return type.IsGenericType && typeof(ICollection).IsAssignableFrom(type);
	}

	static string Format(object value)
	{
		switch (value)
		{
			case null: return "null";
			case string s:
				s = s.Replace("\r", "").Replace("\n", "\\n");
				if (s.Length > 40) s = s.Substring(0, 37) + "...";
				return "\"" + s + "\"";
			case float f: return f.ToString("0.###", Inv);
			case double d: return d.ToString("0.###", Inv);
			case bool b: return b ? "true" : "false";
			case Color col: return "#" + ColorUtility.ToHtmlStringRGBA(col);
			case Vector3 v: return Vec(v);
			case Vector2 v2: return "(" + Num(v2.x) + ", " + Num(v2.y) + ")";
			case UnityEngine.Object o: return o.name;
			case IFormattable x: return x.ToString(null, Inv);
			default: return value.ToString();
		}
	}

	static string Num(float f) => f.ToString("0.##", Inv);

	static string Vec(Vector3 v) => "(" + Num(v.x) + ", " + Num(v.y) + (v.z != 0f ? ", " + Num(v.z) : "") + ")";
}
