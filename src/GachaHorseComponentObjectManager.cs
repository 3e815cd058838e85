/*
 * Fills one horse entry of a gacha list. The name label is wrapped in one of two NGUI color codes
 * according to sex, and a marker is shown only when the horse is already owned.
 */
using UnityEngine;

public class GachaHorseComponentObjectManager : MonoBehaviour
{
    public UILabel lblHorseName = null;
    
    public GameObject checkCarry = null;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Display(HorseGachaEntity listHorse)
    {
        // horse_sex 2 picks the first color; any other value picks the second.
        if (listHorse.horse_sex == 2)
        {
            this.lblHorseName.text = "[c][0373C3]" + listHorse.horse_name + "[-][/c]";
        }
        else
        {
            this.lblHorseName.text = "[c][940472]" + listHorse.horse_name + "[-][/c]";
		}

        if(listHorse.already_have == true)
        {
             checkCarry.SetActive(true);
        }
        else
        {
             checkCarry.SetActive(false);
        }

    }
}
