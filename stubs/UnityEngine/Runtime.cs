// Stand-in for Unity's runtime services: Time, Input, Resources (prefabs provided by the host, data files
// from the Resources folder beside the program, blank placeholders for missing art), JsonUtility,
// Application, Debug, Social (signed out), SceneManager and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
public static class Time {
	// One frame is 1/60 s.
	public static float deltaTime { get { return 1f / 60f; } }
	public static float smoothDeltaTime { get { return deltaTime; } }
	public static float time { get; internal set; }
	public static int frameCount { get; internal set; }
}

public static class Input {
	internal static bool down, up;
	public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
}

public class AsyncOperation { }
public class ResourceRequest : AsyncOperation { }
public class TextAsset : Object {
	public string text;
}

public static class Resources {
	internal static Dictionary<string, Object> provided = new Dictionary<string, Object>();
	internal static int unloads;
	public static Object Load(string path) {
		Object found;
		if (provided.TryGetValue(path, out found)) return found;
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
		foreach (string ext in new[] { ".json", ".txt", ".bytes" })
			if (File.Exists(file + ext)) found = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
		// Art nobody provided: a blank placeholder named after it.
		if (found == null) found = Engine.Offstage(() => new GameObject(Path.GetFileName(path)));
		provided[path] = found;
		return found;
	}
	public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	// Every object of that type the engine holds: the scene's (inactive ones too), then the loaded prefabs'.
	public static T[] FindObjectsOfTypeAll<T>() where T : Object {
		List<T> found = new List<T>();
		List<Object> held = new List<Object>(Engine.roots);
		held.AddRange(provided.Values);
		foreach (Object o in held)
			if (o is GameObject) found.AddRange(((GameObject)o).GetComponentsInChildren<T>(true));
		return found.ToArray();
	}
	public static AsyncOperation UnloadUnusedAssets() { unloads++; return new AsyncOperation(); }
	public static T GetBuiltinResource<T>(string path) where T : Object {
		T res = (T)Activator.CreateInstance(typeof(T), true);
		res.name = Path.GetFileNameWithoutExtension(path);
		return res;
	}
}

public static class JsonUtility {
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
	public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
}

public static class Application {
	public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-save");
}

public static class Debug {
	public static void Log(object message) { Console.Error.WriteLine(message); }
	public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
}

public sealed class SerializeField : Attribute { }
public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

// Nobody is signed in: scores are not reported.
public static class Social {
	class LocalUser : ILocalUser { public bool authenticated { get { return false; } } }
	class Platform : ISocialPlatform {
		public ILocalUser localUser { get { return new LocalUser(); } }
		public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
	}
	public static ISocialPlatform Active { get; } = new Platform();
}
}

namespace UnityEngine.SocialPlatforms {
public interface ISocialPlatform {
	ILocalUser localUser { get; }
	void ReportScore(long score, string board, Action<bool> callback);
}
public interface ILocalUser {
	bool authenticated { get; }
}
}

namespace UnityEngine.SceneManagement {
public struct Scene {
	public string name;
	internal bool valid;
	public bool IsValid() { return valid; }
}
// A scene load completes at the end of the frame: every object not kept on load is destroyed, then the
// scene's content (what the host registered under its name) is built.
public static class SceneManager {
	internal static string pending;
	static string active = "";
	internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
	public static void LoadScene(string sceneName) { pending = sceneName; }
	public static Scene GetActiveScene() { return new Scene { name = active, valid = true }; }
	internal static void Complete() {
		if (pending == null) return;
		string name = pending;
		pending = null;
		foreach (GameObject root in Engine.roots.ToArray()) if (!root.keepOnLoad) Engine.DestroyNow(root);
		active = name;
		Action build;
		if (builders.TryGetValue(name, out build)) build();
	}
	internal static void Reset() { pending = null; active = ""; builders.Clear(); }
}
}

namespace Vectrosity { }
namespace Stores { }
