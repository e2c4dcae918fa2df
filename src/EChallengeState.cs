/// <summary>
/// The steps of a running challenge: its opening story, the start overlay waiting for the player,
/// the play itself, a pause, and its two outcomes.
/// </summary>
public enum EChallengeState
{
	INTRODUCTION,
	IDLE,
	IN_CHALLENGE,
	PAUSED,
	SUCCESS,
	FAILURE
}
