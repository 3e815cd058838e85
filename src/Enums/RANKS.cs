// Card rarity numbers as the server sends them (LoginStampPanelManager.Stamp_Type uses the same numbers).
public enum RANKS
{
    N = 1,
    R = 2,
    SR = 3,
    UR = 4,
    SCR = 5
}
