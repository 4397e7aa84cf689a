using System;
using I2.Loc;
using UnityEngine;

/// <summary>
/// A popup page: the unlock card (title, card title, description terms and icon) or any other popup of
/// the debrief. Its close button hides it and calls "finishedPopup".
/// </summary>
public class UIBBPopup : UIPage {
	public void Show(string title, string cardTitle, string description, string icon, Action unknown1 = null, Action unknown2 = null) {
		transform.Find("title").GetComponent<Localize>().SetTerm(title);
		transform.Find("cardTitle").GetComponent<Localize>().SetTerm(cardTitle);
		transform.Find("description").GetComponent<Localize>().SetTerm(description);
		transform.Find("icon").GetComponent<tk2dSprite>().SetSprite(icon);
		Show();
	}

	// Called once the popup is hidden, so that the next one may show.
	void Close() {
		Hide();
		Master.caller.Call("finishedPopup");
	}
}
