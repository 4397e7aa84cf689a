/*
 * Writes a mission's description, through the localization term named by the mission id when a
 * Localize component exists.
 */
using I2.Loc;
using UnityEngine;

public class MissionDescription:MissionDisplayPart2 {

    tk2dTextMesh txt;
    Localize loco;

    private void Awake() {
        txt = GetComponent<tk2dTextMesh>();
        loco = GetComponent<Localize>();
    }

    public override void update(Mission2 mission2, bool updateProgress) {
        if (updateProgress && !isProgressDisplay)
            return;
        if (txt == null || mission2==null)
            return;

        if(loco) {
            // If the term cannot be set, the lowercase mission id is shown as plain text.
            if (!loco.SetTerm(mission2.id)) {
                txt.text = mission2.id.ToLower();
            }
        }
        else {
            txt.text = mission2.id.ToLower();
        }
    }

}
