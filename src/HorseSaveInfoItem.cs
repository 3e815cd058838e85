/*
 * Fills one list card with a saved horse entity's data (avatar, ability ranks, pedigree, skills,
 * jockey) and reacts to presses, long presses and swipes on it. SetHorseSaveData stores the entity
 * and the selection mode, then ShowHorseSaveInformation pushes the values into the labels, sprites
 * and skill slots. In the BattleRace scene, the press and swipe handlers pass the horse to the
 * race view that matches the top view's current mode, and write selection state into DataManager's
 * static fields. Page switching slides the info pages by fixed offsets with iTween, and
 * ChangeStateChoose keeps the entity's isChooseToSwipe flag, the card's slide and its highlight in
 * step.
 */
using UnityEngine;

public class HorseSaveInfoItem : GUIButton
{
    /// <summary>
    /// Vertical step in local units between info pages: page n sits at y = 150 * n, so page 2 is at
    /// 300.
    /// </summary>
    const int RANGE_BETWEEN_RACE_PAGE_INFO = 150;
    /// <summary>
    /// Local y that the jockey skill list slides to while its detail page is shown; it slides back
    /// to 0 otherwise.
    /// </summary>
    const int RANGE_BETWEEN_RACE_JOCKEY_SKILL_PAGE_INFO = 300;

    #region HORSE DETAIL INFO

    #region horse normal info

    [SerializeField]
    UITexture horseAvatar;
    [SerializeField]
    UILabel lblHorseName;
    [SerializeField]
    UILabel lblHorseSex;
    [SerializeField]
    UILabel lblHorseAge;
    [SerializeField]
    UILabel lblHorseDistanceSuitable;
    [SerializeField]
    UILabel lblHorseFavouriteTactic;
    [SerializeField]
    UILabel lblHorseGrassSuitable;
    [SerializeField]
    UILabel lblHorseDirtSuitable;

    #region horse ability

    [SerializeField]
    UISprite horseSpeedValue;
    [SerializeField]
    UISprite horseStaminaValue;
    [SerializeField]
    UISprite horseGutsValue;
    [SerializeField]
    UISprite horsePowerValue;
    [SerializeField]
    UISprite horseGateValue;
    [SerializeField]
    UISprite horseTemperValue;

    #endregion
    #endregion

    #region jockey info

    [SerializeField]
    UITexture jockeyAvatar;
    [SerializeField]
    UILabel lblJockeyName;
    [SerializeField]
    UILabel lblHorseSuitable;
    [SerializeField]
    UILabel lblJockeySkill;
    [SerializeField]
    UILabel lblJockeySkillLevel;

    #endregion

    #region extend info

    [SerializeField]
    GameObject lockBG;
    [SerializeField]
    UILabel lblWinCount;
    [SerializeField]
    UILabel lblGrowthType;
    [SerializeField]
    UILabel lblHairColor;
    [SerializeField]
    UILabel lblFatherName;
    [SerializeField]
    UILabel lblMotherName;
    [SerializeField]
    UILabel lblBloodName;

    #endregion

    #region skill

    /// <summary>
    /// Horse skill slots. ShowHorseSaveInformation disables every slot, then fills one slot per
    /// horse skill, starting at index 0.
    /// </summary>
    [SerializeField]
    HorseSkillManager[] listSkillObj;

    #endregion

    #region jockey skill

    [SerializeField]
    GameObject horseInfoPageObj;
    [SerializeField]
    GameObject jockeyListSkillObj;
    [SerializeField]
    JockeyObjectSkillItem[] listJockeySkillObj;
    [SerializeField]
    GameObject backgroundShowMoreSkill;
    [SerializeField]
    UILabel lblHorseSaveSkillCount;

    #endregion

    #endregion

    [SerializeField]
    UILabel lblTitleLock;

    [SerializeField]
    GameObject onChooseBackgroundObj;

    [SerializeField]
    GameObject mainInfoObj;

    [SerializeField]
    GameObject badgetNumerJoinRace;
    [SerializeField]
    UILabel lblNumberJoinRace;

    [SerializeField]
    UISprite sprHorseEmotion;

    /// <summary>
    /// Entity shown on this card. Most handlers read it without a null check, so SetHorseSaveData
    /// has to run before the card is pressed or swiped.
    /// </summary>
    public HorseEntity horseSaveData = null;
    /// <summary>
    /// Selection mode given by the owning list. It keeps its default value when only the
    /// one-argument SetHorseSaveData overload is used.
    /// </summary>
    private ListHorseSaveChooseMultiMode flagListHorseSaveCanChooseMulti;

    /// <summary>
    /// Invoked at the end of OnButtonPress for any horse that is not special.
    /// </summary>
    public System.Action<HorseSaveInfoItem> onSelected;

    /// <summary>
    /// Index of the info page that is shown. SwitchHorseSaveInfo cycles it through 0 to 3.
    /// </summary>
    private int currentPageNumberInfo = 0;

    /// <summary>
    /// Set through SetPressForShowHorseSaveInfo. When true, a normal press opens the
    /// HorseInformationDetail scene for this horse.
    /// </summary>
    private bool showHorseInfoFromTournament = false;

    /// <summary>
    /// Reads the selection flag stored on the entity, so the selected state belongs to the entity
    /// rather than to the card object.
    /// </summary>
    public bool IsOnChoose
    {
        get { return horseSaveData.isChooseToSwipe; }
    }

    public int CurrentPageNumberInfo
    {
        get { return currentPageNumberInfo; }
        set { currentPageNumberInfo = value; }
    }

    /// <summary>
    /// Special horses are ignored, and onSelected is skipped for them too. In multi-choose mode a
    /// press toggles selection the same way a swipe does. In other modes the press routes the horse
    /// to the BattleRace views and/or opens the detail scene, then notifies onSelected.
    /// </summary>
    public override void OnButtonPress()
    {
        if (horseSaveData.is_special)
            return;

        if (flagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.MultiChooseMode)
        {
            if (horseSaveData.isChooseToSwipe)
                OnSwipeToUnChoose();
            else
                OnSwipeToChoose();
        }
        else
        {
            // check and send horse save to battlerace
            if (BattleRaceManager.Instance != null &&
                Application.loadedLevelName == "BattleRace" &&
                horseSaveData != null)
            {
                // Only horses that are allowed to join go to the creation or registration views. A
                // mode not listed here sends the horse nowhere, but the tournament id below is
                // still recorded.
                if (horseSaveData.can_join_race)
                {
                    // Clears any single-horse detail selection before the horse is passed to a
                    // race view.
                    DataManager.selectedHorse = null;

                    if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_BATTLE_RACE)
                    {
                        CreateBattleRaceView.Instance.ReceiveHorseJoinBattleData(horseSaveData);
                    }
                    else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE)
                    {
                        // Registering for a battle also stores the horse on the manager, which the
                        // other modes do not do.
                        BattleRaceManager.Instance.horseOnChoose = horseSaveData;
                        ListBattleRaceView.Instance.ReceiveHorseSaveForBattle(horseSaveData);
                    }
                    else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.CREATE_OFFICIAL_RACE)
                    {
                        CreateBattleRaceView.Instance.ReceiveHorseJoinBattleData(horseSaveData);
                    }
                    else if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE)
                    {
                        ListOffcialRaceView.Instances.ReceiveHorseSaveForBattle(horseSaveData);
                    }

                    DataManager.horseSaveTournmentID = horseSaveData.id;
                }

                // This is checked apart from can_join_race, so a locked horse can still be opened
                // in the simple detail view while managing saved horses. It reads the manager's
                // OnChooseModeView, not the top view's OnChooseMode.
                if (BattleRaceManager.Instance.OnChooseModeView == BattleRaceTopView.ON_MODE.HORSE_SAVE_MANAGEMENT)
                {
                    //check and send horse individual infomation to batte race top view
                    DataManager.selectedHorse = horseSaveData;
                    BattleRaceTopView.Instance.OnChooseMode = BattleRaceTopView.ON_MODE.VIEW_HORSE_SAVE_SIMPLE_DETAIL;
                    BattleRaceTopView.Instance.SetHorseInfoSimpleDetail(horseSaveData);
                }
            }

            // Runs after the BattleRace handling, in any scene. These fields tell the detail scene
            // which horse to show and that it was opened before a race.
            if (showHorseInfoFromTournament)
            {
                DataManager.horseSaveBattleID = horseSaveData.id;
                DataManager.showHorseSaveBeforeRace = true;
                DataManager.selectedHorse = null;
                // Becomes true when the press happens in the BattleRace scene; in any other scene
                // it keeps its earlier value.
                DataManager.isFromTournament = Application.loadedLevelName == "BattleRace" || DataManager.isFromTournament;

                ScriptLongLoadingManager.Instance.LoadSceneQuick("HorseInformationDetail");
            }

            // Resets the before-race flag for presses that do not open the detail scene.
            if (!showHorseInfoFromTournament)
                DataManager.showHorseSaveBeforeRace = false;
        }

        if (onSelected != null)
        {
            onSelected(this);
        }
    }

    /// <summary>
    /// Stores the entity and redraws the whole card from it; the selection mode keeps its previous
    /// value.
    /// </summary>
    public void SetHorseSaveData(HorseEntity pHorseSaveData)
    {
        horseSaveData = pHorseSaveData;
        ShowHorseSaveInformation();
    }

    /// <summary>
    /// The mode is set before drawing, because ShowHorseSaveInformation reads it to choose the
    /// selection visuals.
    /// </summary>
    public void SetHorseSaveData(HorseEntity pHorseSaveData, ListHorseSaveChooseMultiMode pFlagListHorseSaveCanChooseMulti)
    {
        flagListHorseSaveCanChooseMulti = pFlagListHorseSaveCanChooseMulti;
        SetHorseSaveData(pHorseSaveData);
    }

    /// <summary>
    /// Shows the lock overlay when the horse cannot join a race, and sets the plain tournament lock
    /// text without inserting a race name.
    /// </summary>
    public void LockHorseInfo()
    {
        lockBG.SetActive(!horseSaveData.can_join_race);

        if (lblTitleLock != null)
        {
            lblTitleLock.text = TextDefine.LABEL_LOCK_ALREADY_JOIN_TOURNAMENT;
        }
    }

    /// <summary>
    /// Redraws every widget from horseSaveData and does nothing when no entity is set. The optional
    /// widgets (lock overlay, lock title, race badge, emotion sprite) are null-checked, so cards
    /// without them still draw.
    /// </summary>
    private void ShowHorseSaveInformation()
    {
        if (horseSaveData == null)
            return;

        if (lockBG != null)
        {
            lockBG.SetActive(!horseSaveData.can_join_race);
        }

        if (lblTitleLock != null)
        {
            // Order of lock reasons: a past entry comes first. Next, for a horse that cannot join,
            // exists_in_battle_race == 1 means a battle and any other nonzero value means a
            // tournament. Everything else gets the not-enough-condition text.
            if (horseSaveData.HasEntryInThePast)
            {
                lblTitleLock.text = TextDefine.LABEL_LOCK_ALREADY_JOIN_IN_THE_PAST;
            }
            else if (horseSaveData.exists_in_battle_race != 0 && !horseSaveData.can_join_race)
            {
                if (horseSaveData.exists_in_battle_race == 1)
                {
                    // The race name fills the placeholder in the format text.
                    lblTitleLock.text = string.Format(TextDefine.LABEL_LOCK_ALREADY_JOIN_BATTLE, horseSaveData.race_name);
                }
                else
                {
                    lblTitleLock.text = string.Format(TextDefine.LABEL_LOCK_ALREADY_JOIN_TOURNAMENT, horseSaveData.race_name);
                }
            }
            else
            {
                lblTitleLock.text = TextDefine.LABEL_LOCK_NOT_ENOUGH_CONDITION;
            }
        }

        // Loads the remote small image when a URL exists. Otherwise the foal or horse photo booth
        // renders a portrait at 167x130.
        if (!string.IsNullOrEmpty(horseSaveData.img_url_small))
        {
            // Clears the previous texture first, so the old horse's image is not left in place
            // while the new one loads.
            horseAvatar.mainTexture = null;
            ModuleHandler.CacheImage.Load(horseAvatar, horseSaveData.img_url_small, 94f, true);
        }
        else
        {
            var managerInstance = horseSaveData.Type == Define.HORSE_TYPE.FOAL ?
                ScriptFoalPhotoBoothManager.Instance : ScriptHorsePhotoBoothManager.Instance;
            managerInstance.SetTargetResolution(new Vector2(167, 130));
            managerInstance.GetPhoto(horseSaveData, horseAvatar);
        }

        lblHorseName.text = horseSaveData.name;
        lblHorseSex.text = horseSaveData.PrintHorseSex;
        lblHorseAge.text = horseSaveData.ageEntities.year.ToString();
        lblHorseDistanceSuitable.text = horseSaveData.print_distance;
        lblHorseFavouriteTactic.text = horseSaveData.print_instantaneousforce;
        lblHorseGrassSuitable.text = horseSaveData.print_turf;
        lblHorseDirtSuitable.text = horseSaveData.print_dirt;


        // Each rank number is used directly as a sprite name: a rankLevel of 5 selects the sprite
        // named "5".
        horseSpeedValue.spriteName = horseSaveData.speed.rankLevel.ToString();
        horseStaminaValue.spriteName = horseSaveData.stamina.rankLevel.ToString();
        horseGutsValue.spriteName = horseSaveData.guts.rankLevel.ToString();
        horsePowerValue.spriteName = horseSaveData.power.rankLevel.ToString();
        horseGateValue.spriteName = horseSaveData.gate.rankLevel.ToString();
        horseTemperValue.spriteName = horseSaveData.temper.rankLevel.ToString();

        Utils.MakePixelPerfect(horseSpeedValue, 40);
        Utils.MakePixelPerfect(horseStaminaValue, 40);
        Utils.MakePixelPerfect(horseGutsValue, 40);
        Utils.MakePixelPerfect(horsePowerValue, 40);
        Utils.MakePixelPerfect(horseGateValue, 40);
        Utils.MakePixelPerfect(horseTemperValue, 40);

        //extend info
        lblWinCount.text = horseSaveData.race_count  + TextDefine.TEXT_All_TIME + horseSaveData.win_count + TextDefine.TEXT_WIN;
        lblGrowthType.text = horseSaveData.print_growth_type;
        lblHairColor.text = horseSaveData.print_color;
        lblFatherName.text = horseSaveData.titi_name;
        lblMotherName.text = horseSaveData.haha_name;
        lblBloodName.text = horseSaveData.bloodname;

        // horse skill
        for (int index = 0; index < listSkillObj.Length; index++)
        {
            // Every slot is reset first, so slots beyond this horse's skill count do not keep
            // skills from earlier data.
            listSkillObj[index].SetSkillDisable();
        }

        for (int index = 0; index < horseSaveData.horseSkills.Count; index++)
        {
            // Skills fill the slots in order from index 0, and the label below shows how many
            // there are.
            listSkillObj[index].SetSkillData(horseSaveData.horseSkills[index], false);
        }
        lblHorseSaveSkillCount.text = horseSaveData.horseSkills.Count.ToString();

        //jockey info
        if (horseSaveData.jockeyEntity != null)
        {
            // The jockey widgets only change when a jockey exists; without one they keep whatever
            // they showed before.
            if(!string.IsNullOrEmpty(horseSaveData.jockeyEntity.img_url))
            {
                ModuleHandler.CacheImage.Load(jockeyAvatar, horseSaveData.jockeyEntity.img_url, 120f, true);
            }

            lblJockeyName.text = horseSaveData.jockeyEntity.name;
            // Shows the jockey's influence value in the suitability label.
            lblHorseSuitable.text = horseSaveData.jockeyEntity.influence.ToString();

            // Shows no data when the jockey has no skill.
            lblJockeySkill.text = horseSaveData.jockeyEntity.jockeySkill.Count > 0 ? horseSaveData.jockeyEntity.jockeySkill[0].name : TextDefine.LABEL_NO_DATA;
            // Shows "-" for the level when the jockey has no skills, to match the no-data name
            // above.
            lblJockeySkillLevel.text = horseSaveData.jockeyEntity.jockeySkill.Count > 0 ? horseSaveData.jockeyEntity.jockeySkill[0].level.ToString() : "-";

            for (int index = 0; index < listJockeySkillObj.Length; index++)
            {
                // Clears every jockey skill row before filling, for the same reason the horse
                // skill slots are reset.
                listJockeySkillObj[index].SetData(string.Empty, string.Empty);
            }

            for (int index = 0; index < horseSaveData.jockeyEntity.jockeySkill.Count; index++)
            {
                listJockeySkillObj[index].SetData(horseSaveData.jockeyEntity.jockeySkill[index].name,
                                                    horseSaveData.jockeyEntity.jockeySkill[index].level.ToString());
            }
            
        }

        // Restores the selection visuals from the entity. A chosen horse slides into the chosen
        // state unless the mode is one-choose. In one-choose mode OnSwipeToUnChoose returns early,
        // so ChangeStateChoose(false) is called directly to force the flag and visuals off.
        if (horseSaveData.isChooseToSwipe && flagListHorseSaveCanChooseMulti != ListHorseSaveChooseMultiMode.OneChooseMode)
        {
            OnSwipeToChoose();
        }
        else
        {
            OnSwipeToUnChoose();

            if (flagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.OneChooseMode)
            {
                ChangeStateChoose(false);
            }
        }


        // The remaining-race badge appears only while the top view is creating or registering for
        // an official race.
        if (badgetNumerJoinRace != null)
            badgetNumerJoinRace.SetActive(BattleRaceTopView.Instance != null &&
                (BattleRaceTopView.Instance.onChooseMode == BattleRaceTopView.ON_MODE.CREATE_OFFICIAL_RACE ||
                BattleRaceTopView.Instance.onChooseMode == BattleRaceTopView.ON_MODE.REGISTER_OFFICIAL_RACE));

        if (lblNumberJoinRace != null)
            lblNumberJoinRace.text = horseSaveData.remain_race.ToString();

        // The horse's face value is mapped to an emotion sprite name by Define.
        if (sprHorseEmotion != null)
            sprHorseEmotion.spriteName =
                Define.GetHorseEmotionSpriteName(horseSaveData.face);
    }
    /// <summary>
    /// Special horses return before the base long-press handling runs. A racing save horse that can
    /// join, long-pressed in register-battle mode in the BattleRace scene, becomes the selected
    /// horse and triggers the manager's press event.
    /// </summary>
    protected override void OnLongPress()
    {
        if (horseSaveData.is_special)
            return;

        base.OnLongPress();

        // check and send horse save to battlerace
        if (horseSaveData.Type == Define.HORSE_TYPE.RACING_HORSE_SAVE &&
            null != BattleRaceTopView.Instance &&
            Application.loadedLevelName == "BattleRace" &&
            BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE &&
            horseSaveData.can_join_race)
        {
            DataManager.selectedHorse = horseSaveData;
            BattleRaceManager.Instance.horseOnChoose = horseSaveData;

            //Dispatch event
            BattleRaceManager.Instance.OnPressHorseBattleRaceItem();
        }
    }

    /// <summary>
    /// Moves to the next page. Trace: 0→1 moves to y 150, and 1→2 moves to y 300. At 2→3 the info
    /// page stays put and the jockey skill list slides up instead. At 3→4 the detail is hidden, the
    /// index wraps to 0 and the page returns to y 0.
    /// </summary>
    public void SwitchHorseSaveInfo()
    {
        currentPageNumberInfo++;
        SwitchJockeySkillInfo(currentPageNumberInfo == 3);

        if (currentPageNumberInfo > 3)
            currentPageNumberInfo = 0;

        if (currentPageNumberInfo < 3)
        {
            iTween.MoveTo(horseInfoPageObj,
                    iTween.Hash("y", RANGE_BETWEEN_RACE_PAGE_INFO * currentPageNumberInfo, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
        }
    }

    /// <summary>
    /// Jumps straight to a page, for example pageIndex 2 moves to y 300. It leaves the jockey skill
    /// detail as it is.
    /// </summary>
    public void SwitchInfoByPage(int pageIndex)
    {
        currentPageNumberInfo = pageIndex;
        iTween.MoveTo(horseInfoPageObj,
                iTween.Hash("y", RANGE_BETWEEN_RACE_PAGE_INFO * currentPageNumberInfo, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
    }

    /// <summary>
    /// The background is shown before the list slides in. On the way back it is hidden as soon as
    /// the slide starts, not when it finishes.
    /// </summary>
    private void SwitchJockeySkillInfo(bool showDetail)
    {
        if (showDetail)
        {
            backgroundShowMoreSkill.SetActive(true);
            iTween.MoveTo(jockeyListSkillObj,
                iTween.Hash("y", RANGE_BETWEEN_RACE_JOCKEY_SKILL_PAGE_INFO, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
        }
        else
        {
            iTween.MoveTo(jockeyListSkillObj,
                iTween.Hash("y", 0, "islocal", true, "time", 0.5f, "looptype", "none", "easetype", "spring"));
            backgroundShowMoreSkill.SetActive(false);
        }
    }

    /// <summary>
    /// Selects the card, except in one-choose mode or for special horses. In the BattleRace scene,
    /// a horse that can join is also registered with the card list manager.
    /// </summary>
    public void OnSwipeToChoose()
    {
        if (flagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.OneChooseMode || horseSaveData.is_special)
            return;

        ChangeStateChoose(true);

        // check and send horse save to battlerace
        if (BattleRaceManager.Instance != null &&
            Application.loadedLevelName == "BattleRace" &&
            horseSaveData != null &&
            horseSaveData.can_join_race)
        {
            DataManager.selectedHorse = null;

            if (null != ListCardHorseObjectManager.Instance)
                ListCardHorseObjectManager.Instance.OnReceiveHorseSaveOnChoose(this, horseSaveData);
        }
    }

    /// <summary>
    /// Counterpart of OnSwipeToChoose: it deselects the card and removes a horse that can join from
    /// the card list manager.
    /// </summary>
    public void OnSwipeToUnChoose()
    {
        if (flagListHorseSaveCanChooseMulti == ListHorseSaveChooseMultiMode.OneChooseMode || horseSaveData.is_special)
            return;

        ChangeStateChoose(false);

        // check and send horse save to battlerace
        if (BattleRaceManager.Instance != null &&
            Application.loadedLevelName == "BattleRace" &&
            horseSaveData != null &&
            horseSaveData.can_join_race)
        {
            DataManager.selectedHorse = null;

            if (null != ListCardHorseObjectManager.Instance)
                ListCardHorseObjectManager.Instance.OnRemoveHorseSaveOnChoose(horseSaveData);
        }
    }

    /// <summary>
    /// Writes the flag first, then slides the main info 40 units right when chosen or back to 0,
    /// and toggles the highlight. It does no mode checks, so callers use it to force the state.
    /// </summary>
    public void ChangeStateChoose(bool pIsChoose)
    {
        horseSaveData.isChooseToSwipe = pIsChoose;

        float posX = horseSaveData.isChooseToSwipe ? 40 : 0;

        if (mainInfoObj != null)
        {
            iTween.MoveTo(mainInfoObj,
                    iTween.Hash("x", posX, "islocal", true, "time", 0.5, "looptype", "none", "easetype", "spring"));
        }

        if (onChooseBackgroundObj != null)
        {
            onChooseBackgroundObj.SetActive(horseSaveData.isChooseToSwipe);
        }
    }

    /// <summary>
    /// Decides whether a normal press opens the horse detail scene.
    /// </summary>
    public void SetPressForShowHorseSaveInfo(bool isShow)
    {
        showHorseInfoFromTournament = isShow;
    }
}
