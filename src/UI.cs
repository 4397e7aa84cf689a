using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The interface's registry: items by object name (found in the scene, active or not, or loaded as a
/// page prefab from Resources "Pages/name"), page groups, and the number and time formats.
/// </summary>
public static class UI {
	public static Caller caller = new Caller();
	public static Camera camera;
	static Dictionary<string, UIItem> items = new Dictionary<string, UIItem>();

	internal static void Register(UIItem item) { items[item.name] = item; }

	public static Component Get(string name) {
		UIItem item;
		if (items.TryGetValue(name, out item) && item != null) return item;
		foreach (UIItem found in FindAll()) {
			if (found.name == name) {
				items[name] = found;
				return found;
			}
		}
		return null;
	}

	public static T Get<T>(string name, bool load = false) {
		Component c = load ? GetPage(name, true) : Get(name);
		return c == null ? default(T) : c.GetComponent<T>();
	}

	// With load, a page that isn't in the scene is made from its prefab, hidden until shown.
	public static UIPage GetPage(string name, bool load = false) {
		Component c = Get(name);
		if (c == null && load) {
			GameObject prefab = Resources.Load("Pages/" + name) as GameObject;
			if (prefab != null && prefab.GetComponent<UIItem>() != null) {
				GameObject page = Object.Instantiate(prefab);
				page.name = name;
				page.SetActive(false);
				items[name] = page.GetComponent<UIItem>();
				c = page.transform;
			}
		}
		return c == null ? null : c.GetComponent<UIPage>();
	}

	public static UIButton GetButton(string name) { return Get<UIButton>(name); }

	public static void HideGroup(string group, bool instant, bool pushHistory) {
		foreach (UIItem item in FindAll()) {
			if (item.group == group && item is UIPage) ((UIPage)item).Hide(instant, pushHistory);
		}
	}

	public static void PreloadPage(string name) { GetPage(name, true); }

	// The pointer (a finger) goes onto the item and shows.
	public static void PointTo(string name, GameObject pointer) {
		Component target = Get(name);
		if (target == null || pointer == null) return;
		pointer.transform.position = target.transform.position;
		pointer.SetActive(true);
	}

	// Every item in a scene, inactive ones and those kept across scenes included (not the prefabs').
	static List<UIItem> FindAll() {
		List<UIItem> all = new List<UIItem>();
		foreach (UIItem item in Resources.FindObjectsOfTypeAll<UIItem>()) if (item.gameObject.scene.IsValid()) all.Add(item);
		return all;
	}

	// Thousands separated by spaces: 1234567 gives "1 234 567".
	public static string spacify(long number) {
		string digits = (number < 0 ? -number : number).ToString();
		string result = "";
		for (int i = 0; i < digits.Length; i++) {
			if (i > 0 && (digits.Length - i) % 3 == 0) result += " ";
			result += digits[i];
		}
		return (number < 0 ? "-" : "") + result;
	}

	// Minutes and seconds: 75 gives "1:15".
	public static string Timify(int seconds) {
		return seconds / 60 + ":" + (seconds % 60).ToString("00");
	}
}
