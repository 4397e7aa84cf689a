using System;
using UnityEngine;

public class UIBBPopup : MonoBehaviour {
	public void Show(string title, string cardTitle, string description, string icon, Action unknown1 = null, Action unknown2 = null) { }
}
