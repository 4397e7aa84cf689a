/*
 * Runs the debrief mission page by walking the three mission slots in order. Each accomplished or
 * finished mission is collected, and the walk waits for missionFinished before checking the next
 * slot. It then refills the lineup and enables continue. continueAction holds what Continue does
 * and changes as the sequence advances. A delayed canContinueShotgun call to CanContinue0 is armed
 * at several points so continue still appears if the sequence stalls, and CanContinue cancels it.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class MissionPageForDebrief : MonoBehaviour {

    int missionToVerify;
    System.Action continueAction;
    public bool hadMissions;
    public bool somethingMoved;
    
    private void Awake() {
        Master.caller.Listen("missionFinished", OnMissionFinished);
    }

    private void OnMissionFinished() {
        // missionFinished is global, so the walk only advances while this page is visible.
        if (!gameObject.activeInHierarchy)
            return;
        VerifyNextMission();
    }

    public void VerifyIfMissionsCompleted() {
        continueAction = ContinueAfterReward;
        // Starts at -1 because VerifyNextMission increments first, so slot 0 is checked first.
        missionToVerify = -1;
        VerifyNextMission();
      
    }

    void ContinueAfterReward() {
        // Rearms the fallback before signalling that the reward was received.
        PuppetMaster.WaitToDo(CanContinue0, 200, "canContinueShotgun");
        Master.caller.Call("rewardReceived");
        Master.caller.Call("missionFinished0");
        UI.Get("missionContinue").gameObject.SetActive(false);
    }

    void VerifyNextMission() {
        missionToVerify ++;
        // Slots 0 to 2 exist; the fourth call ends the walk.
        if(missionToVerify >= 3) {
            AllMissionsVerified();
            return;
        }

        Mission2 m = MissionPicker2.GetSlot(missionToVerify).mission;
        if (m != null)
        {
            if (m.data.state == Mission2State.accomplished || m.data.state == Mission2State.finished)
            {
                // Returns without checking further slots; the walk resumes from OnMissionFinished.
                MissionPicker2.CollectMission(m);

                return;
            }
        }

        // Empty or unfinished slots go straight to the next one, at most three calls deep.
        VerifyNextMission();
    }

    void AllMissionsVerified() {
        RefillMissions();
        continueAction = HideMe;

        // The continue button waits 60 after strips moved and 10 otherwise.
        if (somethingMoved) {
            somethingMoved = false;
            PuppetMaster.WaitToDo(() => { CanContinue(); }, 60);
        }
        else {
          
            PuppetMaster.WaitToDo(() => { CanContinue(); }, 10);
        }
    }

    void HideMe() {
        FPI.inst.HideMe(GetComponent<UIItem>());

        if(FPI.shouldSpawnCandyClonerCard)
            FPI.inst.SpawnCandyClonerCard();

        (UI.Get("missionContinue")).gameObject.SetActive(false);
    }

    public void CanContinue() {
        PuppetMaster.CancelWaitToDo("canContinueShotgun");
        if(FPI.shouldSpawnCandyClonerCard)
            FPI.inst.SpawnCandyClonerCard();

        (UI.Get("missionContinue")).gameObject.SetActive(true);
    }

    private void OnShow() {
        PuppetMaster.WaitToDo(CanContinue0, 200, "canContinueShotgun");
        UI.Get("missionContinue").gameObject.SetActive(false);
        // The no-mission text depends on progress: lastStep below 5 uses desc3, otherwise desc2
        // until reachedBag, then desc.
        if (SaveObject.Get<Progress>().lastStep < 5) {
            UI.Get<I2.Loc.Localize>("descriptionForNoMission").SetTerm("missions waiting on missions desc3");
            UI.Get<I2.Loc.Localize>("descriptionForNoMission2").SetTerm("missions waiting on missions desc3");
        }
        else if (!SaveObject.Get<Progress>().reachedBag) {
            UI.Get<I2.Loc.Localize>("descriptionForNoMission").SetTerm("missions waiting on missions desc2");
            UI.Get<I2.Loc.Localize>("descriptionForNoMission2").SetTerm("missions waiting on missions desc2");
        }
        else { 
            UI.Get<I2.Loc.Localize>("descriptionForNoMission").SetTerm("missions waiting on missions desc");
            UI.Get<I2.Loc.Localize>("descriptionForNoMission2").SetTerm("missions waiting on missions desc");
        }
    }

    private void RefillMissions() {
        PuppetMaster.WaitToDo(CanContinue0, 200, "canContinueShotgun");
        // hadMissions records whether missions existed before the refill.
        hadMissions = MissionPicker2.hasMission;
        MissionPicker2.FillMissionLineup();

        // After 25 the lineup may refill again, refreshMissions is broadcast, and strips are
        // hidden if no mission remains.
        PuppetMaster.WaitToDo(delegate {
            if (FPI.inst.willUpdateMissions)
            {
                MissionPicker2.FillMissionLineup();
            }

            Master.caller.Call("refreshMissions");

            if (!MissionPicker2.hasMission)
            {
                HideAll();
            }
        }, 25);

        PuppetMaster.WaitToDo(delegate {
            FPI.inst.UpdateMissionQueueShown(false, false);
        }, MissionPicker2.hasMission?5:35);
    }

    private void HideAll() {
        // The fallback is armed only while continue is not enabled yet; once it is, nothing would
        // cancel it and it would swap continue's action later.
        if (!UI.Get("missionContinue").gameObject.activeSelf)
            PuppetMaster.WaitToDo(CanContinue0, 200, "canContinueShotgun");
        var strips = GetComponentsInChildren<MissionStrip2>();
        for (int i = strips.Length; i-- > 0;) {
            MissionStrip2 strip = strips[i];
            // Each strip flips 90 degrees on X over 0.2 s and deactivates when the flip ends.
            strip.transform.DORotate(new Vector3(90, 0, 0), 0.2f).OnComplete(
                delegate {
                    strip.gameObject.SetActive(false);
                }
            );
        }
    }

    private void OnDestroy() {
        Master.caller.CancelListen("missionFinished", OnMissionFinished);
    }

    public void CanContinue0() {
        // The fallback makes continue hide the page and then run the normal post-reward steps.
        continueAction = delegate {
            HideMe();
            ContinueAfterReward();
        };
        CanContinue();
    }

    internal void Continue() {
        // continueAction must already be set by VerifyIfMissionsCompleted, AllMissionsVerified or
        // CanContinue0.
        continueAction.Invoke();
    }
}
