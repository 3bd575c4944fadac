/// <summary>
/// The states of a level, in the order a turn passes through them.
/// </summary>
public enum GameState
{
	GameReady,
	CameraAnim,
	SelectBall,
	GameBegin,
	BallRun,
	Gameing,
	GameWin,
	GameFail,
}
