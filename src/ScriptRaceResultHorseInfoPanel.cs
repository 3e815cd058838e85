/*
 * Shows a horse's condition and stats after a race, comparing the selected horse with the
 * after-race dictionary in GameManager.horseAfterRace. Start fills the panel, then a coroutine
 * waits timingDelayBeforeStatsRise seconds and moves each stat bar toward the after value,
 * disabling bars whose rank field is empty. The best-save button fetches user assets, copies the
 * same ranked stats into DataManager.selectedHorse, and opens a confirmation popup. Bar indices
 * are fixed: 0 speed, 1 stamina, 2 guts, 3 power, 4 gate and 5 temper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScriptRaceResultHorseInfoPanel : MonoBehaviour
{
    [SerializeField]
    private GUIButton bestSaveBtn;

    [SerializeField]
    StatsBarController statsBars;
    [SerializeField]
    private UILabel healthLabel;
    [SerializeField]
    private ColorNumber healthLabelAfter;
    [SerializeField]
    private UISprite healthIcon;
    [SerializeField]
    private UILabel healthPercentIncrease;
    [SerializeField]
    private UILabel tiredLabel;
    [SerializeField]
    private ColorNumber tiredLabelAfter;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel lblHorseSex;
    [SerializeField]
    private UILabel lblHorseAge;
    [SerializeField]
    private HorseStable horseModel;
    [SerializeField]
    private float timingDelayBeforeStatsRise = 1.2f;
    [SerializeField]
    private float timingDelayBeforeEnableButton = 2.0f;

    private void Start()
    {
        SetHorseInfo(DataManager.selectedHorse, GameManager.horseAfterRace);
        bestSaveBtn.onClick = this.OnClickBestSaveHorse;
        // Button visibility comes from a game-wide flag.
        bestSaveBtn.gameObject.SetActive(GameManager.show_button_save_AfterRace);
    }

    /// <summary>
    /// Stats are copied only after a successful asset fetch (empty err); any error leaves the horse
    /// unchanged and opens no popup.
    /// </summary>
    private void OnClickBestSaveHorse()
    {
        ModuleHandler.API.User.GetUserAssets((err, message, data) =>
        {
            if (string.IsNullOrEmpty(err))
            {
                // A stat counts as changed when its rank string is non-empty, and only those stats
                // are written back.
                HorseEntity bonusEntity = Utils.GetObject<HorseEntity>(GameManager.horseAfterRace);
                if (!string.IsNullOrEmpty(bonusEntity.speed_rank))
                {
                    DataManager.selectedHorse.speed = bonusEntity.speed;
                }
                
                if (!string.IsNullOrEmpty(bonusEntity.stamina_rank))
                {
                    DataManager.selectedHorse.stamina = bonusEntity.stamina;
                }
                
                if (!string.IsNullOrEmpty(bonusEntity.power_rank))
                {
                    DataManager.selectedHorse.power = bonusEntity.power;
                }
                
                if (!string.IsNullOrEmpty(bonusEntity.gate_rank))
                {
                    DataManager.selectedHorse.gate = bonusEntity.gate;
                }
                
                if (!string.IsNullOrEmpty(bonusEntity.guts_rank))
                {
                    DataManager.selectedHorse.guts = bonusEntity.guts;
                }
                
                if (!string.IsNullOrEmpty(bonusEntity.temper_rank))
                {
                   DataManager.selectedHorse.temper = bonusEntity.temper;
                }

                GameObject o = Instantiate(ResourcesManager.Load("Prefabs/Popup/BestSaveConfirmPopup", true)) as GameObject;
            } 
        });

    }

    /// <summary>
    /// horseAfter must hold the health, weekly condition, trending and tired keys. Health and tired
    /// are unboxed as Int64, so values boxed as any other numeric type throw an
    /// InvalidCastException.
    /// </summary>
    public void SetHorseInfo(HorseEntity horseBefore, IDictionary horseAfter)
    {

        if (horseBefore != null)
        {
            if (horseModel != null)
                horseModel.UpdateSkin(horseBefore);
            int afterHealth = 0, afterTired = 0;

            // Condition is stored scaled by 100; for example, 8500 shows as 85%.
            healthLabel.text = Mathf.RoundToInt(horseBefore.condition/100) + "%";
            healthLabelAfter
                .setSimpleColor(Define.ColorHexValue.HEATH_AFTER)
                .setNumber((int)(System.Int64)horseAfter[Define.HorseStatsJsonString.HEATH] / 100);

            afterHealth = int.Parse(horseAfter[Define.HorseStatsJsonString.CONDITION_WEEK].ToString());
            // Shown only when positive; zero or negative leaves the label empty.
            healthPercentIncrease.text = (afterHealth) > 0 ? (afterHealth).ToString() : string.Empty;
            
            afterTired = int.Parse(horseAfter[Define.HorseStatsJsonString.CONDITION_TRENDING].ToString());
            // A trend of 1 or 2 shows the up arrow; any other value shows the down arrow.
            healthIcon.spriteName = (afterTired == 1 || afterTired == 2) ? "icon_vectorUp" : "icon_vectorDown";

            tiredLabel.text = horseBefore.tired.ToString() + "%";
            tiredLabelAfter
                .setSimpleColor(Define.ColorHexValue.TIRED_AFTER)
                .setNumber((int)(System.Int64)horseAfter[Define.HorseStatsJsonString.TIRED]);

            string tmpSex;
            if (horseBefore.sex == Define.HorseSex.FEMALE)
                tmpSex = TextDefine.LABEL_FEMALE;
            else
                tmpSex = TextDefine.LABEL_MALE;


            // Age shows "00" when there is no age data; name and sex are set the same way in both
            // branches.
            if (horseBefore.ageEntities != null)
            {
                nameLabel.text = horseBefore.name;
                if (lblHorseSex != null)
                    lblHorseSex.text = tmpSex;
                if (lblHorseAge != null)
                    lblHorseAge.text = horseBefore.ageEntities.year + "";
            }
            else
            {
                nameLabel.text = horseBefore.name;
                if (lblHorseSex != null)
                    lblHorseSex.text = tmpSex;
                if (lblHorseAge != null)
                    lblHorseAge.text = "00";
            }
            healthLabel.text = 
            healthLabel.text = (horseBefore.condition / 100).ToString() + "%";
            tiredLabel.text = horseBefore.tired.ToString() + "%";


            // Bars start at the before values so the coroutine has a starting point to change
            // from.
            statsBars.SetValue(0, horseBefore.speed);
            statsBars.SetValue(1, horseBefore.stamina);
            statsBars.SetValue(2, horseBefore.guts);
            statsBars.SetValue(3, horseBefore.power);
            statsBars.SetValue(4, horseBefore.gate);
            statsBars.SetValue(5, horseBefore.temper);

            StartCoroutine(IncreaseHorseStats(horseBefore, horseAfter, timingDelayBeforeStatsRise));
        }
        else
        {
            Debug.Log("This horse is need to feeding and race!");
        }
    }

    /// <summary>
    /// After the delay, each stat with a rank gets the bonus value together with the selected
    /// horse's stored value, and each stat without one is shown at its stored value and disabled.
    /// The stored values come from DataManager.selectedHorse, not the horseBefore parameter; Start
    /// passes that same object.
    /// </summary>
    IEnumerator IncreaseHorseStats(HorseEntity horseBefore, IDictionary Bonus, float delay)
    {
        yield return new WaitForSeconds(delay);
        HorseEntity bonusEntity = Utils.GetObject<HorseEntity>(Bonus);
        if (!string.IsNullOrEmpty(bonusEntity.speed_rank))
        {
            statsBars.SetValue(0, bonusEntity.speed, DataManager.selectedHorse.speed);
        }
        else
        {
            statsBars.SetValue(0, DataManager.selectedHorse.speed);
            statsBars.DisableBar(0);
        }
        if (!string.IsNullOrEmpty(bonusEntity.stamina_rank))
        {
            statsBars.SetValue(1, bonusEntity.stamina, DataManager.selectedHorse.stamina);
        }
        else
        {
            statsBars.SetValue(1,DataManager.selectedHorse.stamina);
            statsBars.DisableBar(1);
        }
        if (!string.IsNullOrEmpty(bonusEntity.power_rank))
        {
            statsBars.SetValue(3, bonusEntity.power,DataManager.selectedHorse.power);
        }
        else
        {
            statsBars.SetValue(3, DataManager.selectedHorse.power);
            statsBars.DisableBar(3);
        }
        if (!string.IsNullOrEmpty(bonusEntity.gate_rank))
        {
            statsBars.SetValue(4, bonusEntity.gate,DataManager.selectedHorse.gate);
        }
        else
        {
            statsBars.SetValue(4, DataManager.selectedHorse.gate);
            statsBars.DisableBar(4);
        }
        if (!string.IsNullOrEmpty(bonusEntity.guts_rank))
        {
            statsBars.SetValue(2, bonusEntity.guts,DataManager.selectedHorse.guts);
        }
        else
        {
            statsBars.SetValue(2, DataManager.selectedHorse.guts);
            statsBars.DisableBar(2);
        }
        if (!string.IsNullOrEmpty(bonusEntity.temper_rank))
        {
            statsBars.SetValue(5, bonusEntity.temper,DataManager.selectedHorse.temper);
        }
        else
        {
            statsBars.SetValue(5, DataManager.selectedHorse.temper);
            statsBars.DisableBar(5);
        }

        // The after labels are re-activated and refilled only when the dictionary has the matching
        // key.
        if (Bonus.Contains(Define.HorseStatsJsonString.TIRED))
        {
            tiredLabelAfter.gameObject.SetActive(true);
            tiredLabelAfter
                .setSimpleColor(Define.ColorHexValue.TIRED_AFTER)
                .setNumber((int)(System.Int64)Bonus[Define.HorseStatsJsonString.TIRED]);
        }

        if (Bonus.Contains(Define.HorseStatsJsonString.HEATH))
        {
            healthLabelAfter.gameObject.SetActive(true);
            healthLabelAfter
                .setSimpleColor(Define.ColorHexValue.HEATH_AFTER)
                .setNumber((int)(System.Int64)Bonus[Define.HorseStatsJsonString.HEATH] / 100);
        }
        if (Bonus.Contains(Define.HorseStatsJsonString.PHYSICAL))
        {
            Debug.Log("afterPhysical" + Bonus[Define.HorseStatsJsonString.PHYSICAL].ToString());
        }

        // Waits timingDelayBeforeEnableButton plus 0.5 s in total before the disposable particles
        // are destroyed.
        yield return new WaitForSeconds(timingDelayBeforeEnableButton);
        yield return new WaitForSeconds(0.5f);
        Utils.DestroyDesposableParticles();
    }

}
