using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The save: one instance per save class, read from its JSON file under persistentDataPath the first
/// time it is asked for; Save writes every loaded one back.
/// </summary>
public static class SaveObject {
	public static Progress progressCloud;
	static Dictionary<Type, object> loaded = new Dictionary<Type, object>();

	static string PathOf(Type type) { return Path.Combine(Application.persistentDataPath, type.Name + ".json"); }

	public static T Get<T>() where T : new() {
		object found;
		if (!loaded.TryGetValue(typeof(T), out found)) {
			string file = PathOf(typeof(T));
			found = File.Exists(file) ? JsonUtility.FromJson<T>(File.ReadAllText(file)) : new T();
			loaded[typeof(T)] = found;
		}
		return (T)found;
	}

	// Forgets what was read, so the next Get reads the save files again.
	public static void Load() { loaded.Clear(); }

	public static void Save() {
		Directory.CreateDirectory(Application.persistentDataPath);
		foreach (KeyValuePair<Type, object> entry in loaded) File.WriteAllText(PathOf(entry.Key), JsonUtility.ToJson(entry.Value));
	}
}
