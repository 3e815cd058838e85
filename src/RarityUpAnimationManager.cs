/*
 * Plays the rarity-upgrade result popup. It fires an Animator trigger chosen by the star count
 * before the upgrade. It fills the rarity backgrounds, icons, name, message and horse images from
 * DataManager.horseDataBefore and horseDataAfter. Stats are shown at their old values and move to
 * the new ones after 4 seconds, and the close button appears after 7 seconds. The component is
 * reached through the lazily created Instance. Closing goes through OnCloseEffect, which reloads
 * data or changes scene depending on DataManager flags, unless SetOnClick has switched the popup
 * to gacha mode, where the caller's actions run instead.
 */
using System.Collections;
using System.Collections.Generic;
using FENVELIX.WelleVik.Modules;
using UnityEngine;

public class RarityUpAnimationManager : MonoBehaviour {
    /// <summary>
    /// Triggers for rankup_star 1 and 2; any other star value fires no trigger.
    /// </summary>
    const string TRIGGER_COUNT0 = "rarity_up_count0";
    const string TRIGGER_COUNT1 = "rarity_up_count1";

    [SerializeField]
    private Animator rarityUpAnimationController;

    [SerializeField]
    private UITexture horseRarityBgBefore;

    [SerializeField]
    private UITexture horseRarityBgAfter;

    [SerializeField]
    private UILabel horseName;

    [SerializeField]
    private UISprite horseRarityIconBefore;

    [SerializeField]
    private UISprite horseRarityIconAfter;

    [SerializeField]
    private UITexture[] horseImageArr;

    [SerializeField]
    private StatsBarController statsBars;

    [SerializeField]
    private UILabel messageResult;

    [SerializeField]
    private GUIButton btnClose;
    /// <summary>
    /// Set only by SetOnClick. It must be called before Start runs for Start to skip its own
    /// material list and close wiring.
    /// </summary>
    private bool isRarityUpInGacha;
    /// <summary>
    /// Material horses whose images replace the placeholder slots in SetHorseInfo.
    /// </summary>
    private List<HorseEntity> listMaterialOnChoose = new List<HorseEntity>();

    private BlockFingerGestures blockFinger;
    /// <summary>
    /// Invoked only on the gacha-mode double-tap path in OnTapClose.
    /// </summary>
    private System.Action onCloseEffect;

    /// <summary>
    /// Outside gacha mode, takes the material list from the upgrade screen when one exists and
    /// wires the close button to OnCloseEffect.
    /// </summary>
    void Start() {
        if (!isRarityUpInGacha) {
            if (null != RarityUpgradeManager.Instance && RarityUpgradeManager.Instance.GetListHorseMaterial != null) {
                listMaterialOnChoose = RarityUpgradeManager.Instance.GetListHorseMaterial;
            }
            btnClose.onClick = OnCloseEffect;
        }
        StartAnimation();
    }

    /// <summary>
    /// アニメーション開始
    /// </summary>
    public void StartAnimation() {
        // Fetches the gesture blocker on this object and unblocks input while the animation plays;
        // the close button stays hidden until DelayShowButton shows it.
        blockFinger = BlockFingerGestures.Get(
            gameObject,
            false
        );
        blockFinger.SetBlock(false);
        btnClose.gameObject.SetActive(false);
        if (DataManager.horseDataBefore.rankup_star == 1) {
            rarityUpAnimationController.SetTrigger(TRIGGER_COUNT0);
        } else if (DataManager.horseDataBefore.rankup_star == 2) {
            rarityUpAnimationController.SetTrigger(TRIGGER_COUNT1);
        }
        SetHorseInfo();
        // Both coroutines start on the same frame, so the stat change lands at 4 s and the close
        // button appears at 7 s after StartAnimation.
        StartCoroutine(DelayParamUp());
        StartCoroutine(DelayShowButton());
    }

    void OnEnable() {
        // A double tap anywhere closes the popup; the handler is attached only while the object is
        // enabled.
        FingerGestures.OnDoubleTap += OnTapClose;
    }

    void OnDisable() {
        FingerGestures.OnDoubleTap -= OnTapClose;
    }

    IEnumerator DelayParamUp() {
        SetParamStart();
        yield return new WaitForSeconds(4f);
        SetParamUp();
    }

    IEnumerator DelayShowButton() {
        yield return new WaitForSeconds(7f);
        btnClose.gameObject.SetActive(true);
        // Tints the revealed close button after enabling it.
        btnClose.GetComponent<UISprite>().color = new Color(0.8f, 1f, 1f, 1f);
    }

    public static RarityUpAnimationManager instance;
    public static RarityUpAnimationManager Instance {
        get {
            // Reuses a cached instance. Otherwise it looks for an existing object by name, and
            // only when none exists loads the prefab under UIRoot with unit scale and zero
            // position.
            if (instance == null) {
                //インスタンスを生成。
                GameObject go = GameObject.Find("RarityUp_AnimationObj");
                if (go == null) {
                    go = Instantiate(ResourcesManager.Load("Prefabs/IncreaseCompounding/RarityUp_AnimationObj", true)) as GameObject;
                    go.name = "RarityUp_AnimationObj";
                    go.transform.parent = UIRoot.Instance.transform;
                    go.transform.localScale = new Vector3(1f, 1f, 1f);
                    go.transform.localPosition = Vector3.zero;
                }
                instance = go.GetComponent<RarityUpAnimationManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Activating the object lets Start run on its first activation. If the pre-upgrade screen is
    /// visible, it is hidden together with the swipe button, AfterUpgrade is called and the
    /// selected horse is marked as changed by rarity.
    /// </summary>
    public void ShowEffectRarityUpgrade() {
        //回転演出を表示する。
        gameObject.SetActive(true);

        //レアリティの回転前演出を表示していれば、非表示にする。
        if (RarityUpgradeManager.Instance != null && RarityUpgradeManager.Instance.gameObject.activeInHierarchy) {
            RarityUpgradeManager.Instance.gameObject.SetActive(false);
            ListCarryHorseManager.Instance.GetSwipeAllInfoButton.gameObject.SetActive(false);
            RarityUpgradeManager.Instance.AfterUpgrade();
            DataManager.selectedHorse.itemOnChange = HorseEntity.ITEM_USE_CHANGE.RARITY;
        }
    }

    void SetHorseInfo() {
        // rarity is 1-based: rarity 1 reads Define.rankArr[0] to build the background texture
        // path.
        horseRarityBgBefore.mainTexture = ResourcesManager.Load("Textures/BackGround/bg_rare_" + Define.rankArr[DataManager.horseDataBefore.rarity - 1]) as Texture;
        horseRarityBgAfter.mainTexture = ResourcesManager.Load("Textures/BackGround/bg_rare_" + Define.rankArr[DataManager.horseDataAfter.rarity - 1]) as Texture;
        // Normal cards with rarity below 2 get one result message and those at 2 or above another;
        // any other card type gets the breeding-only message.
        if (DataManager.horseDataBefore.CardType == Define.CARD_TYPE.NORMAL) {
            if (DataManager.horseDataBefore.rarity < 2) {
                messageResult.text = TextDefine.MESSAGE_RARITY_UP_RESULT_UNDER_N;
            } else {
                messageResult.text = TextDefine.MESSAGE_RARITY_UP_RESULT_OVER_R;
            }
        } else {
            messageResult.text = TextDefine.MESSAGE_RARITY_UP_RESULT_BREEDING_ONLY;
        }

        horseName.text = DataManager.horseDataBefore.name;
        horseRarityIconBefore.spriteName = DataManager.horseDataBefore.RankSprite;
        horseRarityIconAfter.spriteName = DataManager.horseDataAfter.RankSprite;
        horseRarityIconBefore.MakePixelPerfect();
        horseRarityIconAfter.MakePixelPerfect();
        // Default images: slot 0 shows the horse after the upgrade, and slots 1 and 2 show it
        // before.
        LoadImageTexture(horseImageArr[0], DataManager.horseDataAfter.img_url);
        LoadImageTexture(horseImageArr[1], DataManager.horseDataBefore.img_url);
        LoadImageTexture(horseImageArr[2], DataManager.horseDataBefore.img_url);

        // Applies only on a visible upgrade screen that uses material horses rather than an item.
        // One star needs at least one material and fills slots 1 to 3 with the first. Two stars
        // needs at least four materials: slots 1 to 3 get the first, and slots 4 to 6 get the
        // second to fourth. horseImageArr therefore needs seven entries for the two-star case.
        if (RarityUpgradeManager.Instance != null && RarityUpgradeManager.Instance.gameObject.activeInHierarchy && !RarityUpgradeManager.Instance.IsUseItemForHorseBase && null != listMaterialOnChoose) {
            if (listMaterialOnChoose.Count > 0 && DataManager.horseDataBefore.rankup_star == 1) {
                LoadImageTexture(horseImageArr[1], listMaterialOnChoose[0].img_url);
                LoadImageTexture(horseImageArr[2], listMaterialOnChoose[0].img_url);
                LoadImageTexture(horseImageArr[3], listMaterialOnChoose[0].img_url);

            } else if (listMaterialOnChoose.Count > 3 && DataManager.horseDataBefore.rankup_star == 2) {
                LoadImageTexture(horseImageArr[1], listMaterialOnChoose[0].img_url);
                LoadImageTexture(horseImageArr[2], listMaterialOnChoose[0].img_url);
                LoadImageTexture(horseImageArr[3], listMaterialOnChoose[0].img_url);
                LoadImageTexture(horseImageArr[4], listMaterialOnChoose[1].img_url);

                LoadImageTexture(horseImageArr[5], listMaterialOnChoose[2].img_url);
                LoadImageTexture(horseImageArr[6], listMaterialOnChoose[3].img_url);
            }
        }

    }

    /// <summary>
    /// Each bar index from 0 to 6 gets the new value followed by the old one, in the same stat
    /// order as SetParamStart.
    /// </summary>
    void SetParamUp() {
        statsBars.SetValue(0, DataManager.horseDataAfter.speed, DataManager.horseDataBefore.speed);
        statsBars.SetValue(1, DataManager.horseDataAfter.stamina, DataManager.horseDataBefore.stamina);
        statsBars.SetValue(2, DataManager.horseDataAfter.guts, DataManager.horseDataBefore.guts);
        statsBars.SetValue(3, DataManager.horseDataAfter.power, DataManager.horseDataBefore.power);
        statsBars.SetValue(4, DataManager.horseDataAfter.gate, DataManager.horseDataBefore.gate);
        statsBars.SetValue(5, DataManager.horseDataAfter.temper, DataManager.horseDataBefore.temper);
        statsBars.SetValue(6, DataManager.horseDataAfter.physical, DataManager.horseDataBefore.physical);
    }
    void SetParamStart() {
        // Clears every bar, then shows only the pre-upgrade values until SetParamUp runs 4 seconds
        // later.
        statsBars.ResetAllBar();
        statsBars.SetValue(0, DataManager.horseDataBefore.speed);
        statsBars.SetValue(1, DataManager.horseDataBefore.stamina);
        statsBars.SetValue(2, DataManager.horseDataBefore.guts);
        statsBars.SetValue(3, DataManager.horseDataBefore.power);
        statsBars.SetValue(4, DataManager.horseDataBefore.gate);
        statsBars.SetValue(5, DataManager.horseDataBefore.temper);
        statsBars.SetValue(6, DataManager.horseDataBefore.physical);
    }

    void OnCloseEffect() {
        // With an item upgrade, it refetches the card and closes. Otherwise, after an upgrade it
        // either opens the detail scene and clears the flags, or refetches and flags the list
        // view. Without an upgrade it opens ListCarryHorse in rarity-material mode. Blur is turned
        // off on every path.
        if (null != RarityUpgradeManager.Instance && RarityUpgradeManager.Instance.IsUseItemForHorseBase) {
            ModuleHandler.API.HorseDetail.GetRealHorseCardBasicInfo(DataManager.selectedHorse.user_card_id, 0, ListCarryHorseManager.Instance.OnReceiveGetData);
            Destroy(gameObject);
        } else {
            if (DataManager.isUpgrade) {
                if (DataManager.isShowHorseDetail) {
                    AutoFade.LoadLevel("HorseInformationDetail");
                    DataManager.selectedHorse = HorseInfoBase.currentHorseData;
                    DataManager.isShowHorseDetail = false;
                    DataManager.isUpgrade = false;
                } else {
                    ModuleHandler.API.HorseDetail.GetRealHorseCardBasicInfo(DataManager.selectedHorse.user_card_id, 0, ListCarryHorseManager.Instance.OnReceiveGetData);
                    DataManager.isShowListHorse = true;
                }
                DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.ONLY_SHOW;
            } else {
                ScriptLongLoadingManager.Instance.LoadSceneQuick("ListCarryHorse");
                DataManager.isUseMaterialForRarityUp = true;
                DataManager.chooseListCarryHorseMode = LIST_CARRY_HORSE_MODE.UPGRADE_RARITY;
            }
            Destroy(gameObject);
        }
        ScriptCameraPopup.Instance.BlurOff();
    }

    public void LoadImageTexture(UITexture img, string url) {
        // The load is asynchronous and assigns the texture only on success; a failed load leaves
        // the slot's current texture in place.
        ModuleHandler.CacheImage.Load(null, url, (Texture2D texture, bool status, string message) => {
            if (status) {
                img.mainTexture = texture;
            }
        });
    }

    /// <summary>
    /// Dùng trong tình huống dã ngoại đẻ.
    /// Tùy trường hợp đóng popup tương ứng.
    /// </summary>
    /// <param name="_onClickCloseBtn">して欲しいアクション.</param>
    public void SetOnClick(System.Action _onClickCloseBtn, List<HorseEntity> _listMaterial) {
        // Enables gacha mode, so Start keeps this material list and close action instead of wiring
        // its own.
        isRarityUpInGacha = true;
        listMaterialOnChoose = _listMaterial;
        btnClose.onClick = _onClickCloseBtn;
    }

    private void OnTapClose(Vector2 fingerPos) {
        // In gacha mode the tap blocks further input, runs the registered close action once,
        // destroys the popup and clears the action; otherwise it takes the normal close path.
        if (isRarityUpInGacha) {
            blockFinger = BlockFingerGestures.Get(
                gameObject,
                false
            );
            blockFinger.SetBlock(true);
            if (null != onCloseEffect) {
                onCloseEffect();
            }
            Destroy(gameObject);
            onCloseEffect = null;
        } else {
            OnCloseEffect();
        }

    }

    /// <summary>
    /// Stores the action that OnTapClose runs in gacha mode.
    /// </summary>
    public void SetOnCloseEffect(System.Action eventClose) {
        onCloseEffect = eventClose;
    }
}
