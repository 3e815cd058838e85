/*
 * Fills the gacha result screen from one horse entity. It sets the text fields, a sex-dependent
 * label and sprite, the race record, up to three graded-race rows, the parents' names and lines,
 * and a row of rarity stars.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaResultManager : MonoBehaviour
{
    public UILabel lblCatchCopy = null;
    public UILabel lblHorseName = null;
    public UILabel lblDescription = null;
    public UILabel lblHorseSex = null;
    public UILabel lblHorseColor = null;
    public UISprite horseKind = null;
    public UILabel lblHorseKind = null;
    public UILabel lblKO = null;
    public UILabel lblG1Content = null;
    public UILabel lblG2Content = null;
    public UILabel lblG3Content = null;
    public UILabel lblTitiName = null;
    public UILabel lblTitiBlood = null;
    public UILabel lblHahaName = null;
    public UILabel lblHahaBlood = null;

    public List <GameObject> listStar = null;

    public void Display(HorseGachaEntity horse)
    {
        // Clears all five stars first so none remain from an earlier result; listStar needs at
        // least five entries.
        for (int i = 0; i < 5; i ++)
        {
            listStar[i].SetActive(false);
        }
        
        // Appending string.Empty turns a null field into an empty string and turns non-string
        // values into text.
        lblCatchCopy.text = horse.catch_copy + string.Empty;
        lblHorseName.text = horse.horse_name + string.Empty;
        lblDescription.text = horse.description + string.Empty;

        // Only horse_sex 1 is shown as female with the breeding label; every other value is shown
        // as male with the stallion label.
        if (horse.horse_sex == 1)
        {
            lblHorseSex.text = TextDefine.HorseSex.FEMALE + string.Empty;
            horseKind.spriteName = "btn_pink";
            lblHorseKind.text = TextDefine.LABEL_BREEDING_HORSE_TYPE;
        }
        else
        {
            lblHorseSex.text = TextDefine.HorseSex.MALE + string.Empty;
            horseKind.spriteName = "btn_blue";
            lblHorseKind.text = TextDefine.LABEL_STALLION_HORSE_TYPE;
        }

        lblHorseColor.text = horse.color + string.Empty;

        // 12 races and 3 wins show as "12戦3勝".
        lblKO.text = horse.race_count + TextDefine.TEXT_All_TIME +
                    horse.win_count + TextDefine.TEXT_WIN;

        // Each graded-race row toggles its label's parent object, so the whole row disappears when
        // the flag is false. The text is the time, an apostrophe, then the track name.
        if (horse.g1_track == true)
        {
            this.lblG1Content.transform.parent.gameObject.SetActive(true);
            this.lblG1Content.text = horse.g1_time + "\'" + horse.g1_track_name;
        }
        else
        {
            this.lblG1Content.transform.parent.gameObject.SetActive(false);
        }

        if (horse.g2_track == true)
        {
            this.lblG2Content.transform.parent.gameObject.SetActive(true);
            this.lblG2Content.text = horse.g2_time + "\'" + horse.g2_track_name;
        }
        else
        {
            this.lblG2Content.transform.parent.gameObject.SetActive(false);
        }

        if (horse.g3_track == true)
        {
            this.lblG3Content.transform.parent.gameObject.SetActive(true);
            this.lblG3Content.text = horse.g3_time + "\'" + horse.g3_track_name;
        }
        else
        {
            this.lblG3Content.transform.parent.gameObject.SetActive(false);
        }

        this.lblTitiName.text = horse.titi_name;
        this.lblTitiBlood.text = horse.titi_stock;
        this.lblHahaName.text = horse.haha_name;
        this.lblHahaBlood.text = horse.haha_stock;


        // Turns on the first rarity_rank stars: rank 3 lights stars 0, 1 and 2, and rank 0 leaves
        // them all hidden.
        for (int i = 0; i < horse.rarity_rank; i ++)
        {
            listStar[i].SetActive(true);
        }

    }
}
