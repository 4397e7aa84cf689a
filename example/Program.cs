using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// The engine's part: for each job it builds what the job's scene and prefabs would hold, runs the game's
// own start, then frames and taps as a player would, and prints what happened as `name: value` lines.
public static partial class Program {
	static readonly SortedDictionary<string, Action<Options>> jobs = new SortedDictionary<string, Action<Options>>();

	public static int Main(string[] args) {
		foreach (MethodInfo m in typeof(Program).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)) {
			JobAttribute job = m.GetCustomAttribute<JobAttribute>();
			if (job != null) jobs[job.name] = (Action<Options>)m.CreateDelegate(typeof(Action<Options>));
		}
		if (args.Length == 0 || !jobs.ContainsKey(args[0])) {
			Console.WriteLine("usage: dotnet run --project example -- <job> [name=value ...]");
			Console.WriteLine("jobs: " + string.Join(", ", jobs.Keys));
			return args.Length == 0 ? 0 : 1;
		}
		Options o = new Options(args);
		UnityEngine.Random.InitState(o.Int("seed", 1));
		Application.persistentDataPath = o.Str("save", Path.Combine(Path.GetTempPath(), "example-save-" + Guid.NewGuid().ToString("N")));
		jobs[args[0]](o);
		if (Host.errors.Count > 0) Print("errors", string.Join(" | ", Host.errors));
		return 0;
	}

	public static void Print(string name, object value) { Console.WriteLine(name + ": " + value); }

	// Finds or makes the object at a "child/grandchild" path under parent (a new root when parent is
	// null) and adds the components it lacks. To set values before anything wakes, build under an
	// inactive root and activate it afterwards.
	static GameObject Obj(GameObject parent, string path, params Type[] components) {
		GameObject go = parent;
		foreach (string part in path.Split('/')) {
			Transform found = go != null ? go.transform.Find(part) : GameObject.Find(part) != null ? GameObject.Find(part).transform : null;
			GameObject next = found != null ? found.gameObject : new GameObject(part);
			if (found == null && go != null) next.transform.SetParent(go.transform, false);
			go = next;
		}
		foreach (Type t in components) if (go.GetComponent<Component>() == null || !Has(go, t)) AddComponent(go, t);
		return go;
	}

	static bool Has(GameObject go, Type t) {
		foreach (Component c in go.GetComponents<Component>()) if (t.IsInstanceOfType(c)) return true;
		return false;
	}

	static Component AddComponent(GameObject go, Type t) {
		return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
	}

	// Builds an object with its components set up before any of them wakes, as a scene's saved values are.
	static GameObject Build(string name, Action<GameObject> setup, params Type[] components) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in components) AddComponent(go, t);
		setup(go);
		go.SetActive(true);
		return go;
	}
}

// Marks a method of Program as the job of that name.
[AttributeUsage(AttributeTargets.Method)]
public class JobAttribute : Attribute {
	public readonly string name;
	public JobAttribute(string name) { this.name = name; }
}

public class Options {
	readonly Dictionary<string, string> values = new Dictionary<string, string>();
	public Options(string[] args) {
		for (int i = 1; i < args.Length; i++) {
			int eq = args[i].IndexOf('=');
			if (eq > 0) values[args[i].Substring(0, eq)] = args[i].Substring(eq + 1);
			else values[args[i]] = "true";
		}
	}
	public string Str(string name, string fallback) { string v; return values.TryGetValue(name, out v) ? v : fallback; }
	public int Int(string name, int fallback) { return int.Parse(Str(name, fallback.ToString())); }
	public float Float(string name, float fallback) { return float.Parse(Str(name, fallback.ToString(System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture); }
	public bool Flag(string name) { return Str(name, "false") == "true"; }
}
