/*
 * Fills a race header from one RaceEntity: name, track, distance, formatted prize, the
 * age/sex/condition note, title and background icons, and the week and weather panel. It also sets
 * optional trophy, slope and turn sprites. It keeps no state of its own; DetailManager calls it
 * when building the detail view.
 */
using UnityEngine;

public class RaceInfoManager : MonoBehaviour
{
	[SerializeField]
	private UISprite raceIconTitle;//タイトルアイコン
	[SerializeField]
	private UISprite raceIconBackground;//背景アイコン
	[SerializeField]
	private UILabel labelRaceName;//レース名
	[SerializeField]
	private UILabel labelPlace;//場所
	[SerializeField]
	private GameObject trackTypeObject;//トラック
	[SerializeField]
	private UILabel labelTrackDistance;//距離
	[SerializeField]
	private UILabel labelPrize;//賞金
	[SerializeField]
	private UILabel labelNote;//注意点
	[SerializeField]
	private GameObject weekTitleObject;

    [SerializeField]
    private UISprite raceSlope;
    [SerializeField]
    private UISprite raceTurn;
    [SerializeField]
    private UISprite raceTropy;

    public void SetRaceInfo(RaceEntity raceEntry)                 //　とりあえず情報だけを表示する
    {
        labelRaceName.text = raceEntry.race_name;                                                                        //レース名
        labelPlace.text = raceEntry.track;                                                                               //レース場
        labelTrackDistance.text = raceEntry.race_distance + "";                                                          //距離
        labelPrize.text = Utils.GetFormatedMoney(raceEntry.prize);                                                       //賞金
        labelNote.text = raceEntry.race_age + "、" + raceEntry.race_sex + "、" + raceEntry.race_condition;               //歳限条　ふうに書いてあるラベル
        
        raceIconTitle.spriteName = raceEntry.raceIconTitleSpriteName;
        raceIconTitle.MakePixelPerfect();
        // The scale is set after MakePixelPerfect, so the doubling applies on top of the sprite's
        // native size; the background icon is not scaled.
        raceIconTitle.transform.localScale = new Vector3(2f, 2f, 2f);
        raceIconBackground.spriteName = raceEntry.raceIconBackgroundSpriteName;
        raceIconBackground.MakePixelPerfect();

        WeekTitleInListRaceManager weekTitleInListRaceManager = weekTitleObject.GetComponent<WeekTitleInListRaceManager>();
        weekTitleInListRaceManager.remainWeek = raceEntry.change_week;
        weekTitleInListRaceManager.SetData(raceEntry.week, raceEntry.month, raceEntry.weatherKind,raceEntry.weather, true);

        // The three optional sprites are skipped when they are not assigned in the inspector.
        if (raceTropy != null)
        {
            // The trophy is on when the race has been won at least once. It is shown only for
            // grades whose enum value is at or above RACE_GRADE_CLASS_OP_SP.
            raceTropy.spriteName = raceEntry.count_won_this_race > 0 ? TextDefine.SPRITE_NAME_TROPHY_ON : TextDefine.SPRITE_NAME_TROPHY_OFF;
            // GI,GII,GIII,OP,その他の勝利は出走レース画面で表示しない
            raceTropy.gameObject.SetActive((int)raceEntry.raceGrade >= (int)Define.RACE_GRADE_TYPE.RACE_GRADE_CLASS_OP_SP);
        }

        if (raceSlope != null)
        {
           raceSlope.spriteName = raceEntry.is_slope ? TextDefine.SPRITE_NAME_SLOPE_ON : TextDefine.SPRITE_NAME_SLOPE_OFF;
        }
        if(raceTurn != null)
        {
            // Left is checked before right. Both the straight flag and the fallback give the
            // straight sprite, so any race with neither the left nor the right flag shows
            // straight.
            raceTurn.spriteName = raceEntry.is_left_turn ? TextDefine.SPRITE_NAME_LEFT : 
                    (raceEntry.is_right_turn ? TextDefine.SPRITE_NAME_RIGHT :
                    (raceEntry.is_straight_turn ? TextDefine.SPRITE_NAME_STRAIGHT : TextDefine.SPRITE_NAME_STRAIGHT));
        }
    }
}
