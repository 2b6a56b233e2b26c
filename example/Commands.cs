// The example's command console (one command a line), as the README lists them.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Commands
{
	readonly TextWriter output;

	public Commands(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>Runs one command; false once it is `quit`.</summary>
	public bool Run(string line)
	{
		// Splitting drops empty words, so runs of spaces are harmless. A blank line or one
		// starting with "#" does nothing and keeps the console running.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		try
		{
			switch (w[0])
			{
				case "quit": return false;
				// Number parses with the invariant culture, so "0.5" reads the same on every
				// machine locale.
				case "wait": Host.Run(Number(w[1])); break;
				// A click sends press, release and click; press and release each send one half.
				case "click": Tap(w[1], true, true, true); break;
				case "press": Tap(w[1], true, false, false); break;
				case "release": Tap(w[1], false, true, false); break;
				// Commands that change the scene step the host once afterwards; wait, axis and
				// tilt do not.
				case "key": Host.KeyDown(w[1]); Host.Step(); break;
				case "hold": Host.Hold(w[1]); Host.Step(); break;
				case "let": Host.Let(w[1]); Host.Step(); break;
				case "axis": Host.SetAxis(w[1], Number(w[2])); break;
				case "tilt": Host.SetTilt(Number(w[1])); break;
				// Any word but "on" clears the toggle; the value is set directly without sending a
				// click.
				case "toggle": Active(w[1]).GetComponent<UIToggle>().value = w[2] == "on"; Host.Step(); break;
				case "message": Message(w); break;
				case "hit": Host.Collide(Active(w[1]), GameObject.FindGameObjectWithTag("Player")); Host.Step(); break;
				case "activate": Any(w[1]).SetActive(true); Host.Step(); break;
				case "deactivate": Any(w[1]).SetActive(false); Host.Step(); break;
				case "show": Show(Any(w[1])); break;
				case "statics": Statics(w[1]); break;
				case "prefs": foreach (var p in Host.Prefs) output.WriteLine(p.Key + "=" + Format(p.Value)); break;
				// The words after the key are rejoined with single spaces, so a string pref can
				// hold spaces, but runs of spaces collapse to one.
				case "pref": SetPref(w[1], w[2], string.Join(" ", w.Skip(3))); break;
				case "scene": output.WriteLine(Host.SceneName); break;
				default: output.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (CommandError e)
		{
			output.WriteLine(e.Message);
		}
		catch (IndexOutOfRangeException)
		{
			// Indexing past the last word, as in a bare "wait", lands here.
			output.WriteLine("missing argument: " + line.Trim());
		}
		catch (Exception e) when (e is FormatException || e is OverflowException)
		{
			// Covers float.Parse and int.Parse failures; for example, "pref int k 99999999999"
			// overflows an int.
			output.WriteLine("not a number: " + line.Trim());
		}
		// Every handled error keeps the console running; only quit returns false, and other
		// exceptions escape to the caller.
		return true;
	}

	sealed class CommandError : Exception
	{
		public CommandError(string message) : base(message) { }
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Inactive objects are found too, so activate can reach them, unlike Active.
	/// </summary>
	static GameObject Any(string name) => Host.FindAny(name) ?? throw new CommandError("no object " + name);

	static GameObject Active(string name)
	{
		GameObject go = Host.FindAny(name);
		// An object under an inactive parent counts as missing here even if it is itself active.
		if (go == null || !go.activeInHierarchy) throw new CommandError("no active object " + name);
		return go;
	}

	// A tap as NGUI delivers it: press, release, click; a disabled button takes none.
	void Tap(string name, bool press, bool release, bool click)
	{
		GameObject go = Active(name);
		UIButton button = go.GetComponent<UIButton>();
		// The check comes before any message, so a refused tap sends nothing and does not step.
		if (button != null && !button.isEnabled) throw new CommandError(name + " is disabled: the tap is refused");
		if (press) Host.Message(go, "OnPress", true);
		if (release) Host.Message(go, "OnPress", false);
		if (click) Host.Message(go, "OnClick");
		Host.Step();
	}

	void Message(string[] w)
	{
		GameObject go = Active(w[1]);
		// With no fourth word the argument is null, "@Name" passes that object, and anything else
		// passes the rest of the line as one string.
		object arg = w.Length < 4 ? null : w[3].StartsWith("@") ? Any(w[3].Substring(1)) : (object)string.Join(" ", w.Skip(3));
		Host.Message(go, w[2], arg);
		Host.Step();
	}

	void SetPref(string type, string key, string value)
	{
		switch (type)
		{
			case "int": PlayerPrefs.SetInt(key, int.Parse(value)); break;
			case "float": PlayerPrefs.SetFloat(key, Number(value)); break;
			case "string": PlayerPrefs.SetString(key, value); break;
			default: throw new CommandError("pref takes int, float or string");
		}
	}

	void Show(GameObject go)
	{
		output.WriteLine(go.name + " active=" + go.activeInHierarchy + " pos=" + go.transform.position);
		foreach (Component c in go.GetComponents<Component>())
		{
			string type = c.GetType().Name;
			if (c is Transform t)
			{
				// Position is already in the header line, so the transform adds only its rotation,
				// and only when it is not identity.
				if (t.rotation != Quaternion.identity) output.WriteLine("Transform.eulerAngles=" + t.eulerAngles);
				continue;
			}
			if (c is Renderer r) output.WriteLine(type + ".material.mainTexture=" + Format(r.material.mainTexture));
			if (c is Animation a) output.WriteLine(type + ".clip=" + Format(Host.CurrentClip(a)));
			// The walk climbs from the concrete type up to, but not including, Component;
			// DeclaredOnly lists each member once, at the class that declares it.
			for (Type k = c.GetType(); k != typeof(Component); k = k.BaseType)
			{
				foreach (FieldInfo f in k.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (Simple(f.FieldType)) output.WriteLine(type + "." + f.Name + "=" + Format(f.GetValue(c)));
				foreach (PropertyInfo p in k.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (Simple(p.PropertyType) && p.GetIndexParameters().Length == 0)
						output.WriteLine(type + "." + p.Name + "=" + Format(p.GetValue(c)));
			}
		}
	}

	void Statics(string typeName)
	{
		// The first loaded assembly holding a type with this simple name wins if several do.
		Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == typeName))
			.FirstOrDefault(t => t != null) ?? throw new CommandError("no type " + typeName);
		// Constants are left out.
		foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral))
			output.WriteLine(typeName + "." + f.Name + "=" + Format(f.GetValue(null)));
		foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Static))
			output.WriteLine(typeName + "." + p.Name + "=" + Format(p.GetValue(null)));
	}

	static bool Simple(Type t) =>
		t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Color) || typeof(UnityEngine.Object).IsAssignableFrom(t) && t != typeof(Material);

	static string Format(object v)
	{
		switch (v)
		{
			case null: return "null";
			// Newlines are escaped so each value stays on one output line.
			case string s: return "\"" + s.Replace("\n", "\\n") + "\"";
			// A destroyed object compares false and prints "null".
			case UnityEngine.Object o: return o ? o.name : "null";
			case float f: return f.ToString(CultureInfo.InvariantCulture);
			case IFormattable x: return x.ToString(null, CultureInfo.InvariantCulture);
			default: return v.ToString();
		}
	}
}
