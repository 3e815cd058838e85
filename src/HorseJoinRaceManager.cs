/*
 * Fills one row of a race entry list for a horse and handles taps on it. SetData must run first:
 * it stores the HorseEntity, row index, field size and battle-view flag and wires the click
 * handlers. Display then reads those fields to set labels, background tint, icons and gate
 * colours, picking its layout by isFromBattleView and the shared DataManager.isFromBattle flag.
 * For the player's own horse, ChooseTactic opens a chooser, and ReceiveTactic records the chosen
 * tactic in DataManager.onChooseTactic and PlayerPrefs and shows the matching sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HorseJoinRaceManager : GUIButton
{
    private const string MINE_SPRITE_NAME = "icon_Mine";
    private const string FRIEND_SPRITE_NAME = "icon_FriendOwner";
    private const string OTHER_SPRITE_NAME = "icon_OtherOwner";

    /// <summary>
    /// NGUI markup: {0} becomes the owner name wrapped in a colour tag; these formats are used only
    /// when DataManager.isFromBattle is set.
    /// </summary>
    private const string OWNER_NAME_COLOR = "[c][0D4FBD]{0}[/c]";
    private const string FRIEND_NAME_COLOR = "[c][077B7C]{0}[/c]";
    private const string ACTIVE_USER_NAME_COLOR = "[c][42250F]{0}[/c]";


    public UISprite backgroundSprite;
    public UISprite rankObj;
    public UITexture horseEmotion;

    public UILabel lblPosition, lblHorseName, lblHorseGender, lblHorseColor, lblHorseLoaf;
    public UILabel lblRank, lblLoafTail;
    public List<UILabel> listYosou;
    public List<UISprite> listTacticsSprite;
    public List<GameObject> listTacticsLabel;
    [SerializeField]
    private GameObject selectIconObj;
    public GUIButton tacticBtn;
    public GameObject chooseTacticObj;

    public UISprite bossIcon;
    public UISprite youIcon;
    public UISprite backgroundOfTactic;
    public GameObject emptyBackground;
    [SerializeField]
    private UILabel lblOwnerName;
    [SerializeField]
    private UISprite userKindSprite;

    [SerializeField]
    private UILabel lblHorseNameInBattleRace;
    [SerializeField]
    private GameObject friendBattleIcon;
    [SerializeField]
    private GameObject ownerBattleIcon;

    public bool isRaceDetailView = false;
    HorseEntity horseData;
    protected bool isFromBattleView = false;
    /// <summary>
    /// index is the number shown in lblPosition and drives the alternating tint; tactic is the
    /// selected index into listTacticsSprite.
    /// </summary>
    protected int index, countHorse, tactic = 0;
    private int bestTactic = 0;
    

    public override void Display()
    {
        // The race detail view hides the position, rank badge, rank label and face texture instead
        // of filling them.
        if (!isRaceDetailView)
        {
            lblPosition.text = index.ToString();
            lblRank.text = horseData.popularity_rank.ToString();
        }
        else
        {
            lblPosition.gameObject.SetActive(false);
            rankObj.gameObject.SetActive(false);
            lblRank.gameObject.SetActive(false);
            horseEmotion.gameObject.SetActive(false);
        }

        if (!isFromBattleView)
        {
            // A horse_id of 0 skips all name, icon and tint setup in this layout.
            if (horseData.horse_id != 0)
            {
                // Even rows are white and odd rows light grey; a later tint for own or boss horses
                // overrides this.
                if (index % 2 == 0){
                    backgroundSprite.color = new Color(1f, 1f, 1f, 1f);
                }
                else
                {
                    backgroundSprite.color = new Color(0.933f, 0.933f, 0.933f, 1f);
                }

                if (!DataManager.isFromBattle)
                {
                    // The player's own horse gets a blue tint, the tactic background and moved
                    // widgets; the tactic sprites move relative to where they are now, unlike the
                    // absolute positions set for the other widgets.
                    if (horseData.horse_id == DataManager.selectedHorse.horse_id)
                    {
                        lblHorseName.text = horseData.name;
                        youIcon.gameObject.SetActive(true);
                        backgroundSprite.color = new Color(0.808f, 0.875f, 0.992f, 1f);
                        backgroundOfTactic.gameObject.SetActive(true);
                        emptyBackground.transform.localPosition = new Vector3(-21, 5, 0f);

                        for (int i = 0; i < listTacticsSprite.Count; i++)
                        {
                            listTacticsSprite[i].transform.localPosition += new Vector3(0, 5, 0f);
                        }
                        tacticBtn.transform.localPosition = new Vector3(-73, -22, 0f);
                    }
                    else
                    {
                        youIcon.gameObject.SetActive(false);
                        if (horseData.boss == 1){
                            bossIcon.gameObject.SetActive(true);
                            backgroundSprite.color = new Color(0.945f, 0.765f, 0.765f, 1f);
                            lblHorseName.text = horseData.name;
                        }else{
                            bossIcon.gameObject.SetActive(false);
                            lblHorseName.text = horseData.name;
                        }
                    }
                }
                else
                {
                    bossIcon.gameObject.SetActive(false);
                    lblHorseName.text = horseData.name;
                }
            }
        }
        else
        {
            // Same alternating tint as above, but the name goes into lblHorseNameInBattleRace
            // instead of lblHorseName.
            if (index % 2 == 0)
            {
                backgroundSprite.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                backgroundSprite.color = new Color(0.933f, 0.933f, 0.933f, 1f);
            }

            lblHorseNameInBattleRace.gameObject.SetActive(true);
            lblHorseName.gameObject.SetActive(false);
            lblHorseNameInBattleRace.text = horseData.name;

            // Own horses show the owner icon when DataManager.isFromBattle is set and the you icon
            // otherwise; friends get a green tint, and other horses keep the alternating tint.
            if (horseData.is_my_horse)
            {
                if (DataManager.isFromBattle)
                {
                    ownerBattleIcon.SetActive(true);
                }
                else
                {
                    youIcon.gameObject.SetActive(true);
                }
                backgroundSprite.color = new Color(0.808f, 0.875f, 0.992f, 1f);
                this.userKindSprite.gameObject.SetActive(true);
                this.userKindSprite.spriteName = MINE_SPRITE_NAME;
            }
            else if (horseData.is_friend)
            {
                friendBattleIcon.SetActive(true);
                backgroundSprite.color = new Color(0.835f, 0.913f, 0.819f, 1f);
                this.userKindSprite.gameObject.SetActive(true);
                this.userKindSprite.spriteName = FRIEND_SPRITE_NAME;
            }
        }

        // Owner names are coloured only when DataManager.isFromBattle is set; the "other" case
        // also shows OTHER_SPRITE_NAME. With no user name, the user-kind sprite is hidden, which
        // overrides any earlier activation.
        if (!String.IsNullOrEmpty(horseData.user_name))
        {
            lblOwnerName.text = horseData.user_name;
            if (DataManager.isFromBattle)
            {
                if (horseData.is_my_horse)
                {
                    lblOwnerName.text = string.Format(OWNER_NAME_COLOR, horseData.user_name);
                }
                else if (horseData.is_friend)
                {
                    lblOwnerName.text = string.Format(FRIEND_NAME_COLOR, horseData.user_name);
                }
                else
                {
                    this.userKindSprite.gameObject.SetActive(true);
                    this.userKindSprite.spriteName = OTHER_SPRITE_NAME;
                    lblOwnerName.text = string.Format(ACTIVE_USER_NAME_COLOR, horseData.user_name);
                }
            }
        }
        else
        {
            this.userKindSprite.gameObject.SetActive(false);
        }

        // sex 1 is labelled female, and any other value male.
        if (horseData.sex == 1)
        {
            lblHorseGender.text = TextDefine.LABEL_FEMALE;
        }
        else
        {
            lblHorseGender.text = TextDefine.LABEL_MALE;
        }

        if (DataManager.isFromBattle)//nếu là trong trận đua
        {
            string colorSex = "[c][E14567]";

            // The age year is appended in a colour chosen by sex: 2 gets one colour, and every
            // other value gets the default.
            if (horseData.sex == 2)
            {
                colorSex = "[c][2D95EE]";
            }

            if (horseData.ageEntities != null){
                lblHorseGender.text += colorSex + horseData.ageEntities.year + "[-][/c]";
            }
        }

        lblHorseColor.text = horseData.color_mask;
        lblHorseLoaf.text = horseData.handicap + "";

        int gateNo = horseData.gate_no;
        // The gate badge colour comes from the gate number and field size; if it equals frame
        // colour 1, 2, 3 or 5, the position number uses frame colour 0, and otherwise frame colour
        // 1.
        rankObj.color = Utils.GetColorByGate(gateNo, countHorse);
        if (rankObj.color == GameManager.frameColors[1] ||
            rankObj.color == GameManager.frameColors[2] ||
            rankObj.color == GameManager.frameColors[3] ||
            rankObj.color == GameManager.frameColors[5])
        {
            lblPosition.color = Utils.GetColorByFrame(0);
        }
        else
        {
            lblPosition.color = Utils.GetColorByFrame(1);
        }

        // Needs listYosou to have at least as many labels as the horse has entries; any extra
        // labels keep their previous text.
        for (int i = 0; i < horseData.listYosou.Count; i++)
        {
            listYosou[i].text = horseData.listYosou[i];
        }

        if (!isFromBattleView)
        {
        }
        else
        {
            // In the battle view, the player's own horse's tactic becomes the shared
            // DataManager.onChooseTactic each time its row is shown.
            if (horseData.is_my_horse)
            {
                DataManager.onChooseTactic = this.tactic;
            }
        }
    }

    public void SetData(int pIndex, DataRow pData, int pCountHorse, Texture faceSprite, bool pIsFromBattleView)
    {
        horseData = (HorseEntity)pData;
        index = pIndex;
        countHorse = pCountHorse;
        horseEmotion.mainTexture = faceSprite;
        isFromBattleView = pIsFromBattleView;
        // The tactic button opens the chooser only if DataManager.isFromBattle was false when
        // SetData ran.
        if (!DataManager.isFromBattle)
        {
            tacticBtn.onClick = ChooseTactic;
        }

        if (!isFromBattleView)
        {
            // Outside the battle view, only boss horses are clickable; for other horses the
            // UIWidget component is destroyed.
            if (horseData.boss != 0)
            {
                SetOnclick(ShowHorseDetail);
            }
            else
            {
                if (GetComponent<UIWidget>() != null)
                {
                    Destroy(GetComponent<UIWidget>());
                }
            }
        }
        else
        {
            if (isFromBattleView || DataManager.isFromTournament)
            {
                // In the battle view, rows with an owner name open the saved-horse detail; Type
                // and id are overwritten on the entity itself before it is handed over.
                if (!string.IsNullOrEmpty(horseData.user_name))
                {
                    horseData.Type = Define.HORSE_TYPE.RACING_HORSE_SAVE;
                    horseData.id = horseData.horse_id;
                    SetOnclick(ShowHorseSaveDetail);
                }
            }
        }

        // The name joins a fixed item prefix with horse_id, so rows get distinct names as long as
        // their horse ids differ.
        ButtonNameCustom buttonNameCustom = NGUITools.AddMissingComponent<ButtonNameCustom>(gameObject);
        buttonNameCustom.SetNameWithIDItemList(TextDefine.EventItemNaming.horseJoinRaceItem + horseData.horse_id);
    }

    public void SetOnclick(Action callback)
    {
        onClick = callback;
    }

    private void ShowHorseDetail()
    {
        if (horseData.boss != 0)
        {
            CardSimpleViewGacha.Instance.RequestServerByHorseId(horseData.card_id, horseData.user_card_id, DataManager.loginUserInfo.id);
        }
    }

    private void ShowHorseSaveDetail()
    {
        // Sets all three DataManager fields before the detail scene starts loading.
        DataManager.selectedHorse = horseData;
        DataManager.showHorseSaveBeforeRace = true;
        DataManager.selectedHorseFromBattle = horseData;
        ScriptLongLoadingManager.Instance.LoadSceneQuick("HorseInformationDetail");
    }

    public void SetOnChooseTactic(int pTactic)
    {
        // A tactic of 4 is shown and recorded as tactic 1, while bestTactic and tactic still hold
        // 4; DataManager.onChooseTactic changes only for the player's selected horse.
        bestTactic = pTactic;
        tactic = bestTactic;
        if (bestTactic != 4)
        {
            SetActiveWithSprite(bestTactic);
            if (horseData.horse_id == DataManager.selectedHorse.horse_id)
            {
                DataManager.onChooseTactic = tactic;
            }
        }
        else
        {
            SetActiveWithSprite(1);
            if (horseData.horse_id == DataManager.selectedHorse.horse_id)
            {
                DataManager.onChooseTactic = 1;
            }
        }
    }

    void SetActiveWithSprite(int i)
    {
        // Needs listTacticsSprite to have at least four entries and i to be in 0..3, otherwise the
        // indexing throws.
        listTacticsSprite[i].gameObject.SetActive(true);
        for (int j = 0; j < 4; j++)
        {
            if(j != i)
            {
                listTacticsSprite[j].gameObject.SetActive(false);
            }
        }
    }

    private void ChooseTactic()
    {
        if (horseData.horse_id == DataManager.selectedHorse.horse_id)
        {
            // Each tween plays forward and is then rewound with ResetToBeginning, so every opening
            // animates from its start.
            chooseTacticObj.GetComponent<TweenScale>().PlayForward();
            chooseTacticObj.GetComponent<TweenScale>().ResetToBeginning();
            chooseTacticObj.GetComponent<ChooseTacticManager>().SetData(this, tactic, horseData);

            chooseTacticObj.GetComponent<ChooseTacticManager>().backgroundBtn.GetComponent<TweenAlpha>().PlayForward();
            chooseTacticObj.GetComponent<ChooseTacticManager>().backgroundBtn.GetComponent<TweenAlpha>().ResetToBeginning();
            chooseTacticObj.SetActive(true);
            ShowSelectIcon(false);

            ModuleHandler.API.RecommendText.GetRecommendTextBeforeRaceTactics(
                DataManager.selectedHorse.horse_id,
                DataManager.raceID,
                OnGetRecommendTextData
                );
        }
    }

    public void ReceiveTactic(int pTactic)
    {
        Debug.Log("tatic choose = "+ pTactic);
        tactic = pTactic;
        DataManager.onChooseTactic = tactic;
        // The key uses the selected horse's id rather than this row's horse_id; these match
        // because ChooseTactic opens the chooser only for that horse.
        PlayerPrefs.SetInt("HORSE_" + DataManager.selectedHorse.horse_id, DataManager.onChooseTactic);
        PlayerPrefs.Save();
        SetActiveWithSprite(tactic);
    }

    public void ActiveButtonChooseTactic(bool isActive)
    {
        tacticBtn.gameObject.SetActive(isActive);
    }

    public void ShowSelectIcon(bool isActive)
    {
        selectIconObj.SetActive(isActive);
    }

    void OnGetRecommendTextData(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
        }
    }
}
