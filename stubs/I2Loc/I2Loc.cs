// Stand-in for I2 Localization (I2.Loc): a current language, a term table that the host fills
// (term -> text in the current language), and Localize components that put a term's text on the
// 2D Toolkit or Unity text mesh of their object. Changing the language re-localizes every
// Localize in the scene and sends "OnLocalize" to every live behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc {

public static class LocalizationManager {
	// The translations of the current language, term -> text. The host fills it (and refills it
	// before switching CurrentLanguage); a term that is not in it has no translation.
	public static Dictionary<string, string> terms = new Dictionary<string, string>();

	static string _currentLanguage = "English";

	public static string CurrentLanguage {
		get { return _currentLanguage; }
		set {
			if (value == _currentLanguage) {
				return;
			}
			_currentLanguage = value;
			LocalizeAll();
		}
	}

	// What the language change does: every Localize in the scene shows its term again, then every
	// live behaviour is told by the message "OnLocalize".
	static void LocalizeAll() {
		Localize[] all = UnityEngine.Object.FindObjectsOfType<Localize>();
		if (all != null) {
			for (int i = 0; i < all.Length; i++) {
				all[i].OnLocalize(true);
			}
		}
		Engine.SendToAll("OnLocalize", false);
	}

	// The text of a term in the current language, or null when the term is unknown.
	public static string GetTermTranslation(string Term) {
		if (Term == null) {
			return null;
		}
		string text;
		if (terms.TryGetValue(Term, out text)) {
			return text;
		}
		return null;
	}

	internal static bool IsDynamicLanguage(string language) {
		string[] dynamicLanguages = new string[] { "Russian", "Japanese", "Korean", "Chinese (Simplified)", "Chinese (Traditional)" };
		return Array.IndexOf(dynamicLanguages, language) > -1;
	}
}

public class Localize : MonoBehaviour {
	// The term shown (set in the inspector or by SetTerm).
	public string Term;

	// The language and term last put on the text, so an unforced OnLocalize does nothing twice.
	string localizedLanguage;
	string localizedTerm;

	// True while the current language needs the dynamic (Unity) font: the same languages as
	// LocalizedTextMesh falls back for.
	public static bool nowNeedsDynamic {
		get { return LocalizationManager.IsDynamicLanguage(LocalizationManager.CurrentLanguage); }
	}

	void OnEnable() {
		OnLocalize(false);
	}

	// Shows the term; returns whether the term has a translation (when it has none the text is
	// left as it was).
	public bool SetTerm(string primary) {
		Term = primary;
		localizedLanguage = null;
		localizedTerm = null;
		return Apply();
	}

	public void OnLocalize(bool Force) {
		if (!Force && localizedLanguage == LocalizationManager.CurrentLanguage && localizedTerm == Term) {
			return;
		}
		Apply();
	}

	bool Apply() {
		if (string.IsNullOrEmpty(Term)) {
			return false;
		}
		string translation = LocalizationManager.GetTermTranslation(Term);
		if (translation == null) {
			return false;
		}
		tk2dTextMesh tk = GetComponent<tk2dTextMesh>();
		if (tk != null) {
			tk.text = translation;
		} else {
			TextMesh tm = GetComponent<TextMesh>();
			if (tm != null) {
				tm.text = translation;
			}
		}
		localizedLanguage = LocalizationManager.CurrentLanguage;
		localizedTerm = Term;
		return true;
	}
}

}
