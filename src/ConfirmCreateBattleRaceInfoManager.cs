/*
 * Confirmation screen shown before a battle race is created. SetBattleRaceInfo fills the labels
 * and toggle sprites and builds a horizontal carousel with one item per nominated horse, each item
 * WIDTH_BETWEEN_HORSE_ITEMS further right. The drag, stop and arrow handlers all update
 * onChooseItem, the index of the centred horse, and CheckStateOfListHorse uses it to show the
 * arrows and set the paging widget. Done hands off to CreateBattleRaceView.CreateBattleWithInfo.
 * Back, by button or by the device back key under "ConfirmRace", clears the horses' is_special
 * flags and returns to the create view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ConfirmCreateBattleRaceInfoManager : MonoBehaviour
{

    [SerializeField]
    UILabel lblBattleRaceName;

    [SerializeField]
    UILabel lblBattleRaceDistance;

    [SerializeField]
    UILabel lblBattleRaceStartTime;

    [SerializeField]
    UILabel lblBattleRaceTrackName;

    [SerializeField]
    UILabel lblPublicBattleRaceTitle;

    [SerializeField]
    UILabel lblOwnerHorseJoinBattleRaceTitle;

    [SerializeField]
    UILabel lblIsMultiHorseCanJoinTitle;

    [SerializeField]
    GUIButton doneBtn;

    [SerializeField]
    GUIButton backBtn;
    [SerializeField]
    GameObject notNominateIcon;
    [SerializeField]
    UISprite activeModePublicBattleRaceSprite;

    [SerializeField]
    UISprite activeModeOwnerHosreJoinSprite;

    [SerializeField]
    UIGrid gridOflistHorseJoinBattle;

    [SerializeField]
    GameObject battleCreateInfoObj;

    [SerializeField]
    GameObject horseSaveItemPrefab;

    [SerializeField]
    Paging pagingObj;

    [SerializeField]
    UIScrollView scrollViewOfListHorseSave;

    [SerializeField]
    GUIButton leftArrowBtn;

    [SerializeField]
    GUIButton rightArrowBtn;

    [SerializeField]
    UILabel lblRemainCreateRace;

    [SerializeField]
    UILabel lblUsingCoin;

    [SerializeField]
    GameObject priceObj;


    /// <summary>
    /// A copy of the list given to SetListHorseJoinBattle, so later changes to the caller's list do
    /// not affect it; it is emptied when no horses are given.
    /// </summary>
    List<HorseEntity> listHorseJoinBattle = new List<HorseEntity>();

    /// <summary>
    /// Kept so Hide knows whether to reopen the horse card list.
    /// </summary>
    private bool isOwnerHorseJoinBattle;

    /// <summary>
    /// Used both to place items, at x = 720 * i, and to turn the scroll position back into an
    /// index.
    /// </summary>
    const float WIDTH_BETWEEN_HORSE_ITEMS = 720;
    const string ON_MODE_SPRITE_NAME = "img_CheckOn";
    const string OFF_MODE_SPRITE_NAME = "img_CheckOff";

    /// <summary>
    /// Index of the centred horse, shared by the scroll, arrow and state handlers.
    /// </summary>
    private int onChooseItem;

    // Use this for initialization
    void Start()
    {
        doneBtn.onClick = ConfirmCreateBattleRace;
        backBtn.onClick = Hide;

        // Both callbacks derive the index from the scroll view's x position.
        scrollViewOfListHorseSave.onStoppedMoving = this.OnChooseItem;
        scrollViewOfListHorseSave.onDragging = this.OnDragging;
        leftArrowBtn.onClick = OnPressLeftArrow;
        rightArrowBtn.onClick = OnPressRightArrow;
    }

    void OnEnable()
    {
        // Registered on every activation; Hide and ConfirmCreateBattleRace remove it.
        ScriptBackButtonManager.AddBackFunction("ConfirmRace", Hide);
    }

    void Update()
    {
    }

    /// <summary>
    /// With fewer than two horses, returns before updating the page or playing the swipe sound.
    /// Index = -round(x / 720); for example x = -1440 gives 2, the third horse.
    /// </summary>
    void OnChooseItem()
    {
        if (listHorseJoinBattle.Count <= 1)
            return;

        int horseSelect = -Mathf.RoundToInt(scrollViewOfListHorseSave.transform.localPosition.x / WIDTH_BETWEEN_HORSE_ITEMS);
        onChooseItem = horseSelect;
        pagingObj.SetCurrentPage(onChooseItem);

        SoundList.playSe(SoundList.Se.SWIPE, false);
    }

    /// <summary>
    /// Uses the same formula as OnChooseItem but clamps to 0..Count-1; with three horses, x = -2500
    /// gives -round(-3.47) = 3, which is clamped to 2, and x = 300 gives 0. It then refreshes the
    /// arrows.
    /// </summary>
    void OnDragging()
    {
        if (listHorseJoinBattle.Count <= 1)
            return;
        int horseSelect = -Mathf.RoundToInt(scrollViewOfListHorseSave.transform.localPosition.x / WIDTH_BETWEEN_HORSE_ITEMS);
        if (horseSelect < 0)
        {
            horseSelect = 0;
        }
        else if (listHorseJoinBattle != null)
        {
            if (horseSelect >= listHorseJoinBattle.Count)
            {
                horseSelect = listHorseJoinBattle.Count - 1;
            }
        }
        onChooseItem = horseSelect;
        pagingObj.SetCurrentPage(onChooseItem);

        CheckStateOfListHorse();
    }

    public void SetBattleRaceInfo(string raceName, int raceDistance, string raceGround, string raceStartTime, bool publicBattleRace, bool ownerHorseJoin,
        List<HorseEntity> listHorseJoinData, string ageCondition, string trackName, string sexLimit, bool canMulti, int cost, int remainCreateRace)
    {
        isOwnerHorseJoinBattle = ownerHorseJoin;
        lblBattleRaceName.text = raceName;

        // For example, trackName "A", raceGround "Turf", raceDistance 1600 and ageCondition "3yo"
        // produce "A Turf1600m 3yo".
        lblBattleRaceDistance.text = string.Format("{0} {1}{2}m {3}", trackName, raceGround,raceDistance, ageCondition);
        lblBattleRaceStartTime.text = raceStartTime;
        lblBattleRaceTrackName.text = sexLimit;

        lblIsMultiHorseCanJoinTitle.text = string.Empty;
        if (canMulti)
        {
            lblIsMultiHorseCanJoinTitle.text = TextDefine.MESSAGE_CAN_JOIN_MULTI;
        }
        else
        {
            lblIsMultiHorseCanJoinTitle.text = TextDefine.MESSAGE_CAN_NOT_JOIN_MULTI;
        }

        if (publicBattleRace)
        {
            activeModePublicBattleRaceSprite.spriteName = ON_MODE_SPRITE_NAME;
            lblPublicBattleRaceTitle.text = TextDefine.MESSAGE_PUBLIC_BATTLE_RACE;
        }
        else
        {
            activeModePublicBattleRaceSprite.spriteName = OFF_MODE_SPRITE_NAME;
            lblPublicBattleRaceTitle.text = TextDefine.MESSAGE_NOT_PUBLIC_BATTLE_RACE;
        }

        lblOwnerHorseJoinBattleRaceTitle.gameObject.SetActive(true);
        if (ownerHorseJoin)
        {
            activeModeOwnerHosreJoinSprite.spriteName = ON_MODE_SPRITE_NAME;
            lblOwnerHorseJoinBattleRaceTitle.text = TextDefine.MESSAGE_OWNER_HORSE_JOIN_BATTLE_RACE;
        }
        else
        {
            activeModeOwnerHosreJoinSprite.spriteName = OFF_MODE_SPRITE_NAME;
            lblOwnerHorseJoinBattleRaceTitle.text = TextDefine.MESSAGE_OWNER_HORSE_NOT_JOIN_BATTLE_RACE;
        }
        notNominateIcon.SetActive(listHorseJoinData.Count <= 0);
        // With horses, the carousel is rebuilt; without, old items and the list are cleared, the
        // index returns to 0 and paging is hidden.
        if (listHorseJoinData.Count > 0)
        {
            SetListHorseJoinBattle(listHorseJoinData);
        } else
        {
            DestroyAllChildInScrollViewOfListHorseSave();
            listHorseJoinBattle.Clear();
            onChooseItem = 0;
            notNominateIcon.SetActive(true);
            pagingObj.gameObject.SetActive(false);
        }

        // Runs after both branches, so with zero or one horse both arrows end up hidden.
        CheckStateOfListHorse();

        // priceObj may be left unassigned. A cost of 0 shows the free text; 500 shows "500"
        // followed by the currency label.
        if (priceObj != null)
        {
            priceObj.SetActive(BattleRaceManager.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.OFFICIAL_RACE);
            lblUsingCoin.text = cost > 0 ? string.Format("{0}{1}", cost, TextDefine.LABEL_CURRENCY_MAI) : TextDefine.TEXT_FREE;
            lblRemainCreateRace.text = string.Format(TextDefine.LABEL_REMAIN_CREATE_RACE, remainCreateRace);
        }

        // In official race mode this overrides the public and owner settings applied above: both
        // sprites are forced on and both titles are replaced.
        if (BattleRaceManager.Instance.OnChooceModeRace == BattleRaceTopView.MODE_RACE.OFFICIAL_RACE)
        {
            activeModePublicBattleRaceSprite.gameObject.SetActive(true);
            activeModeOwnerHosreJoinSprite.gameObject.SetActive(true);
            activeModePublicBattleRaceSprite.spriteName = ON_MODE_SPRITE_NAME;
            lblPublicBattleRaceTitle.text = TextDefine.MESSAGE_Add_TO_RACE_ENTRY;
            lblOwnerHorseJoinBattleRaceTitle.text = TextDefine.MESSAGE_OWNER_HORSE_NOT_JOIN_BATTLE_RACE;
            activeModeOwnerHosreJoinSprite.spriteName = ON_MODE_SPRITE_NAME;

        }
    }

    private void Hide()
    {
        // Clears the flag that SetListHorseJoinBattle set on each horse before returning to the
        // create view.
        listHorseJoinBattle.ForEach(p => p.is_special = false);
        ScriptBackButtonManager.Remove("ConfirmRace");
        gameObject.SetActive(false);

        CreateBattleRaceView.Instance.ShowBattleRaceInfoCreate(true);

        if (isOwnerHorseJoinBattle)
        {
            ListCardHorseObjectManager.Instance.Show(true);
        }
    }

    /// <summary>
    /// Removes only the back key and leaves this popup active; the next step is left to
    /// CreateBattleRaceView.
    /// </summary>
    private void ConfirmCreateBattleRace()
    {
        ScriptBackButtonManager.Remove("ConfirmRace");
        CreateBattleRaceView.Instance.CreateBattleWithInfo();
    }

    private void SetListHorseJoinBattle(List<HorseEntity> pListHorseJoinBattle)
    {
        listHorseJoinBattle = new System.Collections.Generic.List<HorseEntity>(pListHorseJoinBattle);
        // Resets the index and destroys the old items before building, so a second call does not
        // stack carousels.
        onChooseItem = 0;
        DestroyAllChildInScrollViewOfListHorseSave();
        pagingObj.gameObject.SetActive(listHorseJoinBattle.Count > 0);
        if (listHorseJoinBattle.Count > 0)
        {
            pagingObj.SetMaxpage(listHorseJoinBattle.Count);
        }

        for (int i = 0; i < listHorseJoinBattle.Count; i++)
        {
            GameObject obj = Instantiate(horseSaveItemPrefab) as GameObject;
            obj.transform.parent = gridOflistHorseJoinBattle.transform;
            obj.transform.localScale = Vector3.one;
            // Item i sits at 720 * i, which is the inverse of the -x / 720 conversion in the
            // scroll handlers; the third item, for example, is at 1440.
            obj.transform.localPosition = new Vector3(WIDTH_BETWEEN_HORSE_ITEMS * i, 0f, 0f);

            HorseSaveInfoItem script = obj.GetComponent<HorseSaveInfoItem>();
            script.SetHorseSaveData(listHorseJoinBattle[i]);
            // Marks each horse as special while it is on this screen; Hide reverses this.
            script.horseSaveData.is_special= true;

        }

        // Lays out the new children and returns the scroll view to its start, which matches
        // onChooseItem = 0.
        gridOflistHorseJoinBattle.Reposition();
        scrollViewOfListHorseSave.ResetPosition();

    }

    public void DestroyAllChildInScrollViewOfListHorseSave()
    {
        Utils.DestroyAllChilren(gridOflistHorseJoinBattle.transform);
    }

    /// <summary>
    /// With three horses at index 2, the left arrow shows and the right arrow hides; with fewer
    /// than two horses both stay hidden and the page is not set.
    /// </summary>
    void CheckStateOfListHorse()
    {
        if (listHorseJoinBattle.Count > 1)
        {
            leftArrowBtn.gameObject.SetActive(!(onChooseItem == 0));
            rightArrowBtn.gameObject.SetActive(!(onChooseItem == (listHorseJoinBattle.Count - 1)));
           pagingObj.SetCurrentPage(onChooseItem);
        }
        else
        {
            leftArrowBtn.gameObject.SetActive(false);
            rightArrowBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Decrements without going below 0, then centres the grid child at that index. This relies on
    /// child order matching list order, which holds because items are added in list order.
    /// </summary>
    void OnPressLeftArrow()
    {
        if (onChooseItem > 0)
        {
            onChooseItem--;
        }
        gridOflistHorseJoinBattle.GetComponent<UICenterOnChild>().CenterOn(gridOflistHorseJoinBattle.GetChild(onChooseItem));

        CheckStateOfListHorse();
    }

    void OnPressRightArrow()
    {
        // Increments without going past the last horse, then centres on that child.
        if (onChooseItem < (listHorseJoinBattle.Count - 1))
        {
            onChooseItem++;
        }
        gridOflistHorseJoinBattle.GetComponent<UICenterOnChild>().CenterOn(gridOflistHorseJoinBattle.GetChild(onChooseItem));
        CheckStateOfListHorse();
    }

    /// <summary>
    /// Only hides the done button; nothing in this class turns it back on.
    /// </summary>
    public void SetActiveButton()
    {
        doneBtn.gameObject.SetActive(false);
    }

}
