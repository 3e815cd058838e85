/*
 * Shows a horse's race record. SetRaceHistoryData first sets all eighteen totals, turf and dirt
 * labels to a placeholder. When data is present, it fills those labels and builds at most twelve
 * recent race rows under listRaceObj, and it always wires the detail and back buttons. The detail
 * button builds a scrolling list of every race in a separate panel, using data fetched from one of
 * three endpoints chosen from DataManager state, and switches off HorseInformationDetailManager's
 * list buttons while that panel is open. Fetched rows are reused on later opens until new summary
 * data arrives.
 */
using System;
using UnityEngine;

public class HorseRaceHistoryTab : MonoBehaviour
{
    /// <summary>
    /// Vertical spacing between rows in local units: 49 in the summary list and 50 in the detail
    /// list, so row 3 sits at y -147 in one and y -150 in the other.
    /// </summary>
    private const int RANGE_BETWEEN_ITEMS_1 = 49;
    private const int RANGE_BETWEEN_ITEMS_2 = 50;
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static HorseRaceHistoryTab Instance;

    [SerializeField]
    private UILabel lblTotalFirst;

    [SerializeField]
    private UILabel lblTotalSecond;

    [SerializeField]
    private UILabel lblTotalThird;

    [SerializeField]
    private UILabel lblTotalUnderFourth;

    [SerializeField]
    private UILabel lblTotalRace;

    [SerializeField]
    private UILabel lblTotalRatio;

    [SerializeField]
    private UILabel lblTurfFirst;

    [SerializeField]
    private UILabel lblTurfSecond;

    [SerializeField]
    private UILabel lblTurfThird;

    [SerializeField]
    private UILabel lblTurfUnderFourth;

    [SerializeField]
    private UILabel lblTurfRace;

    [SerializeField]
    private UILabel lblTurfRatio;

    [SerializeField]
    private UILabel lblDirtFirst;

    [SerializeField]
    private UILabel lblDirtSecond;

    [SerializeField]
    private UILabel lblDirtThird;

    [SerializeField]
    private UILabel lblDirtUnderFourth;

    [SerializeField]
    private UILabel lblDirtRace;

    [SerializeField]
    private UILabel lblDirtRatio;

    [SerializeField]
    private GameObject listRaceObj;

    private HorseRaceHistoryEntity horseRaceHistoryData;
    /// <summary>
    /// Set to true by every SetRaceHistoryData call; nothing in this class resets it.
    /// </summary>
    public bool isRequest;

    [SerializeField]
    private GUIButton moreDetailButton;

    [SerializeField]
    private GUIButton backToSmallInfoButton;

    [SerializeField]
    private GameObject moreInfoObj;

    [SerializeField]
    private UIScrollView scrollViewOfListRace;

    /// <summary>
    /// Becomes true after a successful detail fetch, and is reset when new history data is set. Later opens reuse
    /// the rows already built and do not send a request again.
    /// </summary>
    private bool isRequestMore = false;

    private void Start()
    {
        Instance = this;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Clearing isRequestMore here makes the next detail click fetch again instead of showing rows
    /// built for a previous horse.
    /// </summary>
    public void SetRaceHistoryData(HorseRaceHistoryEntity pHorseRaceHistoryData)
    {
        isRequest = true;
        isRequestMore = false;
        horseRaceHistoryData = pHorseRaceHistoryData;

        // Placeholders go first, so null input still clears the numbers left from an earlier
        // horse.
        SetDefaultNoValue();

        if (horseRaceHistoryData != null)
        {
            SetAnalystData();
            SetListRace();
        }

        // Plain assignment replaces any earlier handler, so repeated calls do not stack click
        // handlers.
        moreDetailButton.onClick = MoreDetailInfo;
        backToSmallInfoButton.onClick = BackToSmallInfo;
    }

    private void SetDefaultNoValue()
    {
        lblTotalFirst.text = TextDefine.LABEL_NO_VALUE;
        lblTotalSecond.text = TextDefine.LABEL_NO_VALUE;
        lblTotalThird.text = TextDefine.LABEL_NO_VALUE;
        lblTotalUnderFourth.text = TextDefine.LABEL_NO_VALUE;
        lblTotalRace.text = TextDefine.LABEL_NO_VALUE;
        lblTotalRatio.text = TextDefine.LABEL_NO_VALUE;

        lblTurfFirst.text = TextDefine.LABEL_NO_VALUE;
        lblTurfSecond.text = TextDefine.LABEL_NO_VALUE;
        lblTurfThird.text = TextDefine.LABEL_NO_VALUE;
        lblTurfUnderFourth.text = TextDefine.LABEL_NO_VALUE;
        lblTurfRace.text = TextDefine.LABEL_NO_VALUE;
        lblTurfRatio.text = TextDefine.LABEL_NO_VALUE;

        lblDirtFirst.text = TextDefine.LABEL_NO_VALUE;
        lblDirtSecond.text = TextDefine.LABEL_NO_VALUE;
        lblDirtThird.text = TextDefine.LABEL_NO_VALUE;
        lblDirtUnderFourth.text = TextDefine.LABEL_NO_VALUE;
        lblDirtRace.text = TextDefine.LABEL_NO_VALUE;
        lblDirtRatio.text = TextDefine.LABEL_NO_VALUE;
    }

    private void SetAnalystData()
    {
        lblTotalFirst.text = horseRaceHistoryData.goalrank1_total.ToString();
        lblTotalSecond.text = horseRaceHistoryData.goalrank2_total.ToString();
        lblTotalThird.text = horseRaceHistoryData.goalrank3_total.ToString();
        lblTotalUnderFourth.text = horseRaceHistoryData.goalrank_ge_3_total.ToString();
        lblTotalRace.text = horseRaceHistoryData.use_count_total.ToString();
        lblTotalRatio.text = horseRaceHistoryData.goalrank1_total_rate + string.Empty;

        lblTurfFirst.text = horseRaceHistoryData.goalrank1_turf.ToString();
        lblTurfSecond.text = horseRaceHistoryData.goalrank2_turf.ToString();
        lblTurfThird.text = horseRaceHistoryData.goalrank3_turf.ToString();
        lblTurfUnderFourth.text = horseRaceHistoryData.goalrank_ge_3_turf.ToString();
        lblTurfRace.text = horseRaceHistoryData.use_count_turf.ToString();
        lblTurfRatio.text = horseRaceHistoryData.goalrank1_turf_rate + string.Empty;

        lblDirtFirst.text = horseRaceHistoryData.goalrank1_dirt.ToString();
        lblDirtSecond.text = horseRaceHistoryData.goalrank2_dirt.ToString();
        lblDirtThird.text = horseRaceHistoryData.goalrank3_dirt.ToString();
        lblDirtUnderFourth.text = horseRaceHistoryData.goalrank_ge_3_dirt.ToString();
        lblDirtRace.text = horseRaceHistoryData.use_count_dirt.ToString();
        lblDirtRatio.text = horseRaceHistoryData.goalrank1_dirt_rate + string.Empty;
    }

    private void SetListRace()
    {
        // Old rows are destroyed first so that rows from an earlier call do not pile up.
        Utils.DestroyAllChilren(listRaceObj.transform);
        int listRaceCount = horseRaceHistoryData.listRace.Count;
        // The summary shows at most 12 rows: with 20 races only indices 0 to 11 are built, from y
        // 0 down to y -539.
        if (listRaceCount > 12)
        {
            listRaceCount = 12;
        }

        for (int i = 0; i < listRaceCount; i++)
        {
            GameObject raceHistoryItemResource = ResourcesManager.Load("Prefabs/HorseRaceHistory/RaceHistoryItem", true) as GameObject;

            GameObject raceHistoryItem = Instantiate(raceHistoryItemResource) as GameObject;

            // Dragging is off for summary rows and on for detail rows, so only the detail list
            // scrolls when a row is dragged.
            raceHistoryItem.GetComponent<UIDragScrollView>().enabled = false;

            RaceEntity raceEntity = horseRaceHistoryData.listRace[i];

            raceHistoryItem.name = raceEntity.race_name;

            // In Unity, setting the parent keeps the world transform, so scale and position are
            // set afterwards to place the row relative to listRaceObj.
            raceHistoryItem.transform.parent = listRaceObj.transform;
            raceHistoryItem.transform.localScale = new Vector3(1f, 1f, 1f);
            raceHistoryItem.transform.localPosition = new Vector3(0, i * RANGE_BETWEEN_ITEMS_1 * -1, 0);

            RaceHistoryItemManager raceHistoryItemManager = raceHistoryItem.GetComponent<RaceHistoryItemManager>();

            raceHistoryItemManager.SetRaceHistoryData(raceEntity, i);
        }
    }

    /// <summary>
    /// Once a fetch has succeeded, the panel is shown again from the rows already built, with no
    /// new request.
    /// </summary>
    private void MoreDetailInfo()
    {
        if (isRequestMore)
        {
            moreInfoObj.SetActive(true);
            HorseInformationDetailManager.Instance.SetListButtonEnable(false);
        }
        else
        {
            // When the view was opened from a trophy or farm view, the ids are read as text from
            // recentWebview; they stay 0 if there is no recent web view, and int.Parse throws on
            // non-numeric text before any request is sent.
            if (DataManager.isViewTrophyFromHorseDetail || DataManager.isViewFarmFromHorseDetail)
            {
                int horseId = 0;
                int userId = 0;
                if (DataManager.recentWebview != null)
                {
                    horseId = int.Parse(DataManager.recentWebview.action_value);
                    userId = int.Parse(DataManager.recentWebview.user_id);
                }
                ModuleHandler.API.HorseDetail.GetHorseRaceHistoryInfo(horseId, userId, GetMoreRaceHistoryInfo);
            }
            else
            {
                GetMoreRaceHistory();
            }
        }
    }

    /// <summary>
    /// The id starts as horseSaveBattleID when that is non-zero, otherwise as the selected horse's
    /// id. Only the save-horse endpoint uses that result, because the other branch overwrites it
    /// with selectedHorse.id. Example: with horseSaveBattleID 57 and a non-save selected horse 12,
    /// the request uses 12.
    /// </summary>
    private void GetMoreRaceHistory()
    {
        int horseId = 0;
        if (DataManager.horseSaveBattleID == 0)
        {
            horseId = DataManager.selectedHorse.id;
        }
        else
        {
            horseId = DataManager.horseSaveBattleID; //id of horse save battle.
        }
        
        if (DataManager.selectedHorse.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE)
        {
            ModuleHandler.API.HorseDetail.GetHorseSaveRaceHistoryInfo(horseId, GetMoreRaceHistoryInfo);
        }
        else
        {
            
            if (DataManager.selectedHorse != null)
            {
                horseId = DataManager.selectedHorse.id;
            }
            
            ModuleHandler.API.HorseDetail.GetHorseRaceHistoryInfo(horseId, 0, GetMoreRaceHistoryInfo);
        }
    }

    /// <summary>
    /// On success the rows are built and the panel opened; on an error only a log line is written,
    /// the panel stays closed and isRequestMore stays false, so the next click tries again.
    /// </summary>
    private void GetMoreRaceHistoryInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            isRequestMore = true;

            HorseRaceHistoryEntity moreData = (HorseRaceHistoryEntity)data;

            HorseInformationDetailManager.Instance.SetListButtonEnable(false);
            SetListRaceMoreDetail(moreData);

            moreInfoObj.SetActive(true);
            HorseInformationDetailManager.Instance.SetListButtonEnable(false);
        }
        else
        {
            Debug.Log("Error when get race history info: " + errorCode);
        }
    }

    /// <summary>
    /// Hides the panel but keeps its rows, which are reused on the next open while isRequestMore is
    /// true.
    /// </summary>
    private void BackToSmallInfo()
    {
        HorseInformationDetailManager.Instance.SetListButtonEnable(true);
        moreInfoObj.SetActive(false);
    }

    /// <summary>
    /// Unlike the summary, the detail list has no cap on rows: 30 races produce rows from y 0 down
    /// to y -1450.
    /// </summary>
    private void SetListRaceMoreDetail(HorseRaceHistoryEntity data)
    {
        Utils.DestroyAllChilren(scrollViewOfListRace.transform);

        for (int i = 0; i < data.listRace.Count; i++)
        {
            GameObject raceHistoryItemResource = ResourcesManager.Load("Prefabs/HorseRaceHistory/RaceHistoryItem", true) as GameObject;

            GameObject raceHistoryItem = Instantiate(raceHistoryItemResource) as GameObject;

            raceHistoryItem.GetComponent<UIDragScrollView>().enabled = true;

            RaceEntity raceEntity = data.listRace[i];

            raceHistoryItem.name = raceEntity.race_name;

            raceHistoryItem.transform.parent = scrollViewOfListRace.transform;
            raceHistoryItem.transform.localScale = new Vector3(1f, 1f, 1f);
            raceHistoryItem.transform.localPosition = new Vector3(0, i * RANGE_BETWEEN_ITEMS_2 * -1, 0);

            RaceHistoryItemManager raceHistoryItemManager = raceHistoryItem.GetComponent<RaceHistoryItemManager>();

            raceHistoryItemManager.SetRaceHistoryData(raceEntity, i);
        }
    }
}
