/// <summary>
/// Holds two strings: a key and the data stored under it.
/// </summary>
public class BreedInfoEntity
{
    public string key;
    public string data;
}
