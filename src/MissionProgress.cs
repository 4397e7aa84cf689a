/*
 * Shows progress against goal as text, for example "3 / 10", skipping progress-only updates unless
 * it is a progress display.
 */
using UnityEngine;

public class MissionProgress : MissionDisplayPart2 {

    tk2dTextMesh txt;

    private void Awake() {
        txt = GetComponent<tk2dTextMesh>();
    }

    public override void update(Mission2 mission2, bool updateProgress) {
        if (updateProgress && !isProgressDisplay)
            return;
        txt.text = mission2.data.progress + " / " + mission2.goal;
    }
}
