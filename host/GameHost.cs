// The host's command interpreter: calls a public method of a screen (as a wired button would), clicks an
// object, types into a widget, adds components, shows the active widgets, waits and quits, while running the
// player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class GameHost
{
	/// <summary>
	/// Game time run after each input command (and once at start-up) so that the frames it triggers
	/// can play out before the result is returned.
	/// </summary>
	const float SettleSeconds = 0.2f;

	/// <summary>
	/// The scene loader ignores the requested index and always rebuilds the same scene.
	/// Registration is only turned on when GAME_REGISTRATION is exactly "1".
	/// </summary>
	public void Start()
	{
		EngineLoop.SceneLoader = index => Scene.Build();
		if (Environment.GetEnvironmentVariable("GAME_REGISTRATION") == "1") UILogin.NO_REGISTRATION = false;
		Scene.Build();
		EngineLoop.Run(SettleSeconds);
	}

	/// <summary>Runs one typed command and returns what it prints.</summary>
	public string Execute(string line)
	{
		List<string> words = Split(line);
		// A blank or all-space line splits to no words and prints nothing.
		if (words.Count == 0) return "";
		string result = "";
		switch (words[0])
		{
			// A click is simulated first so that the invoked method runs as if a button had been
			// pressed.
			case "call": Input.SimulateClick(); result = Call(words[1], words[2], words.Skip(3).ToArray()); break;
			case "click": Click(words[1]); break;
			case "set": result = Set(Find(words[1]), words[2]); break;
			case "add": result = Add(words.Skip(1).ToList()); break;
			// show, wait and quit return directly and skip the settling run; wait advances its own
			// frames.
			case "show": return Show(words.Count > 1 ? Find(words[1]) : null);
			case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
			case "quit": EngineLoop.QuitRequested = true; return "";
			default: return "unknown command: " + words[0] + " (call, click, set, add, show, wait, quit)";
		}
		// Runs only after call, click, set and add, so their effects show up before the result is
		// printed.
		EngineLoop.Run(SettleSeconds);
		return result;
	}

	/// <summary>Runs the player loop for the given game time; the game server's clock moves with it, frame by frame.</summary>
	public void Wait(float seconds)
	{
		// The frame count is rounded up and is at least 1. For example, with a FrameTime of 0.02,
		// a 0.1 s wait gives ceil(5 - 0.001) = 5 frames. The 1e-3 stops a float quotient such as
		// 5.0000001 from adding a sixth frame, and a 0 s wait still runs one frame.
		for (int n = Math.Max(1, (int)Math.Ceiling(seconds / EngineLoop.FrameTime - 1e-3)); n > 0; n--)
		{
			// The server clock is moved before each step, so the code run in that frame already
			// sees the later time.
			GameServer.Server.Instance.TimeOffset += TimeSpan.FromSeconds(EngineLoop.FrameTime);
			EngineLoop.Step();
		}
	}

	/// <summary>
	/// Quotes toggle quoting and are dropped; spaces inside quotes are kept and runs of spaces
	/// outside them collapse. A quote starts a word, so `set X ""` yields an empty third word.
	/// </summary>
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line.Trim())
		{
			if (c == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
			else if (c == ' ' && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
			else (word = word ?? new StringBuilder()).Append(c);
		}
		if (word != null) words.Add(word.ToString());
		return words;
	}

	/// <summary>
	/// Depth-first pre-order: the object itself, then each child's whole subtree in child order.
	/// </summary>
	static IEnumerable<GameObject> All(GameObject go)
	{
		yield return go;
		foreach (Transform child in go.transform)
			foreach (GameObject o in All(child.gameObject))
				yield return o;
	}

	static IEnumerable<GameObject> AllObjects()
	{
		// The root list is copied when this is called, so roots added afterwards are not visited.
		return EngineLoop.Roots.ToList().SelectMany(All);
	}

	public static string PathOf(GameObject go)
	{
		// The path carries no [n] indices, so same-named siblings print the same path.
		return go.transform.parent == null ? "/" + go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	/// <summary>
	/// Finds an object by its full path ("/UIRoot/WndLogin") or by its name or the end of its path, active ones first.
	/// A step "Name[n]" is the n-th of the same-named siblings, from 1.
	/// </summary>
	public static GameObject Find(string pathOrName)
	{
		GameObject found = Lookup(pathOrName);
		if (found == null) throw new ArgumentException("no object " + pathOrName);
		return found;
	}

	static GameObject Lookup(string pathOrName)
	{
		string[] steps = pathOrName.Split('/');
		IEnumerable<GameObject> fits = AllObjects().Where(o => Fits(o, steps));
		// An absolute path takes the first match in traversal order. Otherwise active objects win;
		// the sort is stable, so ties keep traversal order.
		return pathOrName.StartsWith("/") ? fits.FirstOrDefault() : fits.OrderByDescending(o => o.activeInHierarchy).FirstOrDefault();
	}

	static bool Fits(GameObject go, string[] steps)
	{
		// Steps are matched from last to first while walking up the parents. A leading empty step
		// (from "/") only matches once no parent is left, which anchors the path at a root.
		// Without it, "IpChangePanel/Server" matches any object whose trailing ancestors fit.
		for (int i = steps.Length - 1; i >= 0; i--)
		{
			if (i == 0 && steps[0] == "") return go == null;
			if (go == null || (steps[i].EndsWith("]") ? Step(go) : go.name) != steps[i]) return false;
			go = go.transform.parent == null ? null : go.transform.parent.gameObject;
		}
		return true;
	}

	/// <summary>
	/// The index is the count of earlier siblings with the same name, plus one. For example, the
	/// second "Row" among its siblings gives "Row[2]".
	/// </summary>
	static string Step(GameObject go)
	{
		IEnumerable<GameObject> siblings = go.transform.parent == null ? EngineLoop.Roots : go.transform.parent.Cast<Transform>().Select(t => t.gameObject);
		return go.name + "[" + (siblings.TakeWhile(s => !ReferenceEquals(s, go)).Count(s => s.name == go.name) + 1) + "]";
	}

	/// <summary>The player touches the object (now under the pointer), or with no such object an IMGUI button with that caption.</summary>
	static void Click(string pathOrName)
	{
		Input.SimulateClick();
		GameObject go = Lookup(pathOrName);
		// The IMGUI caption is tried only when no object fits and some active, enabled behaviour
		// declares OnGUI. Otherwise Find throws "no object".
		if (go == null && AllObjects().SelectMany(o => o.transform.GetComponents<MonoBehaviour>())
			.Any(b => b.isActiveAndEnabled && b.GetType().GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null))
		{
			GUI.Press(pathOrName);
			return;
		}
		// The hovered object is set before OnClick is sent, so handlers that read
		// UICamera.hoveredObject see the clicked object.
		UICamera.hoveredObject = go ?? Find(pathOrName);
		UICamera.hoveredObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// As adding components in the editor: a new object named after the first type carries the named components, with
	/// fields set as in the inspector (NAME=VALUE, an array's items split by commas) and the other references completed
	/// as the scene's are; then it starts.
	/// </summary>
	static string Add(List<string> words)
	{
		// Words without '=' are type names looked up in FootballManager's assembly and must be
		// Components. One unresolved name aborts the command before any object is made.
		List<Type> types = words.Where(w => !w.Contains('=')).Select(w => typeof(FootballManager).Assembly.GetTypes()
			.FirstOrDefault(t => t.Name == w && typeof(Component).IsAssignableFrom(t))).ToList();
		if (types.Count == 0 || types.Contains(null)) return "no component type in " + string.Join(" ", words);
		GameObject go = new GameObject(types[0].Name);
		// The object stays inactive while its fields are set and its references completed, and is
		// activated last so it starts with them.
		go.SetActive(false);
		List<Component> added = types.Select(t => (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null)).ToList();
		foreach (string word in words.Where(w => w.Contains('=')))
		{
			string name = word.Substring(0, word.IndexOf('=')), value = word.Substring(word.IndexOf('=') + 1);
			FieldInfo field = null;
			// The first added component that declares the field, public or not, receives it. The
			// lambda also stores that field as a side effect.
			Component owner = added.FirstOrDefault(c => (field = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) != null);
			if (owner == null) { UnityEngine.Object.DestroyImmediate(go); return "no field " + name; }
			// Only array fields have an element type. For them, "a,b,c" becomes a three-item array
			// with each item converted on its own.
			Type item = field.FieldType.GetElementType();
			string[] items = value.Split(',');
			Array array = item == null ? null : Array.CreateInstance(item, items.Length);
			for (int i = 0; array != null && i < items.Length; i++) array.SetValue(Convert(items[i], item), i);
			field.SetValue(owner, array ?? Convert(value, field.FieldType));
		}
		EngineLoop.Complete(go);
		go.SetActive(true);
		return "";
	}

	string Call(string typeName, string methodName, string[] args)
	{
		Component target = AllObjects().SelectMany(o => o.transform.GetComponents<Component>())
			.Where(c => c.GetType().Name == typeName).OrderByDescending(c => c.gameObject.activeInHierarchy).FirstOrDefault();
		if (target == null) return "no screen " + typeName;
		// Picks the first public method with that name where the count of required parameters is
		// at most the argument count, which in turn is at most the total parameter count. Missing
		// trailing arguments take their defaults.
		MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
		if (method == null) return "no method " + typeName + "." + methodName + " taking " + args.Length + " arguments";
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
			values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
		try
		{
			method.Invoke(target, values);
			return "";
		}
		catch (TargetInvocationException e)
		{
			// Only exceptions thrown inside the invoked method are caught here; they are logged
			// against the target and reported.
			Debug.LogException(e.InnerException, target);
			return "error: " + e.InnerException.Message;
		}
	}

	/// <summary>
	/// Strings pass through unchanged and GameObjects are found by path or name. Components resolve
	/// to the first matching one on the found object, or null if there is none. Enums parse
	/// case-insensitively, and everything else uses invariant-culture ChangeType.
	/// </summary>
	static object Convert(string text, Type type)
	{
		if (type == typeof(string)) return text;
		if (type == typeof(GameObject)) return Find(text);
		if (typeof(Component).IsAssignableFrom(type)) return Find(text).transform.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
		if (type.IsEnum) return Enum.Parse(type, text, true);
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static string Set(GameObject go, string value)
	{
		// The first matching widget type in this order takes the value; a toggle needs "true" or
		// "false".
		UIInput input = go.GetComponent<UIInput>();
		if (input != null) { input.value = value; return ""; }
		UIPopupList popup = go.GetComponent<UIPopupList>();
		if (popup != null) { popup.value = value; return ""; }
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null) { toggle.value = bool.Parse(value); return ""; }
		UIProgressBar slider = go.GetComponent<UIProgressBar>();
		if (slider != null) { slider.value = float.Parse(value, CultureInfo.InvariantCulture); return ""; }
		return "nothing to set on " + PathOf(go);
	}

	/// <summary>One line per active widget under the root (or every root): its path and its text, sprite or value.</summary>
	public static string Show(GameObject root)
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in root == null ? AllObjects() : All(root))
		{
			// Inactive objects are skipped. Each describable component on an active object adds
			// its own line.
			if (!go.activeInHierarchy) continue;
			foreach (Component c in go.transform.GetComponents<Component>())
			{
				string shown = Describe(c);
				if (shown != null) screen.Append(PathOf(go)).Append(' ').Append(shown).Append('\n');
			}
		}
		return screen.ToString();
	}

	static string Describe(Component c)
	{
		if (c is UILabel label) return string.IsNullOrEmpty(label.text) ? null : "\"" + label.text.Replace("\n", "\\n") + "\"";
		if (c is UISprite sprite) return string.IsNullOrEmpty(sprite.spriteName) ? null : "[sprite " + sprite.spriteName + "]";
		// For example, 0.333 prints as "0.33" and 1 prints as "1".
		if (c is UIProgressBar bar) return "[value " + bar.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
		if (c is UIToggle toggle) return toggle.value ? "[on]" : "[off]";
		if (c is UIInput input) return "[input \"" + input.value + "\"]";
		if (c is UIPopupList popup) return "[popup \"" + popup.value + "\"]";
		// An animator is listed only after a trigger or once it holds float parameters.
		if (c is Animator anim) return anim.lastTrigger == null && anim.floats.Count == 0 ? null : "[animator" + (anim.lastTrigger == null ? "" : " trigger " + anim.lastTrigger)
			+ string.Concat(anim.floats.Select(f => " " + f.Key + " " + f.Value.ToString(CultureInfo.InvariantCulture))) + "]";
		return null;
	}
}
