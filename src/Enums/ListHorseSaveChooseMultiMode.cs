// How a saved-horse list lets the player pick horses.
public enum ListHorseSaveChooseMultiMode
{
    None,
    ChooseMode,
    OneChooseMode,
    MultiChooseMode,
    DeleteMode
}
