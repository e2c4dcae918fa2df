/// <summary>
/// Which mission popup a MissionPopupAnimationTransition animates; set on the popup prefab.
/// </summary>
public enum PopupType
{
	MissionStart,
	MissionSuccess,
	MissionFailure
}
