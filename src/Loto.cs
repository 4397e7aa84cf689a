using System;

/// <summary>
/// The pinata: it plays on its page until the player breaks it; then the one waiting for its end
/// (finishPinataCallback) goes on.
/// </summary>
public class Loto {
	// The cards opened are super (a mission of a tier above 4).
	public static bool isSuper;
	// The pinata's page is up: the shop's cards ignore presses meanwhile.
	public static bool pinataShown;
	public Action finishPinataCallback;

	public void Begin() {
		pinataShown = true;
		UI.GetPage("sc_pinata", true).Show();
		UI.GetButton("bt_pinata").SetInvoke(delegate { Finish(); });
	}

	// The pinata is over (or never came): the callback runs once.
	public void Finish() {
		if (pinataShown) UI.GetPage("sc_pinata").Hide();
		pinataShown = false;
		Action done = finishPinataCallback;
		finishPinataCallback = null;
		if (done != null) done();
	}
}
