// Replaces UniPasteBoard: keeps the text put on the clipboard.
public static class UniPasteBoard
{
    public static string ClipBoardString { get; private set; }

    public static void SetClipBoardString(string text)
    {
        ClipBoardString = text;
    }
}
