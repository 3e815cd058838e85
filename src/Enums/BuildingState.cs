// A farm building's work state.
public enum BuildingState
{
    None,
    Buiding,
    Upgrading,
    Restoring,
    WaitingFinish
}
