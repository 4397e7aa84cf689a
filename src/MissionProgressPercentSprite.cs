/*
 * Clips a sprite vertically to the mission's progressPercent and calls Awake itself if an update
 * comes first.
 */
using UnityEngine;

public class MissionProgressPercentSprite : MissionDisplayPart2 {

    tk2dClippedSprite spr;

    private void Awake() {
        spr = GetComponent<tk2dClippedSprite>();
    }

    public override void update(Mission2 mission2, bool updateProgress) {
        if (spr == null)
            Awake();

        // Accomplished missions show the full sprite whatever progressPercent holds.
        if (mission2.state == Mission2State.accomplished)
        {
            spr.clipTopRight = new Vector2(1, 1);
        }
        else {
           
                spr.clipTopRight = new Vector2(1, mission2.progressPercent);
            
        }
    }
}
