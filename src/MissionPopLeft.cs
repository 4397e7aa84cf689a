/*
 * Flashes how many units are left on a mission as a number that fades out. It reacts only to
 * progress updates; full updates and accomplished missions hide it. Each mission type has its own
 * rule for when it shows.
 */
using DG.Tweening;
using UnityEngine;

public class MissionPopLeft : MissionDisplayPart2 {

    tk2dTextMesh text;

    private void Awake() {
        text = GetComponent<tk2dTextMesh>();
        initialColor = text.color;
    }

    Color initialColor;
    Tweener twe;
    public override void update(Mission2 mission2, bool updateProgress) {
        if (text == null)
            return;

        if (!updateProgress) {
            gameObject.SetActive(false);
            return;
        }
        if (mission2.data.state == Mission2State.accomplished) {
            gameObject.SetActive(false);
            return;
        }

        bool shouldShow = mission2.progress > 0;


        if (shouldShow && mission2.type== "aftermath")
        {
            // Aftermath missions flash only when progress rose since the last call; lastProgress
            // starts at 0.
            shouldShow = lastProgress < mission2.progress;
            lastProgress = mission2.progress;
        }
        else if(mission2.type=="timed") {
            shouldShow = true;
        }
        else if (mission2.type == "onUpdate") {
            shouldShow = mission2.progressPercent > 0.01f && mission2.active;
        }

        if (shouldShow) {
            // Rounds up, so 2.3 left shows 3; timed missions show currentTime truncated instead.
            int left = Mathf.CeilToInt(mission2.amountLeft);
            if (mission2.type == "timed") {
                left = (int)((TimedMission2)mission2).currentTime;
            }

            // Counts of 0 and of 100 or more are never shown.
            if (left < 100 && left > 0) {
                gameObject.SetActive(true);
                text.color = initialColor;
                text.text = left.ToString();
                // Any running fade is killed so the new number restarts the cycle: 1 s visible,
                // then a 0.35 s fade to transparent, then hidden.
                if (twe != null)
                    twe.Kill();

                twe = text.DOSpriteColor(new Color(initialColor.r, initialColor.g, initialColor.b, 0), 0.35f).SetDelay(1f).OnComplete(CompleteFlash);
            }
        }

    }
    float lastProgress;

    void CompleteFlash() {
        gameObject.SetActive(false);
        twe = null;
    }
}
