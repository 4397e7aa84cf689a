/*
 * Binds an icon to the mission in its configured slot and passes full data to every
 * MissionDisplayPart2 child each time it is enabled. Until it is disabled, the slot's
 * UpdateProgress signal sends them progress-only refreshes. The description child moves under the
 * sibling missionBeginning object, so it is shown and localized separately.
 */
using UnityEngine;

public class MissionIcon : MonoBehaviour {

    [SerializeField]
    int slot;
    private MissionSlot2 missionSlot;
    MissionDisplayPart2[] allMyParts;
    Vector3 startPos;
    Transform description;

    void Awake() {
        allMyParts = GetComponentsInChildren<MissionDisplayPart2>();
        description = transform.Find("description");
        startPos = transform.localPosition;
        Master.caller.Listen("showMissionIcons", ShowMe);
        // After this move the description no longer follows the icon's active state, so OnEnable
        // toggles it explicitly.
        description.parent = transform.parent.parent.Find("missionBeginning");
    }
   

    void ShowMe() {
        gameObject.SetActive(true);
    }

    void OnEnable(){ 
        missionSlot = MissionPicker2.GetSlot(slot);
        // An empty slot hides both icon and description; showMissionIcons reactivates the icon,
        // which repeats this check.
        if (missionSlot.mission == null) {
            gameObject.SetActive(false);
            description.gameObject.SetActive(false);
            return;
        }

        UpdateAllInfo();
        missionSlot.caller.Listen("UpdateProgress", UpdateProgress);
        description.gameObject.SetActive(true);
        description.GetComponent<I2.Loc.Localize>().SetTerm(missionSlot.mission.id);
    }


    void UpdateProgress() {
        if (allMyParts == null)
            return;
        for (int i = allMyParts.Length; i-- > 0;) {
            allMyParts[i].update(missionSlot.mission, true);
        }
    }

    void OnDisable() {
        // Paired with the Listen in OnEnable, so each enable adds one listener.
        missionSlot.caller.CancelListen("UpdateProgress", UpdateProgress);
    }

    public void UpdateAllInfo() {
        if (allMyParts == null)
            return;
        for (int i = allMyParts.Length;i-->0;) {
            allMyParts[i].update(missionSlot.mission, false);
        }
    }



}
