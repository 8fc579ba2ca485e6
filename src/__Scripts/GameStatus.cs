/// <summary>
/// Six gameplay states, several named like the gameplay UI's panels.
/// </summary>
public enum GameStatus
{
	TapToStart,
	Playing,
	Paused,
	WVideo,
	Weapons,
	Finished
}
