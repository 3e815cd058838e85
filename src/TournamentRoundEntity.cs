/// <summary>
/// Round state for a tournament: current and last layers, layer names, countdown seconds, win flag
/// and result. Derived properties map current_round_type onto TOURNAMENT_ROUND_TYPE, whose
/// numbering puts Final at 1 and LastQualifier at 4. Others use total_layer to give the qualifier
/// round number, detect the last qualifier round, and detect a bracket with no quarter-final.
/// </summary>
public class TournamentRoundEntity : DataRow
{
	public enum TOURNAMENT_ROUND_TYPE
	{
		Qualifier = 0,
		LastQualifier = 4,//SRで使ってるのはココ
		Quarter = 3,
		Semi = 2,
		Final = 1
	}

	/*
	 Quarter: Type3. 準々決勝
	 Semi: Type2. 準決勝
	 Final: Type1. 決勝
     */

	/*
	 次に進むレイヤー（準決勝やピックアップボーナスなど）
	 */
	public int current_layer;

	/// <summary>
	/// Raw round number read by onTournamentRoundType and the SR helpers; it follows the enum
	/// values, not their declaration order.
	/// </summary>
	public int current_round_type;

	/*
	 次に進むレイヤーの名称
	 */
	public string current_layer_name;

	/*
	 次のレイヤーに進めない場合の最後のレイヤー
	 */
	public int last_layer;

	/*
	  次レイヤーへの持ち越しに利用されるレース公開中のレイヤー
     */
	public string next_layer;

	/*
	 次に進むレイヤーの次に進むまでの残り時間[秒]
	 */
	public long next_layer_time;

	public int total_layer;

	/*
	 勝利か否か（=次レイヤー or 終了であるかの判定）
	 */
	public bool is_win;

	/*
	 前回挑戦したレースID
	 */
	public int last_race_id;

	/*
	 次回開催されるレース　[秒]
	 */
	public long current_view_round_time;

	/*
	 挑戦しているレイヤーの次に公開されるレイヤー
	 */
	public string next_view_layer;

	/*
	 挑戦しているレイヤーの次に公開されるレイヤーの名称
	 */
	public string next_layer_name;

	/*
	 挑戦しているレイヤーの次に公開される時間
	 */
	public long next_view_layer_time;

	public TournamentResultEntity result;

	public TOURNAMENT_ROUND_TYPE onTournamentRoundType {
		get {
			//current_round_type 0:QUALIFIER,1:FINAL, 2:SEMI, 3:QUARTER, 4:LAST_QUALIFIER
			if(this.current_round_type > (int)TOURNAMENT_ROUND_TYPE.LastQualifier){
				//大きい数だったらQualifierで返しておく
				return TOURNAMENT_ROUND_TYPE.Qualifier;
			}
			// Values above 4 fall back to Qualifier, but a negative value is cast unchanged, which
			// gives an undefined enum value.
			return (TOURNAMENT_ROUND_TYPE) this.current_round_type;
		}
	}

	/*
	SR用
	 */
	public int currentQualifierRoundNumb{
		get{
			
			// Example: total_layer 5 with round type 4 returns current_layer; total_layer 3 with
			// round type 4 returns 1; anything else, such as total_layer 2, returns 0.
			if(this.total_layer >= 4 && this.current_round_type >= (int)TOURNAMENT_ROUND_TYPE.LastQualifier){
				return this.current_layer;
			}
			if(this.total_layer == 3 && this.current_round_type == (int)TOURNAMENT_ROUND_TYPE.LastQualifier) {
				//SLG4レース3ラウンド
				return 1;
			}
			return 0;
		}
	}

	/*
	 SRにおいて、あと一レース残すだけかどうかの判定
	 */
	public bool IsRemainOneQualifierRound{
		get{
			// Example: current_layer 3, round type 4 and total_layer 6 give 7 > 6, so true;
			// current_layer 2 gives 6 > 6, so false.
			return (current_layer + current_round_type) > total_layer;
		}	
	}

	public bool notHaveQuarterRound{
		get{
			//Quarter(準々決勝)がない場合
			return total_layer == 3;
		}
	}
}
