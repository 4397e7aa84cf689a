/*
 * Fills a mission icon from the bottom by clipping it vertically to progressPercent, over a "_bg"
 * sprite on its first child.
 */
using UnityEngine;

public class MissionIconWithProgress : MissionDisplayPart2 {


    tk2dClippedSprite icon;
    tk2dSprite bg;

    private void Awake() {
        icon = GetComponent<tk2dClippedSprite>();
        bg = transform.GetChild(0).GetComponent<tk2dSprite>();
    }
    public override void update(Mission2 mission2, bool updateProgress) {
        if (icon == null || mission2 == null)
            return;

        // Clip height follows the fraction: 0.4 shows the lower 40 percent of the icon.
        icon.clipTopRight = new Vector2(1, mission2.progressPercent);
        icon.SetSprite(mission2.picture);
        bg.SetSprite(mission2.picture + "_bg");
    }
}
