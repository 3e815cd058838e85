// Race camera states: pos1..posEnd index CameraPoints; the others are special setups outside that range.
public enum CameraState
{
    None = -4,
    StartGame,
    Waiting,
    StartRun,
    pos1,
    pos2,
    pos3,
    pos4,
    pos5,
    pos6,
    posEnd,
    Goal,
    Victory,
    Replay,
    ReplaySlow,
    Result
}
