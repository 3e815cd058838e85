// Race scene states in play order; code compares them with < and >.
public enum GameState
{
    None,
    WaitForStart,
    ReadyGame,
    RaceIsPreparing,
    Waitting,
    Start,
    StartGame,
    Playing,
    Racing,
    Victory,
    Replay,
    ReplaySlowMotion,
    Result,
    EndGame
}
