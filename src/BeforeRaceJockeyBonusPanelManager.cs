/*
 * Shows a pre-race popup with the jockey's name, photo, skills and influence, the selected horse's
 * stat bars compared against bonus values, and the horse's skill icons. SetJockeyBonusAnimData
 * must run first, because every display step reads the entity it stores. When the entity lists any
 * active horse skill, activation runs at most once. It is triggered by whichever comes first: the
 * OK button, a tap or click after the skip delay, or a 5-second coroutine. Activation sets the
 * animator flag and redraws the bars from the entity's horse to the after-skill data. The global
 * popup mute is forced on while the panel exists and cleared when it is destroyed.
 */
using UnityEngine;
using System.Collections;

[FENVELIX.Resource("Prefabs/BeforeRace/BeforeRaceJockeyBonusPanel", IsChildOfUIRoot = true)]
public class BeforeRaceJockeyBonusPanelManager : FENVELIX.Singleton<BeforeRaceJockeyBonusPanelManager> {
    /// <summary>
    /// Seconds the coroutine waits before activating horse skills without any input.
    /// </summary>
    private const float TIME_AUTO_ACTIVE_HORSE_SKILL = 5.0f;
    /// <summary>
    /// Seconds after SetJockeyBonusAnimData before a tap or click in Update can trigger activation;
    /// the comparison is strict, so startupTime plus this must be below the current real time.
    /// </summary>
    private const float MIN_TO_TIME_SKIP = 1.0f;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private UITexture jockeyPhotoTex;
    [SerializeField]
    private UILabel lblLoadingPhoto;
    [SerializeField]
    private UILabel lblJockeyName;
    [SerializeField]
    private JockeyObjectSkillItem[] listSkill;
    [SerializeField]
    private HorseSkillManager[] listHorseSkill;
    [SerializeField]
    private ColorNumber jockeyInfluenceValue;
    private BeforeRaceEntity entity;
    [SerializeField]
    private UILabel lblHorseName;
    [SerializeField]
    private UILabel lblHorseSex;
    [SerializeField]
    private UILabel lblHorseAge;
    [SerializeField]
    private StatsBarController statsBars;
    [SerializeField]
    private GUIButton OKButton;
    /// <summary>
    /// Set once activation has run; CanActiveHorseSkill then returns false, so the timer and later
    /// taps do nothing and the OK button destroys the panel instead.
    /// </summary>
    private bool isActiveHorseSkill = false;
    /// <summary>
    /// Real time taken from realtimeSinceStartup, so the skip delay is not affected by
    /// Time.timeScale.
    /// </summary>
    private float startupTime;

    private void Awake() {
        // Stays on for the panel's whole lifetime; OnDestroy switches it back off.
        PopupManager.ForceMute = true;
        OKButton.onClick = OnClickOK;
    }

    private IEnumerator Start() {
        yield return new WaitForEndOfFrame();
        gameObject.AddComponent<AttachToCameraPopupComponent>();
    }

    #region Show Jockey Data
    private void SetJockeyData() {
        lblJockeyName.text = entity.jockey.name;

        // The loading label is hidden only when a URL exists; with a null or empty URL no load
        // starts and the label stays visible.
        if (!string.IsNullOrEmpty(entity.jockey.img_url)) {
            ModuleHandler.CacheImage.Load(jockeyPhotoTex, entity.jockey.img_url, 130f);
            lblLoadingPhoto.gameObject.SetActive(false);
        }

        SetJockeySkill();
        // RoundToInt rounds halves to the even integer, so an influence of 2.5 shows 2 and 3.5
        // shows 4.
        jockeyInfluenceValue.setNumber(Mathf.RoundToInt(entity.jockey.influence));
        jockeyInfluenceValue.setSimpleColor("2e8cdb");
    }

    private void SetJockeySkill() {
        // Iterates the fixed UI slots, not the skill list: slots past the skill count get an empty
        // name and level, and skills past the slot count are not shown.
        for (int i = 0; i < listSkill.Length; i++) {
            string strName = string.Empty;
            string strLevelValue = string.Empty;
            JockeySkillEntity item = (entity.jockey.jockeySkill.Count > i) ? entity.jockey.jockeySkill[i] : null;
            if (item != null) {
                strName = item.name ?? TextDefine.LABEL_NO_DATA;
                // A level of 0 or below shows "-" instead of a number.
                strLevelValue = item.level > 0 ? item.level.ToString() : "-";

                if (item.active) {
                    // Active skills get two distinct colours (dark brown and orange); inactive
                    // skills get the same light gray for both.
                    listSkill[i].SetColor(new Color(0x46 / 255f, 0x3c / 255f, 0x30 / 255f), new Color(0xff / 255f, 0x7e / 255f, 0));
                } else {
                    listSkill[i].SetColor(new Color(0xc8 / 255f, 0xc8 / 255f, 0xc8 / 255f), new Color(0xc8 / 255f, 0xc8 / 255f, 0xc8 / 255f));
                }
            }
            listSkill[i].SetData(strName, strLevelValue);
        }
    }
    #endregion

    #region Show Horse Data
    private void SetHorseSkillActive() {
        // Slots with no matching horse skill are hidden. Skills whose id is not in
        // listHorseSkillActive are dimmed to alpha 80/255 (about 0.31) and lose their FadeInOut
        // component, so only active skills keep it.
        for (int i = 0; i < listHorseSkill.Length; i++) {
            HorseSkillEnity horseSkill = (entity.horse.horseSkills.Count > i) ? entity.horse.horseSkills[i] : null;
            listHorseSkill[i].gameObject.SetActive(horseSkill != null);
            if (horseSkill != null) {
                if (!entity.listHorseSkillActive.Contains(horseSkill.id)) {
                    Utils.ChangeWidgetAlpha(listHorseSkill[i].transform, 80.0f / 255.0f);
                    if (listHorseSkill[i].GetComponent<FadeInOut>() != null) {
                        Destroy(listHorseSkill[i].GetComponent<FadeInOut>());
                    }
                }
                listHorseSkill[i].SetSkillData(horseSkill, false);
            }
        }
    }

    private void SetHorseData() {
        // Name, sex and age come from DataManager.selectedHorse, not from the entity's horse.
        lblHorseName.text = DataManager.selectedHorse.name;
        lblHorseSex.text = DataManager.selectedHorse.PrintHorseSex;
        lblHorseAge.text = DataManager.selectedHorse.ageEntities.year.ToString(); ;
        SetStatusBar(DataManager.selectedHorse, entity.horse);
    }

    /// <summary>
    /// For each stat, a non-empty rank string on bonusEntity gives the bar bonusEntity's value with
    /// fromValue's value as its second argument; otherwise only fromValue's value is set and that
    /// bar is disabled. Bar indices are speed 0, stamina 1, guts 2, power 3, gate 4 and temper 5.
    /// Called first as selectedHorse against entity.horse, then as entity.horse against
    /// horseDataAfterSkillActive.
    /// </summary>
    private void SetStatusBar(HorseEntity fromValue, HorseEntity bonusEntity) {
        statsBars.ResetAllBar();
        if (!string.IsNullOrEmpty(bonusEntity.speed_rank)) {
            statsBars.SetValue(0, bonusEntity.speed, fromValue.speed);
        } else {
            statsBars.SetValue(0, fromValue.speed);
            statsBars.DisableBar(0);
        }

        if (!string.IsNullOrEmpty(bonusEntity.stamina_rank)) {
            statsBars.SetValue(1, bonusEntity.stamina, fromValue.stamina);
        } else {
            statsBars.SetValue(1, fromValue.stamina);
            statsBars.DisableBar(1);
        }

        if (!string.IsNullOrEmpty(bonusEntity.power_rank)) {
            statsBars.SetValue(3, bonusEntity.power, fromValue.power);
        } else {
            statsBars.SetValue(3, fromValue.power);
            statsBars.DisableBar(3);
        }

        if (!string.IsNullOrEmpty(bonusEntity.gate_rank)) {
            statsBars.SetValue(4, bonusEntity.gate, fromValue.gate);
        } else {
            statsBars.SetValue(4, fromValue.gate);
            statsBars.DisableBar(4);
        }

        if (!string.IsNullOrEmpty(bonusEntity.guts_rank)) {
            statsBars.SetValue(2, bonusEntity.guts, fromValue.guts);
        } else {
            statsBars.SetValue(2, fromValue.guts);
            statsBars.DisableBar(2);
        }

        if (!string.IsNullOrEmpty(bonusEntity.temper_rank)) {
            statsBars.SetValue(5, bonusEntity.temper, fromValue.temper);
        } else {
            statsBars.SetValue(5, fromValue.temper);
            statsBars.DisableBar(5);
        }
    }

    private IEnumerator _ActiveHorseSkill() {
        yield return new WaitForSeconds(TIME_AUTO_ACTIVE_HORSE_SKILL);
        // Skips activation if the panel was deactivated during the wait.
        if (gameObject.activeInHierarchy) {
            ActiveHorseSkill();
        }
    }

    private void ActiveHorseSkill() {
        if (CanActiveHorseSkill()) {
            isActiveHorseSkill = true;
            animator.SetBool("isActivateSkill", true);
            SetStatusBar(entity.horse, entity.horseDataAfterSkillActive);
        }
    }
    #endregion

    /// <summary>
    /// Entry point: stores the entity that all Set methods read, then records the start time for
    /// the tap delay. The timer starts only if activation is possible at this moment.
    /// </summary>
    public void SetJockeyBonusAnimData(BeforeRaceEntity entity) {
        this.entity = entity;
        SetJockeyData();
        SetHorseData();
        SetHorseSkillActive();
        startupTime = Time.realtimeSinceStartup;

        if (CanActiveHorseSkill()) {
            StartCoroutine(_ActiveHorseSkill());
        }
    }

    /// <summary>
    /// The first press activates skills when possible. When no skill is active, or skills have
    /// already been activated, the press destroys the panel at once, which runs OnDestroy and
    /// clears the popup mute.
    /// </summary>
    public void OnClickOK() {
        if (CanActiveHorseSkill()) {
            ActiveHorseSkill();
        } else {
            DestroyImmediate(gameObject);
        }
    }

    private void OnDestroy() {
        PopupManager.ForceMute = false;
    }

    #region Utils
    private bool CanActiveHorseSkill() {
        return entity.listHorseSkillActive.Count > 0 && !isActiveHorseSkill;
    }

    private void Update() {
        // Reacts to the first touch ending or a left mouse release anywhere on screen. It only
        // calls ActiveHorseSkill, so taps never close the panel. Example: with setup at 10.0 s, a
        // tap at 10.8 s is ignored and a tap at 11.2 s activates.
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0)) {
            if (startupTime + MIN_TO_TIME_SKIP < Time.realtimeSinceStartup) {
                ActiveHorseSkill();
            }
        }
    }
    #endregion
}
