/*
 * Shows one mission slot, chosen by the serialized slot index, and animates its completion and
 * reward collection. OnEnable binds to MissionPicker2.GetSlot and listens for UpdateProgress and
 * Collected on it. ShowCompletedMissions lights up accomplished or finished missions. Collected
 * starts a chain: candy tokens, then OnCandiesDistributed, then OnCollect2 opening one card per
 * tier, then missionFinished0 flipping the strip and raising missionFinished. refreshMissions
 * brings a hidden strip back through Resurrect and OnRefreshMissions. At several stages the code
 * schedules CanContinue0 calls tagged "canContinueShotgun" and also cancels them by that tag.
 */
using UnityEngine;
using DG.Tweening;

public class MissionStrip2 : MonoBehaviour {
	[SerializeField]
	private int slot;
	private MissionSlot2 missionSlot;
	private MissionDisplayPart2[] allMyParts;

	private Vector3 startPos;

	private Transform highlight;
	Tweener twe;
	Tweener twe1;

	Color startColor;
	Color startColorText;

	Renderer[] rends;

	/// <summary>
	/// Colors are captured here as the originals that OnEnable restores. The ShowMissionStrips
	/// listener is added in Awake and removed only in OnDestroy.
	/// </summary>
	private void Awake () {
		allMyParts = GetComponentsInChildren<MissionDisplayPart2>();
		highlight = transform.Find("content/Highlight");
		startPos = transform.localPosition;
		Master.caller.Listen("ShowMissionStrips", OnShow);
		Transform par = transform.parent;
		transform.parent = null;
		startColor = transform.Find("bg/bg1").GetComponentInChildren<tk2dSlicedSprite>().color;
		startColorText = transform.Find("content/description").GetComponentInChildren<tk2dTextMesh>().color;
		content = transform.Find("content").gameObject;
		transform.parent = par;

		rends = transform.Find("content/highlight").GetComponentsInChildren<Renderer>();
	}

	CenterMe cen;
	/// <summary>
	/// The delay slot * 10 staggers the strips, so slot 0 starts at 0 and slot 2 at 20. CenterMe is
	/// disabled here and enabled again in OnCollect.
	/// </summary>
	private void OnShowCompletedStage1() {
		if (!gameObject.activeInHierarchy) {
			return;
		}

		if (missionSlot.mission == null || 
			missionSlot.mission.state != Mission2State.accomplished && missionSlot.mission.state != Mission2State.finished) {
			return;
		}

		cen = GetComponentInParent<CenterMe>();
		if (cen != null) {
			cen.enabled = false;
		}
		PuppetMaster.WaitToDo(GetComponentInParent<MissionPageForDebrief>().CanContinue0, 200, "canContinueShotgun");

		PuppetMaster.WaitToDo(() => {
			PuppetMaster.WaitToDo(() => {
			// Any exception from the inner lookup or call is swallowed.
			try{
					GetComponentInParent<MissionPageForDebrief>().CanContinue0();
				}catch{}
			}, 200, "canContinueShotgun");

			int n = rends.Length;
			while (n-- > 0) {
				rends[n].enabled = true;
			}

			AudioController.Play("BB3_SFX_Card_Flip_Celebration_03");

			// A quick pop: the strip scales to 1.1 in 0.02 and then back to 1 over 0.15.
			transform.DOScale(1.1f, 0.02f).OnComplete(() =>{
				transform.DOScale(1f, 0.15f);
			});
			// OnEnable restores this text color from startColorText.
			transform.Find("content/description").GetComponentInChildren<tk2dTextMesh>().color = new Color(94f / 255f, 94f / 255f, 73f / 255f, 1f);

			transform.Find("content/highlight").GetComponent<ColorUnifier>().color = new Color(1, 1, 1, 0);
			transform.Find("content/highlight").GetComponent<ColorUnifier>().DOColor(Color.white, 0.15f)
				.OnComplete(() => { transform.Find("content/highlight").GetComponent<ColorUnifier>().DOColor(new Color(1, 1, 1, 0), 0.3f).SetDelay(0.05f); });


			Color col = startColor;
			col.a = 1;
			transform.Find("bg").GetComponent<ColorUnifier>().DOColor(col, 0.15f);
		}, slot * 10);
	}

	/// <summary>
	/// With no mission in any slot, the strip hides and waits for refreshMissions; CancelListen
	/// before Listen keeps Resurrect from being registered twice.
	/// </summary>
	private void OnShow() {
		transform.rotation = Quaternion.identity;
		if (MissionPicker2.hasMission) {
			gameObject.SetActive(true);
		}else {
			Master.caller.CancelListen("refreshMissions", Resurrect);
			Master.caller.Listen("refreshMissions", Resurrect);
			gameObject.SetActive(false);
		}
		transform.parent.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Each token is scheduled with the decremented counter times 4; for 3 tokens the delays are 8,
	/// 4 and 0. Without a rewardCandies node the candy stage is skipped; otherwise the chain
	/// continues when finishUpdateDustGauge fires.
	/// </summary>
	private void OnCollect() {
		if (!gameObject.activeInHierarchy) {
			return;
		}

		PuppetMaster.WaitToDo(() => {
			PuppetMaster.WaitToDo(GetComponentInParent<MissionPageForDebrief>().CanContinue0, 200, "canContinueShotgun");

			if (cen != null) {
				cen.enabled = true;
			}
			Master.caller.Listen("refreshMissions", OnRefreshMissions);
			Master.caller.Listen("finishUpdateDustGauge", OnCandiesDistributed);

			Loto.isSuper = false;

			int maxit = (int)missionSlot.mission.GetCustomData("numTokens");
			if (transform.Find("content/rewardCandies") == null) {
				OnCandiesDistributed();
				GetComponentInParent<MissionPageForDebrief>().somethingMoved = true;
			} else {
				GetComponentInParent<MissionPageForDebrief>().somethingMoved = true;
				while (maxit-- > 0) {
					PuppetMaster.WaitToDo(() => {
						PuppetMaster.WaitToDo(GetComponentInParent<MissionPageForDebrief>().CanContinue0, 200, "canContinueShotgun");
						GetComponentInChildren<MissionCandies>().decrease();

						GameObject cur = Puppet.instantiate("MainCharEffects/currencyCandyDust");
						cur.GetComponent<CurrencyCandy>().target = UI.Get("candyIconInMissions").transform;
						cur.transform.position = transform.Find("content/rewardCandies/card").transform.position + new Vector3(0, 0, -100);
						cur.GetComponent<CurrencyCandy>().init2();
						// Killing the previous tween lets each candy restart the card pop from
						// 1.5.
						if (twe1 != null) {
							twe1.Kill();
						}
						transform.Find("content/rewardCandies/card").transform.parent.localScale = new Vector3(1.5f, 1.5f, 1f);
						twe1 = transform.Find("content/rewardCandies/card").transform.parent.DOScale(1f, 0.15f);
						cur.GetComponent<CurrencyCandy>().act = ()=> {
							FPI.AddDustInMissionPage();
						};
					}, maxit * 4);
				}
			}
		}, 15);
	}

	/// <summary>
	/// The listener is removed here so this handler runs once per collection.
	/// </summary>
	private void OnCandiesDistributed() {
		PuppetMaster.WaitToDo(GetComponentInParent<MissionPageForDebrief>().CanContinue0, 200, "canContinueShotgun");
		Master.caller.CancelListen("finishUpdateDustGauge", OnCandiesDistributed);
		PuppetMaster.CancelWaitToDo("canContinueShotgun");
		PuppetMaster.WaitToDo(OnCollect2, 10);
	}

	/// <summary>
	/// A tier above 4 sets Loto.isSuper. UI input is disabled during the card reveal and enabled
	/// again after 60.
	/// </summary>
	private void OnCollect2() {
		PuppetMaster.CancelWaitToDo("canContinueShotgun");
		Master.caller.Listen("missionFinished0", OnCollectFinish);
		int total = missionSlot.mission.tier;
		if (total > 4) {
			Loto.isSuper = true;
		}
		int maxit = total + 1;

		PuppetMaster.WaitToDo(()=> {
			UI.GetPage("ShadeForCards").Show(false, false);
		}, 20);
		
		UIControl.canControl = false;
		PuppetMaster.WaitToDo(()=> {
			UIControl.canControl = true;
		}, 60);

		// Opens one card per tier; with tier 3, cardIndex runs 3, 2, 1 with delays 15, 10 and 5.
		while (maxit-- > 1) {
			int cardIndex = maxit;
			PuppetMaster.WaitToDo(() => {
				AudioController.Play("BB3_SFX_Card_Flips");
				FPI.inst.OpenCard(transform.Find("content/reward/card").position, cardIndex, total);
				GetComponentInChildren<MissionTier>().decrease();
			}, maxit * 5);
		}
	}

	/// <summary>
	/// Turning the strip 90 degrees on X leaves it edge-on before missionFinished is raised.
	/// </summary>
	private void OnCollectFinish() {
		Master.caller.CancelListen("missionFinished0", OnCollectFinish);
		// Lets make da magic behind the missioncard
		transform.DORotate(new Vector3(90, 0, 0), 0.2f).OnComplete(() => OnCollectFinishFinish()).SetDelay(.2f);
	}

	private void OnCollectFinishFinish() {
		PuppetMaster.WaitToDo(GetComponentInParent<MissionPageForDebrief>().CanContinue0, 200, "canContinueShotgun");
		Master.caller.Call("missionFinished");
		UI.GetPage("ShadeForCards").Hide(false, false);
	}

	/// <summary>
	/// OnEnable rebinds because MissionPicker2.Reset may have replaced the slot object.
	/// </summary>
	private void OnRefreshMissions() {
		PuppetMaster.WaitToDo(GetComponentInParent<MissionPageForDebrief>().CanContinue0, 200, "canContinueShotgun");
		Master.caller.CancelListen("refreshMissions", OnRefreshMissions);
		OnEnable();
		if (MissionPicker2.hasMission) {
			transform.DORotate(new Vector3(), 0.2f);
		}
	}

	/// <summary>
	/// OnEnable is also called directly, so each listener is cancelled before it is added to avoid
	/// duplicates. An empty slot hides content, waits for refreshMissions and drops the slot
	/// listeners through OnDisable.
	/// </summary>
	private void OnEnable () {
		transform.Find("bg").GetComponent<ColorUnifier>().color = startColor;
		transform.Find("content/description").GetComponentInChildren<tk2dTextMesh>().color = startColorText;
		Master.caller.CancelListen("ShowCompletedMissions", OnShowCompletedStage1);
		Master.caller.CancelListen("refreshMissions", Resurrect);
		missionSlot = MissionPicker2.GetSlot(slot);
		missionSlot.caller.CancelListen("UpdateProgress", UpdateInfo);
		missionSlot.caller.CancelListen("Collected", OnCollect);
		missionSlot.caller.Listen("UpdateProgress", UpdateInfo);
		missionSlot.caller.Listen("Collected", OnCollect);
		Master.caller.Listen("ShowCompletedMissions", OnShowCompletedStage1);

		if (missionSlot.mission == null) {
			Master.caller.Listen("refreshMissions", Resurrect);
			content.SetActive(false);
			OnDisable();
			return;
		} else {
			content.SetActive(true);
		}

		UpdateInfo();
		int n = rends.Length;
		while (n-- > 0) {
			rends[n].enabled = false;
		}
	}

	private GameObject content;

	/// <summary>
	/// A strip that already showed missions flips to 90 degrees before rebinding; otherwise it is
	/// set to 90 at once, and OnRefreshMissions rotates it back to face forward.
	/// </summary>
	private void Resurrect() {
		if (missionSlot.mission != null && transform.parent.gameObject.activeInHierarchy) {
			PuppetMaster.WaitToDo(GetComponentInParent<MissionPageForDebrief>().CanContinue0, 200, "canContinueShotgun");
			// This holder is for the shake
			gameObject.SetActive(true);
			transform.parent.DORotate(new Vector3(0, 0, 0), 0.2f);

			Master.caller.CancelListen("refreshMissions", Resurrect);
			GetComponentInParent<MissionPageForDebrief>().somethingMoved = true;
			if (GetComponentInParent<MissionPageForDebrief>().hadMissions) {
				transform.DORotate(new Vector3(90, 0, 0), 0.2f).OnComplete(() => {
					OnEnable();
					OnRefreshMissions();
					FPI.inst.RegisterToCenter2(transform);
				});
			} else {
				transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
				OnEnable();
				OnRefreshMissions();
				FPI.inst.RegisterToCenter2(transform);
			}
		}
	}

	private void OnDisable() {
		Master.caller.CancelListen("ShowCompletedMissions", OnShowCompletedStage1);
		missionSlot.caller.CancelListen("UpdateProgress", UpdateInfo);
		missionSlot.caller.CancelListen("Collected", OnCollect);
	}

	/// <summary>
	/// Exceptions from the parts are swallowed, each part's on its own, so an empty or half-ready
	/// slot never breaks the screen and the other parts are still updated.
	/// </summary>
	public void UpdateInfo() {
		int a = allMyParts.Length;
		while (a-- > 0) {
			try {
				allMyParts[a].update(missionSlot.mission, false);
			}catch { }
		}
	}

	/// <summary>
	/// These are the Master listeners that can outlive OnDisable.
	/// </summary>
	void OnDestroy() {
		Master.caller.CancelListen("ShowMissionStrips", OnShow);
		Master.caller.CancelListen("ShowCompletedMissions", OnShowCompletedStage1);
		Master.caller.CancelListen("refreshMissions", Resurrect);
	}
}
