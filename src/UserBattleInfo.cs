/*
 * Fills the labels of the battle-stats tab from a user's userBattleInfo, and ClearData blanks them
 * again. ShowData writes every count as text and passes the rank, level, medal and win fields to
 * the RankingStatus view. ClearData empties the same labels and calls RankingStatus.ClearData, so
 * the two methods cover matching sets.
 */
using UnityEngine;

public class UserBattleInfo : MonoBehaviour
{
    [SerializeField]
    private UILabel TournamentWinEntry; //優勝回数
    [SerializeField]
    private UILabel TournamentFinalEntry; //決勝進出回数
    [SerializeField]
    private UILabel TournamentSemifinalEntry; //準決勝進出回数
    [SerializeField]
    private UILabel FreeBattleR1Entry; //完全勝利回数
    [SerializeField]
    private UILabel FreeBattleR2Entry; //0枠数

    [SerializeField]
    private UILabel FreeBattleR3Entry; //ゾロ目枠数
    [SerializeField]
    private UILabel FreeBattleCreatedEntry; //レース作成回数
    [SerializeField]
    private UILabel OfficialCreatedEntry; //レース作成回数

    /// <summary>
    /// Receives nine rank fields in ShowData; all other stats on this tab are plain labels.
    /// </summary>
    [SerializeField]
    private RankingStatus OfficialRank; //現在クラス

    //オフィシャルレース　College
    [SerializeField]
    private UILabel OfficialPremiemRaceTotalRank1; //戦績
    [SerializeField]
    private UILabel OfficialPremiemRaceTotalRank2; //完全勝利
    [SerializeField]
    private UILabel OfficialPremiemRaceTotalRank3; //ゾロ目含む

    //オフィシャルレース　赤いリボン
    [SerializeField]
    private UILabel OfficialIntermediateRaceTotalRank1; //戦績
    [SerializeField]
    private UILabel OfficialIntermediateRaceTotalRank2; //完全勝利
    [SerializeField]
    private UILabel OfficialIntermediateRaceTotalRank3; //ゾロ目含む

    //オフィシャルレース　緑のリボン
    [SerializeField]
    private UILabel OfficialPrimaryRaceTotalRank1; //戦績
    [SerializeField]
    private UILabel OfficialPrimaryRaceTotalRank2; //完全勝利
    [SerializeField]
    private UILabel OfficialPrimaryRaceTotalRank3; //ゾロ目含む

    //オフィシャルレース　合計
    [SerializeField]
    private UILabel OfficialRaceTotalRank1; //戦績
    [SerializeField]
    private UILabel OfficialRaceTotalRank2; //完全勝利
    [SerializeField]
    private UILabel OfficialRaceTotalRank3; //ゾロ目含む

    /// <summary>
    /// Requires user.userBattleInfo and all four groups of official_history_list to be non-null,
    /// because every member is read without checks.
    /// </summary>
    public void ShowData(UserEntity user)
    {
        //トーナメント

        TournamentWinEntry.text = user.userBattleInfo.tournament_goal_rank_1.ToString();
        TournamentFinalEntry.text = user.userBattleInfo.tournament_final.ToString();
        TournamentSemifinalEntry.text = user.userBattleInfo.tournament_semi.ToString();

        //フリーバトル
        FreeBattleR1Entry.text = user.userBattleInfo.free_battle_goal_rank_1.ToString();
        // The three free-battle labels take goal ranks 1, 2 and 3 in order.
        FreeBattleR2Entry.text = user.userBattleInfo.free_battle_goal_rank_2.ToString();
        FreeBattleR3Entry.text = user.userBattleInfo.free_battle_goal_rank_3.ToString();

        //ライブ放送作成数
        FreeBattleCreatedEntry.text = user.userBattleInfo.free_battle_craeted.ToString();

        //オフィシャルレース作成数
        OfficialCreatedEntry.text = user.userBattleInfo.official_race_created.ToString();

        //オフィシャルレース

        OfficialRank.ShowData(user.userBattleInfo.rank,
                              user.userBattleInfo.level,
                              user.userBattleInfo.order_number,
                              user.userBattleInfo.change,
                              user.userBattleInfo.medal,
                              user.userBattleInfo.need_medal,
                              user.userBattleInfo.win_in_rank,
                              user.userBattleInfo.need_win,
                              user.userBattleInfo.is_levelup_max);

        //college　
        OfficialPremiemRaceTotalRank1.text = user.userBattleInfo.official_history_list.rank_10.goal_1.ToString();
        // The official-race groups map by key: rank_10 to the Premiem labels, rank_20 to
        // Intermediate, rank_30 to Primary and total to the last group. In each group, labels 1 to
        // 3 take goal_1 to goal_3.
        OfficialPremiemRaceTotalRank2.text = user.userBattleInfo.official_history_list.rank_10.goal_2.ToString();
        OfficialPremiemRaceTotalRank3.text = user.userBattleInfo.official_history_list.rank_10.goal_3.ToString();

        //赤リボン　
        OfficialIntermediateRaceTotalRank1.text = user.userBattleInfo.official_history_list.rank_20.goal_1.ToString();
        OfficialIntermediateRaceTotalRank2.text = user.userBattleInfo.official_history_list.rank_20.goal_2.ToString();
        OfficialIntermediateRaceTotalRank3.text = user.userBattleInfo.official_history_list.rank_20.goal_3.ToString();
        //緑リボン　

        OfficialPrimaryRaceTotalRank1.text = user.userBattleInfo.official_history_list.rank_30.goal_1.ToString();
        OfficialPrimaryRaceTotalRank2.text = user.userBattleInfo.official_history_list.rank_30.goal_2.ToString();
        OfficialPrimaryRaceTotalRank3.text = user.userBattleInfo.official_history_list.rank_30.goal_3.ToString();

        //合計
        OfficialRaceTotalRank1.text = user.userBattleInfo.official_history_list.total.goal_1.ToString();
        OfficialRaceTotalRank2.text = user.userBattleInfo.official_history_list.total.goal_2.ToString();
        OfficialRaceTotalRank3.text = user.userBattleInfo.official_history_list.total.goal_3.ToString();
    }

    /// <summary>
    /// Resets text to empty rather than zero, so a blank tab is shown while new data is loading.
    /// </summary>
    public void ClearData()
    {
        //トーナメント
        TournamentWinEntry.text = string.Empty;
        TournamentFinalEntry.text = string.Empty;
        TournamentSemifinalEntry.text = string.Empty;

        //フリーバトル
        FreeBattleR1Entry.text = string.Empty;
        FreeBattleR2Entry.text = string.Empty;
        FreeBattleR3Entry.text = string.Empty;

        //ライブ放送作成数
        FreeBattleCreatedEntry.text = string.Empty;

        //オフィシャルレース作成数
        OfficialCreatedEntry.text = string.Empty;

        //オフィシャルレース

        OfficialRank.ClearData();

        //college　
        OfficialPremiemRaceTotalRank1.text = string.Empty;
        OfficialPremiemRaceTotalRank2.text = string.Empty;
        OfficialPremiemRaceTotalRank3.text = string.Empty;

        //赤リボン　
        OfficialIntermediateRaceTotalRank1.text = string.Empty;
        OfficialIntermediateRaceTotalRank2.text = string.Empty;
        OfficialIntermediateRaceTotalRank3.text = string.Empty;
        //緑リボン　

        OfficialPrimaryRaceTotalRank1.text = string.Empty;
        OfficialPrimaryRaceTotalRank2.text = string.Empty;
        OfficialPrimaryRaceTotalRank3.text = string.Empty;

        //合計
        OfficialRaceTotalRank1.text = string.Empty;
        OfficialRaceTotalRank2.text = string.Empty;
        OfficialRaceTotalRank3.text = string.Empty;
    }

}
