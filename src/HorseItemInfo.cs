/*
 * One clickable row in a race's entrant list. CreateJoinRaceItem instantiates the row prefab under
 * a parent, and SetDataItem stores the horse, index and entrant count, binds the click and calls
 * Display. SetData stores the same fields but does not display. Display draws the stripe
 * background and gate colours, tints and marks the player's own horse or a boss, and fills sex,
 * colour, handicap, popularity rank, five predictions and the tactic and emotion icons. Clicking
 * opens the card view only for boss entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HorseItemInfo : GUIButton
{

    [SerializeField]
    private UISprite rankObj;
    [SerializeField]
    private UISprite horseEmotion;//馬の気持ちアイコン
    [SerializeField]
    private UILabel lblPosition;//枠番
    [SerializeField]
    private UILabel lblHorseName;//馬の名前
    [SerializeField]
    private UILabel lblHorseGender;//性別
    [SerializeField]
    private UILabel lblHorseColor;//色
    [SerializeField]
    private UILabel lblHorseLoaf;//斤量
    [SerializeField]
    private UILabel lblRank;//順位
    [SerializeField]
    private List<UILabel> listYosou;
    private HorseEntity data;
    protected bool isFromBattleView = false;
    protected int index = 0;
    protected int countHorse = 0;
    protected int tactic = 0;
    [SerializeField]private List<UISprite> listTactics; 
    [SerializeField] private List<UISprite> EmotionStatus;
    [SerializeField]
    private UISprite spriteBackground;
    [SerializeField]
    private UISprite bossIcon;
    [SerializeField]
    private UISprite friendIcon;
    [SerializeField]
    private UISprite youIcon;

    public void Display()
    {
        // Even indices get light gray and odd ones white. RaceInfoManager_New passes 1-based
        // indices, so its first row is white. The own-horse and boss checks below can override
        // this colour.
        if (index % 2 == 0)
            spriteBackground.color = new Color (0.933f, 0.933f, 0.933f);
        else
            spriteBackground.color = Color.white;

        this.lblPosition.text = this.index + "";
        this.lblHorseName.text = this.data.name + "";

        // The colour set here is always replaced by the gate-colour check further down, which
        // assigns it in both branches.
        if (index == 2 || index == 3 || index == 4 || index == 6)
        {
            lblPosition.color = Utils.GetColorByFrame(0);
        }
        else
        {
            lblPosition.color = Utils.GetColorByFrame(1);
        }

        // The own horse is checked first, so a boss that is also the selected horse shows only the
        // "you" icon and blue tint.
        if (this.data.horse_id == DataManager.selectedHorse.horse_id)
        {
            spriteBackground.color = new Color(0.808f, 0.875f, 0.992f,1.0f);
            youIcon.gameObject.SetActive(true);
        }
        else if (this.data.boss == 1)
        {
            spriteBackground.color = new Color(0.945f, 0.765f, 0.765f,1.0f);
            bossIcon.gameObject.SetActive(true);
        }

        // Sex values other than male or female leave the gender label unchanged.
        if (this.data.sex == Define.HorseSex.MALE)//性別が2牡
        {
            lblHorseGender.text = TextDefine.LABEL_MALE;
        }

        if (this.data.sex == Define.HorseSex.FEMALE)//性別が1牝
        {
            lblHorseGender.text = TextDefine.LABEL_FEMALE;
        }

        this.lblHorseColor.text = this.data.color_mask;
        this.lblHorseLoaf.text = this.data.handicap + "";

        this.lblRank.text = this.index + "";
        this.lblRank.text = this.data.popularity_rank.ToString();
        // The gate colour depends on the index and the entrant count. If it equals frame colour 1,
        // 2, 3 or 5, the position label uses frame colour 0; otherwise it uses frame colour 1.
        rankObj.color = Utils.GetColorByGate(this.index, this.countHorse);
        if (rankObj.color == GameManager.frameColors[1] || rankObj.color == GameManager.frameColors[2] || rankObj.color == GameManager.frameColors[3] || rankObj.color == GameManager.frameColors[5])
        {
            this.lblPosition.color = Utils.GetColorByFrame(0);
        }
        else
        {
            this.lblPosition.color = Utils.GetColorByFrame(1);
        }


        // Exactly five predictions are copied, so both the label list and data.listYosou need at
        // least five entries.
        for(int i = 0; i < 5; i++)
        {
            this.listYosou[i].text = this.data.listYosou[i];
        }
        this.SetTacrics(this.data.best_tactic);
        this.SetEmontion(this.data.face);
    }

    public static void CreateJoinRaceItem( Transform parent,int ix, HorseEntity  horseData, int Hcount)
    {
        // Loads the prefab on every call, parents the new row under the given transform at z = -1
        // with unit scale, and then fills it.
        GameObject obj = (GameObject)GameObject.Instantiate(ResourcesManager.Load("Prefabs/RaceInfo/HorseJoinRaceInfo2"));
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        obj.transform.localScale = Vector3.one;
        HorseItemInfo manager = obj.GetComponent<HorseItemInfo>();
        manager.SetDataItem(ix,horseData,Hcount);
    }

    public void SetDataItem( int ix, HorseEntity  horseData, int hCount)
    {
        this.data = horseData;
        this.countHorse = hCount;
        this.index = ix;
        this.SetOnclick(new System.Action(ShowHorseDetail));
        this.Display();
    }

    /// <summary>
    /// Unlike SetDataItem, this stores the fields and click handler without calling Display, so the
    /// row stays unfilled until Display is called.
    /// </summary>
    public void SetData(int pIndex, DataRow pData, int pCountHorse , Texture faceSprite , bool pIsFromBattleView)
    {
        this.data = (HorseEntity)pData;
        this.index = pIndex;
        this.countHorse = pCountHorse;
        this.SetOnclick(new System.Action(ShowHorseDetail));
        this.isFromBattleView = pIsFromBattleView;
    }

    public void SetOnclick(System.Action callback)
    {
        this.onClick = callback;
    }

    private void ShowHorseDetail()
    {
            //馬が自分で一番後ろに追加した場合は、識別がめんどっちいので、
            //IFすることに決定
            if(data.boss != 0)
                CardSimpleViewGacha.Instance.RequestServerByHorseId(data.card_id, data.user_card_id, DataManager.loginUserInfo.id);
    }

    /// <summary>
    /// Clamps the tactic into 1..4 and uses it as a 1-based index: 7 becomes 4 and shows
    /// listTactics[3], and 0 becomes 1 and shows listTactics[0]. It only activates; other tactic
    /// icons keep their state.
    /// </summary>
    public void SetTacrics(int tatic)
    {
        if(tatic > 4)
        {
            tatic = 4;
        }
        else if(tatic == 0)
        {
            tatic = 1;
        }
        listTactics[tatic - 1].gameObject.SetActive(true);
    }

    public void SetEmontion(int emotion)
    {
        // The emotion value is used directly as a zero-based index into EmotionStatus.
        EmotionStatus[emotion].gameObject.SetActive(true);
    }
}
