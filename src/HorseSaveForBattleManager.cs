/*
 * Shows one horse card. ChooseBattleByHorseSaveManager uses it for rows in the saved-horse grid
 * and for display-only copies in its popups. Display's mode flag and isChoose decide which overlay
 * shows and where taps go. Choose-by-save mode sends taps to ChooseBattleByHorseSaveManager, plain
 * mode sends them to UserBattleRegisterManager, and cards set through OnlyDisplay ignore both
 * taps.
 */
using UnityEngine;

public class HorseSaveForBattleManager : MonoBehaviour 
{
	public UITexture horseImage;
	public UILabel sex;
	public UILabel age;
	public UILabel favouriteTrack;
	public UILabel hair;
    public UILabel growthType;
    public UILabel horseName;
	public UILabel bloodLine;
	
    public UIGrid starGrid;

    public UILabel grassIcon;
    public UILabel dirtIcon;

	public GUIButton imageBtn;
	public GUIButton registerBtn;
	public GameObject warningObj;
	public GameObject blackOver;
	public GameObject alreadyRegisterIcon;

	protected HorseEntity horseData;
	protected bool isEmpty;
	/// <summary>
	/// In this class only OnlyDisplay sets this, and Display never clears it, so once set, a card
	/// stays display-only.
	/// </summary>
	public bool isChoose;
	protected bool isChooseBattleByHorseSave;

    void Start()
    {
        imageBtn.onClick = OnImageButtonPress;
        registerBtn.onClick = OnRegisterButtonPress;
    }

	public void OnlyDisplay(HorseEntity pHorseData)
	{
		isChoose = true;
		Display(false, pHorseData);

	}

	public void Display(bool pIsChooseBattleByHorseSave, HorseEntity pHorseData)
	{
		isChooseBattleByHorseSave = pIsChooseBattleByHorseSave;
		// In plain mode, a horse that does not meet meet_condition is dimmed and marked with a
		// warning. Choose-by-save mode instead dims a horse already entered (is_entry) and shows
		// the registered icon. OnlyDisplay cards skip both branches, so their overlays keep their
		// earlier state.
		if (!isChoose && !isChooseBattleByHorseSave)
		{	
			if(!pHorseData.meet_condition)
			{
				blackOver.SetActive(true);
				warningObj.SetActive(true);
			}
			else
			{
				blackOver.SetActive(false);
				warningObj.SetActive(false);
			}
		}

		if(isChooseBattleByHorseSave)
		{
			if (pHorseData.is_entry) 
			{
				alreadyRegisterIcon.SetActive(true);
				blackOver.SetActive(true);
					
			}
			else
			{
				alreadyRegisterIcon.SetActive(false);
				blackOver.SetActive(false);
			}
		}
		

		horseData = pHorseData;
		// A missing horse shows child 0 instead of child 1. isEmpty then blocks the register tap
		// in plain mode.
		if (!horseData.exist)
		{
			Debug.Log("Not exist!");
			transform.GetChild(0).gameObject.SetActive(true);
			transform.GetChild(1).gameObject.SetActive(false);
			isEmpty = true;
		}
		else
		{
			isEmpty = false;
			transform.GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).gameObject.SetActive(true);
			// Sex values other than 1 and 2 leave the label's earlier text unchanged.
			if (horseData.sex == 2)
			{
				sex.text = TextDefine.LABEL_MALE;
			}
			if (horseData.sex == 1)
			{
				sex.text = TextDefine.LABEL_FEMALE;
			}
			age.text = horseData.ageEntities.year.ToString();
			// The child label pads single-digit ages: 7 gets a "0" before it, and 12 gets nothing.
			if (horseData.ageEntities.year < 10)
			{
				age.transform.GetChild(0).GetComponent<UILabel>().text = "0";
			}
			else
			{
				age.transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
			}
			favouriteTrack.text = horseData.print_distance;
			hair.text = TextDefine.HorseColor[horseData.color];
			growthType.text = horseData.print_growth_type;
			horseName.text = horseData.name;
			bloodLine.text = horseData.bloodname;

			// Every star is turned off first, so a card redrawn with a lower rarity drops its
			// extra stars. For example, rarity 4 followed by rarity 2 leaves only stars 0 and 1
			// on.
			foreach (Transform starChild in starGrid.transform)
			{
				starChild.gameObject.SetActive(false);
			}

			for (int i = 0; i < horseData.rarity; i++)
			{
				starGrid.transform.GetChild(i).gameObject.SetActive(true);
			}
            
			grassIcon.text = horseData.print_turf;
			dirtIcon.text = horseData.print_dirt;
		}
	}

	void OnImageButtonPress()
	{
		if(isChooseBattleByHorseSave)
		{
			// show popup
			ChooseBattleByHorseSaveManager.instance.OnShowHorseSmallDetail(horseData);
		}
		else if (!isChoose)
		{
			UserBattleRegisterManager.instance.OnShowHorseSmallDetail(horseData);
		}
	}

	/// <summary>
	/// In plain mode, empty and display-only cards ignore the register tap. Choose-by-save mode
	/// forwards the tap without checking either flag.
	/// </summary>
	void OnRegisterButtonPress()
	{

        if (isChooseBattleByHorseSave)
        {
            ChooseBattleByHorseSaveManager.instance.OnReceiveHorseRegisterBattle(horseData);
        }
        else if (!isEmpty && !isChoose)
        {
            // show choose race view
            UserBattleRegisterManager.instance.OnReceiveHorseRegisterBattle(horseData);
        }
	}

	void OnHorseDetailButtonPress()
	{
		// The horse is stored before the scene change.
		DataManager.selectedHorse = horseData;
		AutoFade.LoadLevel("HorseDetail");
	}
}
