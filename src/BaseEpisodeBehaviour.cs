/// <summary>
/// One step of an episode: a challenge (ChallengeData), a story scene (StoryInfo) or an away
/// mission (AwayMissionInfo, through BaseTasks). An episode plays its steps in order and tells them
/// apart by their type.
/// </summary>
public class BaseEpisodeBehaviour
{
}
