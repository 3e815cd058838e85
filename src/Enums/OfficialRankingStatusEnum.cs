// Official ranking status from the server; 0 means no rank change to show.
public enum OfficialRankingStatusEnum
{
    Already_RankUp = 1,
    Already_RankDown = 2
}
