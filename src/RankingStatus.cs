/*
 * Displays a player's ranking status: rank class, level and icon sprites, order number, and rank
 * change with an arrow. It also shows medal and win counts against their targets and how many of
 * each are still needed. ShowData fills every assigned widget and skips null ones, the two Update
 * methods refresh only the remaining counters, and ClearData blanks everything. The getters hand
 * the medal, win and order widgets to other code.
 */
using UnityEngine;

public class RankingStatus : MonoBehaviour 
{
	[SerializeField] UISprite officialBattleRankIcon;
	[SerializeField] UISprite officialBattleRankClass;
	[SerializeField] UISprite officialBattleRankLevel;
	[SerializeField] CommonNumber officialBattleRankNo;
	[SerializeField] CommonNumber officialBattleRankChangeLbl;
	[SerializeField] UISprite officialBattleRankChangeArrow;
	
	[SerializeField] UILabel officialBattleMedal;
	[SerializeField] UILabel officialBattleMedalNeed;
	[SerializeField] UILabel officialBattleWinCount;
	[SerializeField] UILabel officialBattleWinNeed;
	
	[SerializeField] UILabel officialBattleWinRemain;
	[SerializeField] UILabel officialBattleMedalRemain;
	
	[SerializeField] GameObject officialBattleWinRemainDone;
	[SerializeField] GameObject officialBattleMedalRemainDone;

	public UILabel GetMedalLabel()
	{
		return officialBattleMedal;
	}
	
	public UILabel GetWinLabel()
	{
		return officialBattleWinCount;
	}
	
	public CommonNumber GetOrderLabel()
	{
		return officialBattleRankNo;
	}

	/// <summary>
	/// Uses the same rule as ShowData's non-max branch. For example, need_medal 10 with medal 7
	/// shows 3 and hides the done marker. At medal 12 the text becomes -2 but is hidden, and the
	/// done marker shows. Max rank is not consulted here.
	/// </summary>
	public void UpdateMedalRemain (int medal, int need_medal)
	{
		if(officialBattleMedalRemain!=null)
		{
			officialBattleMedalRemain.gameObject.SetActive(need_medal>medal);
			officialBattleMedalRemain.text = (need_medal-medal).ToString ();
		}

		if(officialBattleMedalRemainDone != null)
		{
			officialBattleMedalRemainDone.SetActive(need_medal <= medal);
		}
	}

	/// <summary>
	/// This is the win counterpart of UpdateMedalRemain. For example, need_win 5 with win_in_rank 5
	/// hides the count and shows the done marker.
	/// </summary>
	public void UpdateWinRemain (int win_in_rank, int need_win)
	{
		if(officialBattleWinRemain != null)
		{
			officialBattleWinRemain.gameObject.SetActive(need_win>win_in_rank);
			officialBattleWinRemain.text = (need_win-win_in_rank).ToString ();
		}

		if(officialBattleWinRemainDone != null)
		{
			officialBattleWinRemainDone.SetActive(need_win <= win_in_rank);
		}

	}

	/// <summary>
	/// Each widget is updated only when assigned, so a prefab may leave any of them unset.
	/// </summary>
	public void ShowData (int rank, int level, int order_number, int change, int medal, int need_medal, int win_in_rank, int need_win, bool isMaxRank)
	{
		if(officialBattleRankClass!=null)
		{
			officialBattleRankClass.spriteName = Define.PRE_RANK_CLASS_SPRITE_NAME+rank.ToString ();
		}
		
		if(officialBattleRankLevel!=null)
		{
			officialBattleRankLevel.spriteName = Define.PRE_ORDER_SPRITE_NAME+level.ToString ();
		}
		
		if(officialBattleRankNo!=null)
		{
			officialBattleRankNo.SetValueIncreasingDepth (order_number, Define.PRE_ORDER_SPRITE_NAME);
		}
		
		if(officialBattleRankChangeLbl!=null)
		{
			// Magnitude and direction are split: the number gets Abs(change) and the sprite prefix
			// carries the sign. For example, -4 draws 4 with the down prefix and the down arrow.
			// Zero hides both label and arrow, and zero counts as up when choosing sprites.
			officialBattleRankChangeLbl.SetValueWithPerfectPixel (Mathf.Abs (change), change<0 ? Define.PRE_CHANGEDOWN_SPRITE_NAME : Define.PRE_CHANGEUP_SPRITE_NAME);
			officialBattleRankChangeLbl.gameObject.SetActive(change != 0);
		}
		
		if(officialBattleRankChangeArrow!=null)
		{
			officialBattleRankChangeArrow.spriteName = change<0 ? Define.ARROWDOWN_SPRITE_NAME : Define.ARROWUP_SPRITE_NAME;
			officialBattleRankChangeArrow.gameObject.SetActive(change != 0);
		}
		
		if(officialBattleMedal != null)
		{
			officialBattleMedal.text = medal.ToString ();
		}
		
		if(officialBattleWinCount!=null)
		{
			officialBattleWinCount.text = win_in_rank.ToString ();
		}
		
		if(officialBattleRankIcon != null)
		{
			officialBattleRankIcon.spriteName = Define.GetRankingIconSpriteName (rank);
		}
		
		if(officialBattleWinNeed != null)
		{
			// Targets get a slash prefix so they read as a fraction after the count. For example,
			// need_win 5 gives "/5".
			officialBattleWinNeed.text = "/"+need_win.ToString ();
		}
		
		if(officialBattleMedalNeed!=null)
		{
			officialBattleMedalNeed.text = "/"+need_medal.ToString ();
		}
		
		// Below max rank, each counter shows the shortfall while its target is unmet and shows its
		// done marker once met. At max rank all four are hidden.
		if(!isMaxRank)
		{
			if(officialBattleWinRemain != null)
			{
				officialBattleWinRemain.gameObject.SetActive(need_win>win_in_rank);
				officialBattleWinRemain.text = (need_win-win_in_rank).ToString ();
			}
			
			if(officialBattleMedalRemain != null)
			{
				officialBattleMedalRemain.gameObject.SetActive (need_medal>medal);
				officialBattleMedalRemain.text = (need_medal-medal).ToString ();
			}
			
			if(officialBattleWinRemainDone != null)
			{
				officialBattleWinRemainDone.SetActive (need_win <= win_in_rank);
			}
			
			if(officialBattleMedalRemainDone != null)
			{
				officialBattleMedalRemainDone.SetActive (need_medal <= medal);
			}
		}else{
			if(officialBattleWinRemain != null)
			{
				officialBattleWinRemain.gameObject.SetActive(false);
			}
			
			if(officialBattleMedalRemain != null)
			{
				officialBattleMedalRemain.gameObject.SetActive (false);
			}
			
			if(officialBattleWinRemainDone != null)
			{
				officialBattleWinRemainDone.gameObject.SetActive(false);
			}
			
			if(officialBattleMedalRemainDone != null)
			{
				officialBattleMedalRemainDone.gameObject.SetActive (false);
			}
		}
	}

	public void ClearData ()
	{
		if(officialBattleRankClass!=null)
		{
			officialBattleRankClass.spriteName = string.Empty;
		}
		
		if(officialBattleRankLevel!=null)
		{
			officialBattleRankLevel.spriteName = string.Empty;
		}
		
		if(officialBattleRankNo!=null)
		{
			// The order number is reset to 0 rather than hidden.
			officialBattleRankNo.SetValueIncreasingDepth (0, Define.PRE_ORDER_SPRITE_NAME);
		}
		
		if(officialBattleRankChangeLbl!=null)
		{
			// The change label is given 0 and hidden together with the arrow, as ShowData does for
			// a zero change.
			officialBattleRankChangeLbl.SetValueWithPerfectPixel (0, Define.PRE_CHANGEUP_SPRITE_NAME);
			officialBattleRankChangeLbl.gameObject.SetActive(false);
		}
		
		if(officialBattleRankChangeArrow!=null)
		{
			officialBattleRankChangeArrow.gameObject.SetActive(false);
		}
		
		if(officialBattleMedal != null)
		{
			officialBattleMedal.text = string.Empty;
		}

		if(officialBattleMedalNeed!=null)
		{
			officialBattleMedalNeed.text = string.Empty;
		}
		
		if(officialBattleWinCount!=null)
		{
			officialBattleWinCount.text = string.Empty;
		}

		if(officialBattleWinNeed != null)
		{
			officialBattleWinNeed.text = string.Empty;
		}
		
		if(officialBattleRankIcon != null)
		{
			officialBattleRankIcon.spriteName = string.Empty;
		}
		
		// All four remaining and done widgets are hidden, as in ShowData's max-rank branch.
		if(officialBattleWinRemain != null)
		{
			officialBattleWinRemain.gameObject.SetActive(false);
		}
		
		if(officialBattleMedalRemain != null)
		{
			officialBattleMedalRemain.gameObject.SetActive (false);
		}
		
		if(officialBattleWinRemainDone != null)
		{
			officialBattleWinRemainDone.SetActive (false);
		}
		
		if(officialBattleMedalRemainDone != null)
		{
			officialBattleMedalRemainDone.SetActive (false);
		}
	}
}
