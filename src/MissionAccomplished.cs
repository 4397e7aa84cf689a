/*
 * Shows this object only while the mission is accomplished or finished.
 */
using UnityEngine;

public class MissionAccomplished:MissionDisplayPart2 {


    public override void update(Mission2 mission2, bool updateProgress) {
        base.gameObject.SetActive(mission2.state == Mission2State.accomplished || mission2.state == Mission2State.finished);
    }


}
