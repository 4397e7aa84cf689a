/*
 * Shows a multiplier card as available, seen or locked from saved KongStats values, re-evaluating
 * on enable and on each "UpdateAdMult" broadcast until disabled. Selecting the card does one of
 * three things: it applies the full update at once, grants the 1.5 card without an ad, or shows an
 * ad whose success calls OnAdFinish. Each finishing path saves and broadcasts, so every listening
 * card refreshes.
 */
using UnityEngine;

public class AdMultCard : MonoBehaviour {
	public float myMult = 1.5f;
	public const float steps = .5f;
	private GameObject SeenGO;
	private GameObject ShaderGO;
	private UIButton seeButton;
void Awake () {
	SeenGO = transform.Find("seen").gameObject;
	ShaderGO = transform.Find("price/cantbuyShade").gameObject;
	seeButton = GetComponentInChildren<UIButton>();
}

void OnEnable () {
	UpdateDisplay();
	UI.caller.Listen("UpdateAdMult", UpdateDisplay);

}

void OnDisable () {
	UI.caller.CancelListen("UpdateAdMult", UpdateDisplay);
}

void UpdateDisplay(){
	// Cards below 1.9 stay available while NL is 1 to 14, or while NL is below 1 and firstCharge
	// is still set.
	if(myMult < 1.9f && ((SaveObject.Get<KongStats>().NL > 0 && SaveObject.Get<KongStats>().NL < 15) || (SaveObject.Get<KongStats>().NL < 1 && SaveObject.Get<KongStats>().firstCharge == true))){
		IsAvailable();
		return;
	}
	// The .1 margin absorbs float error. For example, myMult 2.0 is locked at NLM 1.0 (1.5 < 1.9),
	// seen at NLM 2.0 (2.0 > 1.9), and at NLM 1.5 depends on NL.
	if(SaveObject.Get<KongStats>().NLM + steps < myMult-.1f)IsLocked();
	else if(SaveObject.Get<KongStats>().NLM > myMult-.1f)IsSeen();
	else if(SaveObject.Get<KongStats>().NL > 0)IsLocked();
	else IsAvailable();
}

void IsAvailable() {
	seeButton.gameObject.SetActive(true);
	seeButton.available = true;
	SeenGO.SetActive(false);
	ShaderGO.SetActive(false);
}
void IsSeen() {
	seeButton.gameObject.SetActive(false);
	seeButton.available = false;
	SeenGO.SetActive(true);
	ShaderGO.SetActive(false);
}

void IsLocked() {
	seeButton.gameObject.SetActive(true);
	seeButton.available = false;
	SeenGO.SetActive(false);
	ShaderGO.SetActive(true);
}

public void OnSelect () {
	if(SaveObject.Get<KongStats>().isKongregate != false){
		FullUpdate();
		return;
	}
	if(myMult == 1.5f){
		SaveObject.Get<KongStats>().firstCharge = false;
		SaveObject.Get<KongStats>().NL = 0;
		OnAdFinish();
		return;
	}
	// Callbacks are set before ShowAd so its result reaches this card; failure and unavailability
	// share one handler.
	FPI.inst.afterAdCallbackFailed0 = delegate {FPI.inst.AdFailed();};
	FPI.inst.afterAdUnavailable = delegate {FPI.inst.AdFailed();};
	FPI.inst.afterAdCallback0 = this.OnAdFinish;
	KongregateGameObject.instance.ShowAd("stackable_money_multiplier");
}
void FullUpdate () {
	Debug.Log("full");
	SaveObject.Get<KongStats>().firstCharge = false;
	SaveObject.Get<KongStats>().NL = 0;
	FPI.BeginADMultiplierTimer();
	// NLM 3 puts every card with myMult below 3.1 in the seen state, and clearing NL and
	// firstCharge disables the first branch of UpdateDisplay.
	SaveObject.Get<KongStats>().NLM = 3;
	UI.caller.Call("UpdateAdMult");
	Master.caller.Call("UpdateTime");
	SaveObject.Save();
}
void OnAdFinish () {
	if(myMult == 1.5f)FPI.BeginADMultiplierTimer();
	else SaveObject.Get<KongStats>().NLM = myMult;
 	UI.caller.Call("UpdateAdMult");
	Master.caller.Call("UpdateTime");
	SaveObject.Save();
}
}
