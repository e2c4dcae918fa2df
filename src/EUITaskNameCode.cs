/// <summary>
/// The task a tile is busy with, as saved with a placed room (Tile.TileStateToTaskNameCode).
/// 0 stands for no task (a normal or occupied tile), so the codes start at 1; they are saved, so
/// their values must not change.
/// </summary>
public enum EUITaskNameCode
{
	Constructing = 1,
	Damaged = 2,
	Repairing = 3,
	Upgrading = 4,
	UnderTraining = 5,
	TrainingCompleted = 6,
	ResourceAssign = 7,
	Occupied = 8
}
