/*
 * Fills and runs the post-race bonus panel. Callers pass won and total money and reward lists,
 * pick the normal or official-race view with checkShowBonus, and may start a tournament rank-up
 * popup. Reward rows go into two sub-tables inside an outer table, which reposition on delayed
 * Invoke calls after their contents change. The OK button closes the panel and then either shows
 * the jockey level-up panel or turns the popup blur off, based on GameModel.jockeyBonusData and
 * which bonus view is active.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ScriptEndRaceBonusPanelManager : MonoBehaviour
{
	[SerializeField]
	private UILabel bigNumberWin;
	
	[SerializeField]
	private UILabel manNumberWin;
	
	[SerializeField]
	private UILabel smallNumberWin;
	
	[SerializeField]
	private UILabel labelFinalMoney;

	[SerializeField]
	private UITable rivalTable;
	
	[SerializeField]
	private Transform raceItemPrefab;

	[SerializeField]
	private UITable itemTable;

	[SerializeField]
	private GUIButton OKButton;

	[SerializeField]
	private UITable table;

	[SerializeField]
	private Transform bossPanel;

	[SerializeField]
	private Transform itemPanel;

	[SerializeField]
	private ScriptEndRaceJockeyLevelupPanelManager jockeyPanel;

	[SerializeField]
	private GameObject bonusRaceNormal;

	[SerializeField]
	private RaceResultRankStatus bonusOfficialRace;

	[SerializeField]
	private RankUpPopup rankUpPopup;

	private RankingStatusEntity rankingData;

	void Start()
	{
		OKButton.onClick = OnClickOK;
		// The half-second delay gives the item and rival tables time to be filled before they
		// reposition. Invoke finds delayFunction2 by its name string, so renaming that method
		// breaks this call without a compile error.
		Invoke("delayFunction2",0.5f);

		if(GameModel.jockeyBonusData!=null && GameModel.jockeyBonusData.is_jockey_level_up == true)
		{
			jockeyPanel.SetJockeyData(GameModel.jockeyBonusData);//setup and display;

		}
		
		
		
	}
	
	public void SetWonMoney(long value)
	{
		// Values up to 9999 go whole into smallNumberWin and the other two labels are cleared, so
		// 4500 shows as "4500". Larger values are split into a quotient and a remainder by
		// Define.ICHI_MAN.
		if (value <= 9999)
		{
			bigNumberWin.text = string.Empty;
			manNumberWin.text = string.Empty;
			smallNumberWin.text = value.ToString();
		}else
		{
            bigNumberWin.text = (value / Define.ICHI_MAN).ToString();
            smallNumberWin.text = (value % Define.ICHI_MAN).ToString();
		}
	}

	public void PlayOfficialRaceBonusAnim()
	{
		this.bonusOfficialRace.PlayAnim();
	}

	public void SetTotalMoney(string value)
	{
		labelFinalMoney.text = value;
	}
	
	public void OnClickOK()
	{
		gameObject.SetActive(false);
		// The jockey panel follows only when bonusOfficialRace is inactive, which checkShowBonus
		// arranges for non-official races. Otherwise the blur is removed.
		if (GameModel.jockeyBonusData != null && GameModel.jockeyBonusData.is_jockey_level_up && !this.bonusOfficialRace.gameObject.activeSelf)
		{
			ScriptCameraPopup.Instance.AddToCamera(jockeyPanel.gameObject);
			jockeyPanel.gameObject.SetActive(true);
		}else
		{
			ScriptCameraPopup.Instance.BlurOff();
		}
	}
	
	public void SetBossName(string name)
	{
	}

	void OnEnabled()
	{
		
	}

	public void SetBossReward(List<AfterRaceItemEntity> list)
	{
		// With no rewards, the boss section is hidden and the outer table is repositioned so the
		// remaining sections close the gap.
		if (list == null || list.Count == 0)
		{
			bossPanel.gameObject.SetActive(false);
			table.Reposition();
			return;
		}
		
		SetItemIntoTable(list, rivalTable);
	}

	public void SetRaceReward(List<AfterRaceItemEntity> list)
	{
		if (list == null || list.Count == 0)
		{
			
			itemPanel.gameObject.SetActive(false);
			table.Reposition();
			return;
		}

		SetItemIntoTable(list, itemTable);
	}

	private void SetItemIntoTable(List<AfterRaceItemEntity> list, UITable grid)
	{
		for (int i = 0 ; i < list.Count ; i++)
		{
			// Existing child rows are reused by index and only the overflow is instantiated.
			// Children beyond the list length keep their earlier data.
			if (i < grid.transform.childCount)
			{
				grid.transform.GetChild(i).GetComponent<ScriptRaceBonusItem>().SetData(list[i]);
				
				continue;
			}
			
			Transform go = (Transform)UnityEngine.Object.Instantiate(raceItemPrefab);
			go.SetParent(grid.transform);
			go.localScale = Vector3.one;
			
			go.GetComponent<ScriptRaceBonusItem>().SetData(list[i]);
		}
	}
	
	public void RefreshLayoutPosition()
	{
		Invoke("delayFunction",0.2f);
	}
	
	private void delayFunction2()
	{
		itemTable.repositionNow = true;
		rivalTable.repositionNow = true;
	}
	
	private void delayFunction()
	{
		table.repositionNow = true;
	}
	
	public void ShowBonusOfficialRace(RankingStatusEntity data)
	{
		this.bonusOfficialRace.ShowBonusOfficialRace(data, OnClickOK);
	}
	public bool checkShowBonus()
	{
		bool hasOfficialRaceResult = false;
		// Official races show the official view and return true, and other races show the normal
		// view. OnClickOK later reads the official view's active state.
		if (DataManager.selectedRace.is_official_race)
		{
			this.bonusOfficialRace.gameObject.SetActive(true);
			this.bonusRaceNormal.gameObject.SetActive(false);
			hasOfficialRaceResult = true;
		}else{
			this.bonusRaceNormal.gameObject.SetActive(true);
			this.bonusOfficialRace.gameObject.SetActive(false);
			hasOfficialRaceResult = false;
		}
		return hasOfficialRaceResult;
	}

	public void ShowTournamentBonus()
	{
		this.rankingData = DataManager.RankAfterRace;
		// The popup appears only on a level-up that is not at the maximum. rankingData is assigned
		// here, and ShowRankUpPopUp and ShowRankUpAnimation read it.
		if (this.rankingData.is_levelup && !this.rankingData.is_levelup_max )
		{
			ShowRankUpPopUp();
		}
	}

	public void ShowRankUpPopUp()
	{
		this.rankUpPopup.gameObject.SetActive(true);
		this.rankUpPopup.ShowBonusOfficialRace(this.rankingData, HideRankUpPopUp, ShowRankUpAnimation);
	}

	public void ShowRankUpAnimation()
	{
		GameObject prefab = ResourcesManager.Load("Prefabs/OfficialRace/RankUpAnim",true) as GameObject;
		// The bonuses and race-rank prize on DataManager.RankAfterRace are cleared before the
		// animation is created. The animation takes its rank and level values from rankingData.
		DataManager.RankAfterRace.medal_bonus = 0;
		DataManager.RankAfterRace.win_bonus = 0;
		DataManager.RankAfterRace.prize_race_rank = null;
		GameObject item = Instantiate(prefab) as GameObject;
		item.GetComponent<RankUpAnimation>().Initialize(this.rankingData.rank,this.rankingData.level,this.rankingData.next_rank,this.rankingData.next_level);
	}

	public void HideRankUpPopUp()
	{
		this.rankUpPopup.gameObject.SetActive(false);
	}
}
