// The console host that plays the engine's part: it registers the game's levels, loads level 0,
// then runs frames and hands the scripts the touches, taps and clicks typed on its input, one
// command a line, until the input ends or the game quits.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Level 0 loads at once here, since no frame is running. The loop checks quit before it reads,
	/// so a quit asked for during a frame stops the host before the next line is read.
	/// </summary>
	public static void Main() {
		Levels.Register();
		Application.LoadLevel(0);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
	}

	public static void Run(string line) {
		// Runs of spaces count as one, and a line whose first word starts with # is skipped as a
		// comment.
		var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		string rest = string.Join(" ", words.Skip(1));
		try {
			switch (words[0]) {
				case "frame":
					// Each step is 1/60 s, so "frame 30" advances the clock by 0.5 s. The count
					// stops early once a script asks to quit.
					for (int n = words.Length > 1 ? int.Parse(words[1]) : 1; n > 0 && !Engine.quit; n--) Engine.Step(1 / 60f);
					break;
				case "touch":
					var touch = new Touch { fingerId = int.Parse(words[1]), phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[2], true), position = new Vector2(Number(words[3]), Number(words[4])) };
					// Touches pile up until the next frame clears them, so several touch lines
					// before one "frame" arrive together, e.g. "touch 0 began 100 200" and then
					// "frame".
					Input.touches = Input.touches.Concat(new[] { touch }).ToArray();
					break;
				case "tilt":
					// Only x is set, and acceleration is not cleared after a frame, so a tilt
					// holds until it is changed.
					Input.acceleration = new Vector3(Number(words[1]), Input.acceleration.y, Input.acceleration.z);
					break;
				case "key":
					// The key name is parsed without regard to case, so "key escape" works; the
					// key counts as up for the next frame only.
					Input.keysUp.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					break;
				case "screen":
					Screen.width = int.Parse(words[1]);
					Screen.height = int.Parse(words[2]);
					break;
				case "send":
					Find(words[1]).SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
					break;
				case "set":
					// The value is the rest of the line, so it may hold spaces.
					Set(words[1], string.Join(" ", words.Skip(2)));
					break;
				case "show":
					Show(Find(rest));
					break;
				case "prefs":
					foreach (var pref in Engine.Prefs()) Console.WriteLine(pref);
					break;
				case "load":
					int level;
					// A number is taken as a level index, anything else as a level name.
					if (int.TryParse(rest, out level)) Application.LoadLevel(level);
					else Application.LoadLevel(rest);
					break;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		} catch (Exception e) {
			// A bad number, an unknown enum name or a missing object ends only this command.
			// Exceptions thrown inside scripts are caught and printed by the engine for each call.
			Console.WriteLine("can't do '" + line + "': " + e.Message);
		}
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same whatever the machine's locale.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static GameObject Find(string name) {
		// When several objects share a name, the newest one wins.
		var go = Engine.scene.LastOrDefault(o => o.name == name);
		if (go == null) throw new ArgumentException("no object named " + name);
		return go;
	}

	// An object's name stands for its Collider (a trigger's argument), else for the object.
	static object Argument(string word) {
		var go = Engine.scene.LastOrDefault(o => o.name == word);
		if (go == null) return word;
		// For example, "send Finish OnTriggerEnter Car" hands Finish the car's Collider; a word
		// that names no object is passed on as a string.
		return (object)go.GetComponent<Collider>() ?? go;
	}

	static void Set(string path, string value) {
		var parts = path.Split('.');
		// The path needs exactly three dot-separated parts, e.g. "set Settings.SetSettings.enabled
		// false".
		if (parts.Length != 3) throw new ArgumentException("set takes OBJECT.COMPONENT.FIELD VALUE");
		var component = Find(parts[0]).GetComponent(parts[1]);
		if (component == null) throw new ArgumentException(parts[0] + " has no " + parts[1]);
		var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		var field = component.GetType().GetField(parts[2], flags);
		var property = component.GetType().GetProperty(parts[2], flags);
		// A field wins over a property of the same name, and a property without a setter counts as
		// missing.
		var type = field != null ? field.FieldType : property != null && property.CanWrite ? property.PropertyType : null;
		if (type == null) throw new ArgumentException(parts[1] + " has no field " + parts[2]);
		// Enums parse by name, ignoring case. Other types go through Convert.ChangeType, so a type
		// it can't convert, such as Vector3, throws, and Run reports it.
		object converted = type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		if (field != null) field.SetValue(component, converted);
		else property.SetValue(component, converted);
	}

	// Each component with its public fields and properties, static ones included.
	static void Show(GameObject go) {
		Console.WriteLine(go.name + (go.activeSelf ? "" : " (inactive)"));
		// GetComponentsInChildren also returns the children's components; the filter keeps only
		// this object's own, Transform among them.
		foreach (var component in go.transform.GetComponentsInChildren(typeof(Component)).Where(c => c.gameObject == go)) {
			Console.WriteLine("  " + component.GetType().Name);
			// DeclaredOnly, together with the walk up the base types, lists each member once under
			// its declaring type. The walk stops before Component, so gameObject and transform
			// aren't repeated for every component.
			for (var t = component.GetType(); t != typeof(Component); t = t.BaseType) {
				var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
				// Indexers are left out because they can't be read without an index.
				foreach (var member in t.GetFields(flags).Cast<MemberInfo>().Concat(t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0))) {
					object value;
					try {
						value = member is FieldInfo ? ((FieldInfo)member).GetValue(component) : ((PropertyInfo)member).GetValue(component);
					} catch (Exception e) {
						// A getter that throws shows the exception's type name in place of a
						// value.
						value = (e.InnerException ?? e).GetType().Name;
					}
					Console.WriteLine("    " + member.Name + " = " + Format(value));
				}
			}
		}
	}

	static string Format(object value) {
		if (value == null) return "null";
		// Components print as their object's name, and other engine objects as their own name.
		if (value is Component) return ((Component)value).gameObject.name;
		if (value is UnityEngine.Object) return ((UnityEngine.Object)value).name;
		// Collections print item by item, recursively; strings are excluded because they are
		// enumerable too.
		if (value is IEnumerable && !(value is string)) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
