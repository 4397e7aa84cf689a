/*
 * Shows a mission's numTokens value as text and counts it down locally, hiding the renderer at
 * zero.
 */
using UnityEngine;

public class MissionCandies : MissionDisplayPart2 {

    int number = 0;
    tk2dTextMesh txt;

    private void Awake() {
        txt = GetComponent<tk2dTextMesh>();
    }

    public override void update(Mission2 mission2, bool updateProgress) {
        // Progress-only updates are ignored unless this part is a progress display.
        if (updateProgress && !isProgressDisplay)
            return;
        if (txt == null)
            return;

        GetComponent<Renderer>().enabled = true;
        txt.text = mission2.GetCustomData("numTokens").ToString();
        number = (int)mission2.GetCustomData("numTokens");
    }

    public void decrease() {
        // Only the local copy drops; the next full update resets it from the mission data.
        number--;
        if (txt == null)
            return;
        txt.text = number.ToString();
        if (number <= 0) {
            GetComponent<Renderer>().enabled = false;
        }
    }
}
