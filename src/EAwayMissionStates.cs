/// <summary>
/// The screens of an away mission, from the crew selection to the completion popup. NONE is the
/// "no next state" value and the default of a state field.
/// </summary>
public enum EAwayMissionStates
{
	NONE,
	CharacterSelect,
	AwayMissionDescription,
	StartStory,
	PlanetaryBackground,
	PlanetaryDialogue,
	PopUp,
	Mission,
	AwayMissionComplete
}
