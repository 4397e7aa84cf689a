using UnityEngine;

/// <summary>
/// A debrief page (sc_debrief, sc_debrief2, sc_debriefTimeAttack): its showing starts the tally, a tap on
/// it during the tally skips to the end, its hiding closes the debrief. While it shows, the moneyachi button
/// opens the ad multiplier zone, whose closing brings the multiplier display up to date.
/// </summary>
public class DebriefPage : MonoBehaviour {
	void OnShow() {
		UI.GetButton("bt_goToMoneyachi").SetInvoke(GoToMoneyachi);
		Debrief.inst.OnShowDebrief();
	}

	void OnHide() {
		Debrief.inst.OnCloseDebrief();
	}

	void OnMouseUpAsButton() {
		Debrief.inst.FinishDebrief();
	}

	void GoToMoneyachi(UIItem button) {
		Master.caller.Listen("finishedPopup", AfterMoneyachiZone);
		UI.GetPage("sc_moneyachi", true).Show();
	}

	void AfterMoneyachiZone() {
		Master.caller.CancelListen("finishedPopup", AfterMoneyachiZone);
		Debrief.inst.UpdateMoneyachiVisualAfterMoneyachiZone();
	}
}
