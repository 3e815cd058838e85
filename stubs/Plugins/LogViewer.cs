// Replaces the LogViewer debug overlay: keeps whether its interaction is turned off.
public static class LogViewer
{
    public static bool IsInteractiveDisabled { get; private set; }

    public static void DisableInteractive(bool disable)
    {
        IsInteractiveDisabled = disable;
    }
}
