// How the turn request was started, sent as param3 of the turn request.
public enum NextTurnType
{
    DEFAULT = 0,
    FIT = 1,
    IN_MAY = 2
}
