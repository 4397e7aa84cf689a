/// <summary>
/// Active exactly while the mission's failed flag is set.
/// </summary>
public class MissionFailIcon : MissionDisplayPart2{

    public override void update(Mission2 mission2, bool updateProgress) {
        gameObject.SetActive(mission2.failed);
    }

}
