/// <summary>
/// The game's scenes, by build index: the loader scene the engine opens first (0) and the game
/// scene SceneController switches to once the game data is ready (1). SCENE_NONE marks a scene
/// reloaded by ReloadCurrentScene, so that a later switch to it is not ignored.
/// </summary>
public enum SceneID
{
	SCENE_NONE = -1,
	SCENE_LOADER = 0,
	SCENE_GAME = 1
}
