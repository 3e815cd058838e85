// Gacha kinds, the server's super_gacha number.
public enum SuperGacha
{
    NORMAL = 0,
    SPECIAL = 1,
    LIMITED = 2,
    LUNCH = 3,
    BREED_GACHA = 4,
    DR_COIN_PAID = 5,
    RETRY = 6
}
