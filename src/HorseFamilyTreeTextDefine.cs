// Reply keys of a horse's family tree: the sire (titi) and dam (haha) entries.
public static class HorseFamilyTreeTextDefine
{
    public static string TITI = "titi";
    public static string HAHA = "haha";
}
