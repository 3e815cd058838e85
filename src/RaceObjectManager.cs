/*
 * Shows the details of DataManager.selectedRace on one panel. Awake records the nation icon's
 * scene width and fills labels and sprites through SetRaceData. Start then overwrites the prize
 * label with the first integer prize formatted as money, replacing the string prize that
 * SetRaceInfo wrote. The panel has no tap routing of its own.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class RaceObjectManager : GUIButton
{
	private const int RANGE_OF_INFO_OBJECT = 100;

	[SerializeField] private RaceEntity raceData;
	[SerializeField] private UILabel raceGroundCondition;

	[SerializeField] private UISprite raceIconBackground;
	[SerializeField] private UISprite raceIconTitle;
	[SerializeField] private UILabel lblRaceName;
	[SerializeField] private UILabel lblTrackName;
	[SerializeField] private UILabel lblRaceDistance;
	[SerializeField] private UISprite raceGroundSprite;
	[SerializeField] private UILabel lblPrize;
	[SerializeField] private UILabel lblRaceGround;
	[SerializeField] private UILabel lblCost;
	[SerializeField] private UISprite raceSlope;
	[SerializeField] private UISprite raceTurn;
	[SerializeField] private UISprite raceTropy;

	
	[SerializeField] private Transform bgForeignRace;
	[SerializeField] private UISprite haveRoamingSprite;
	[SerializeField] private UISprite iconNation;
	
	/// <summary>
	/// Width of iconNation as laid out in the scene, captured in Awake so foreign races can restore
	/// it after a local race has set the width to 0.
	/// </summary>
	int originWidthIconNation;

	[SerializeField] private UILabel lblRaceCondition;
	[SerializeField] private GameObject cannotRegisterPanel;
	[SerializeField] private Transform[]	raceInfoBgArr;

	#region Value refactor
	public string RacePrize
	{
		get
		{
			return lblPrize.text;
		}
		set
		{
			lblPrize.text = value;
		}
	}
	#endregion

	private bool isShowBasicInfo = true;
	
	void Awake()
	{
		if(iconNation!=null)
		{
			originWidthIconNation = iconNation.width;
		}
		// Filling in Awake means the panel shows data before Start runs. A selectedRace with id 0
		// is skipped by SetRaceData.
		SetRaceData(DataManager.selectedRace);
	}

	void Start()
	{
		// Reads selectedRace.listPrizeInt without a null check. When it has entries, the first one
		// is formatted with Utils.GetFormatedMoney and written through RacePrize.
		if(DataManager.selectedRace.listPrizeInt.Count > 0)
		{
			RacePrize = Utils.GetFormatedMoney(DataManager.selectedRace.listPrizeInt[0]);
		}
	}

	#region Method.

	/// <summary>
	/// Sets the race data.
	/// </summary>
	/// <param name='pRaceData'>
	/// P race data.
	/// </param>
	public void SetRaceData(RaceEntity pRaceData)
	{
		// Null entities and entities with id 0 are ignored, so the previous display stays.
		if (pRaceData != null && pRaceData.id != 0)
		{
			raceData = pRaceData;
			SetRaceInfo();
		}
	}

	/// <summary>
	/// Sets the race info.
	/// </summary>
	private void SetRaceInfo()
	{
		// Here only can_join controls the blocking panel, and the panel itself is optional.
		if(cannotRegisterPanel!=null)
		{
			if (!raceData.can_join)
			{
				cannotRegisterPanel.gameObject.SetActive(true);
			}
			else
			{
				cannotRegisterPanel.gameObject.SetActive(false);
			}
		}
		lblRaceName.text = raceData.race_name;
		SetRaceIcon();
		if (raceInfoBgArr != null)
		{
			SetBackground();
		}

		if (bgForeignRace != null && iconNation != null)
		{
			if (raceData.World == RaceTrackType.EU || raceData.World == RaceTrackType.AMERICAN)
			{
				bgForeignRace.gameObject.SetActive(true);
				iconNation.width = originWidthIconNation;
				iconNation.spriteName = raceData.icon_nation_url;
				iconNation.gameObject.SetActive(true);
			}
			else
			{
				bgForeignRace.gameObject.SetActive(false);
				iconNation.width = 0;
				iconNation.gameObject.SetActive(false);
			}
		}

		if (haveRoamingSprite != null)
		{
			if(raceData.have_roaming)
			{
				haveRoamingSprite.gameObject.SetActive(true);
				haveRoamingSprite.spriteName = (raceData.World == RaceTrackType.LOCAL || raceData.World == 0) ? Define.SPRITE_TO_JAPAN : Define.SPRITE_TO_OVERSEAS;

			}
			else
				haveRoamingSprite.gameObject.SetActive(false);
				
		}
		
		// The track label is filled from track_name.
		lblTrackName.text = raceData.track_name;
		lblRaceDistance.text = raceData.race_distance + TextDefine.TEXT_METER_UNIT;

		if (raceData.race_course == Define.RACE_COURSE_OUTER_DIRECTION)
		{
			lblRaceDistance.text += TextDefine.LABEL_RACE_COURSE_OUTER_DIRECTION;
		}

		if (raceData.Race_ground == Define.RaceGroundType.grass)
		{
			raceGroundSprite.spriteName = TextDefine.SPRITE_NAME_GRASS;
		}
		else if (raceData.Race_ground == Define.RaceGroundType.dirt)
		{
			raceGroundSprite.spriteName = TextDefine.SPRITE_NAME_DIRT;
		}

		if (raceData.listPrize != null && raceData.listPrize.Count > 0)
		{
			lblPrize.text = raceData.listPrize[0];
		}
		else
		{
			lblPrize.text = string.Empty;
		}

		lblRaceCondition.text = raceData.race_age + "、" + raceData.race_sex + "、" + raceData.race_condition;
		if (lblRaceGround != null)
		{
			lblRaceGround.text = raceData.turf_ground;
		}
		if (raceTropy != null)
		{
			raceTropy.spriteName = raceData.count_won_this_race > 0 ? TextDefine.SPRITE_NAME_TROPHY_ON : TextDefine.SPRITE_NAME_TROPHY_OFF;
			raceTropy.gameObject.SetActive((int)raceData.raceGrade >= (int)RaceGradeType.maiden);
		}
		if (raceSlope != null)
		{
			raceSlope.spriteName = raceData.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF;
		}
		if (raceTurn != null)
		{
			raceTurn.spriteName = raceData.is_left_turn ? TextDefine.SPRITE_NAME_LEFT : raceData.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT : raceData.is_straight_turn ? TextDefine.SPRITE_NAME_STRAIGHT : TextDefine.SPRITE_NAME_STRAIGHT;
		}
	}

	/// <summary>
	/// Sets the race icon.
	/// </summary>
	private void SetRaceIcon()
	{
		raceIconTitle.spriteName = raceData.raceIconTitleSpriteName;
		raceIconBackground.spriteName = raceData.raceIconBackgroundSpriteName;
		raceIconBackground.MakePixelPerfect();
		raceIconTitle.MakePixelPerfect();
		// After MakePixelPerfect, the title is drawn at a scale of 2 on every axis.
		raceIconTitle.transform.localScale = new Vector3(2f, 2f, 2f);
	}

	/// <summary>
	/// Sets the background.
	/// </summary>
	private void SetBackground()
	{
		// Backgrounds are only switched on here, never hidden first, so a second call with another
		// grade also keeps the earlier one active. Index 0 is legend, 1 is GI, 2 is GII and 3 is
		// any other grade.
		switch(raceData.race_grade)
		{
			case (int)RaceGradeType.legend:
				raceInfoBgArr[0].gameObject.SetActive(true);
				break;

			case (int)RaceGradeType.GI:
				raceInfoBgArr[1].gameObject.SetActive(true);
				break;

			case (int)RaceGradeType.GII:
				raceInfoBgArr[2].gameObject.SetActive(true);
				break;

			default:
				raceInfoBgArr[3].gameObject.SetActive(true);
				break;
		}
	}

	private void OnGetListHorseRegisterRace(string errorCode, string errorMessage, List<HorseEntity> listHorseData)
	{
		// When the error code is null or empty, the list is stored on raceData and the detail
		// window opens; otherwise only the code is logged.
		if(String.IsNullOrEmpty(errorCode))
		{
			raceData.listHorseRegisterRace = listHorseData;
			RaceRegisterManager.Instance.ViewRaceDetailWindow(true, raceData);		
			Debug.Log(raceData.fullgate);
		}
		else
		{
			Debug.Log("Error when get list horse register race: " + errorCode);
		}
	}
	#endregion
}
