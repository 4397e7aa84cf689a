/*
 * Sets the mission picture sprite on full updates, using the "_bg" variant when empty is set.
 */
using UnityEngine;

public class MissionDisplayPicture : MissionDisplayPart2 {

    tk2dBaseSprite spr;
    public bool empty;

    private void Awake() {
        spr = GetComponent<tk2dBaseSprite>();
    }

    public override void update(Mission2 mission2, bool updateProgress) {
        if (updateProgress)
            return;

        // Calls Awake directly if the sprite is still unresolved when an update arrives.
        if (spr == null)
            Awake();

        try {
            spr.SetSprite(mission2.picture + (empty?"_bg":string.Empty));
        }
        catch {
            Debug.LogWarning(mission2.picture + " sprite definition not found");
        }

    }
}
