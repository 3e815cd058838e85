/*
 * Fills a compact pedigree panel from a bloodline entity and passes requests for more detail to a
 * fuller bloodline view. SetBloodLineData stores the entity. When it is not null, it writes the
 * name, colour, stock icon and stock text for six pedigree slots, then fills the inbreed section,
 * the theory section and the card list. SetStockType reads the stored entity, so it depends on
 * SetBloodLineData having set it first. Start publishes this component as the static Instance and
 * wires the button. The button's handler flags the full table as shown and asks HorseBloodLineTab
 * for more data.
 */
using UnityEngine;

public class HorseBloodSimpleTab : MonoBehaviour
{
	[SerializeField]
	private UILabel s_F1_Name;
	[SerializeField]
	private UILabel s_M1_Name;
	[SerializeField]
	private UILabel s_F1_Stock;
	[SerializeField]
	private UILabel s_M1_Stock;
	[SerializeField]
	private UISprite s_F1_BloodType;
	[SerializeField]
	private UISprite s_M1_BloodType;

	[SerializeField]
	private UILabel s_F1_F2_Name;
	[SerializeField]
	private UILabel s_F1_M2_Name;
	[SerializeField]
	private UILabel s_M1_F2_Name;
	[SerializeField]
	private UILabel s_M1_M2_Name;
	[SerializeField]
	private UILabel s_F1_F2_Stock;
	[SerializeField]
	private UILabel s_F1_M2_Stock;
	[SerializeField]
	private UILabel s_M1_F2_Stock;
	[SerializeField]
	private UILabel s_M1_M2_Stock;
	[SerializeField]
	private UISprite s_F1_F2_BloodType;
	[SerializeField]
	private UISprite s_F1_M2_BloodType;
	[SerializeField]
	private UISprite s_M1_F2_BloodType;
	[SerializeField]
	private UISprite s_M1_M2_BloodType;
	[SerializeField]
	private GameObject TheoryObj;    
	[SerializeField]
	private GameObject listTheoryObj;
	[SerializeField]
	private GameObject contentBreedObj;

	[SerializeField]
	private CardHorseBloodTableInfo[] listCardSimple;

	[SerializeField]
	private GUIButton btnMoreBloodInfoBtn;

	private HorseBloodEntity horseBloodData;

	/// <summary>
	/// Set to true when the fuller table is requested, and reset to false each time the simple tree
	/// is redrawn.
	/// </summary>
	public bool isShowFullTableBlood;

	public static HorseBloodSimpleTab Instance;

	void Start()
	{
		HorseBloodSimpleTab.Instance = this;
		btnMoreBloodInfoBtn.onClick = OnClickMoreBloodInfo;
	}

	private void OnClickMoreBloodInfo()
	{
		this.isShowFullTableBlood = true;
		// Stays 0 when the chosen source object is null, so the request still goes out with id 0.
		int tempHorseID = 0;
		
		// When coming from a trophy or farm detail view, the horse id is parsed from the last
		// webview's action value instead of taken from the selected horse.
		if(DataManager.isViewTrophyFromHorseDetail || DataManager.isViewFarmFromHorseDetail)
		{
			if(DataManager.recentWebview != null)
				tempHorseID = int.Parse(DataManager.recentWebview.action_value);
		}
		else
		{
			if(DataManager.selectedHorse != null)
				tempHorseID = DataManager.selectedHorse.horse_id;
		}
		FENVELIX.Singleton<HorseBloodLineTab>.Instance.OnGetMoreBloodInfo(tempHorseID);
	}

	private void SetSimpleFamilyTreeData()
	{
		this.isShowFullTableBlood = false;

		//F1
		SetHorseNameAndTextColor(horseBloodData.textColor.titi, horseBloodData.familyTreeName.titi, s_F1_Name);
		// Every slot gets the same three steps: name with colour, stock icon, then stock text.
		SetStockType(horseBloodData.stockType.titi, s_F1_BloodType);
		s_F1_Stock.text = horseBloodData.familyTreeStock.titi;
		//M1
		SetHorseNameAndTextColor(horseBloodData.textColor.haha, horseBloodData.familyTreeName.haha, s_M1_Name);
		SetStockType(horseBloodData.stockType.haha, s_M1_BloodType);
		s_M1_Stock.text = horseBloodData.familyTreeStock.haha;

		//F1-F2
		SetHorseNameAndTextColor(horseBloodData.textColor.titi_titi, horseBloodData.familyTreeName.titi_titi, s_F1_F2_Name);
		SetStockType(horseBloodData.stockType.titi_titi, s_F1_F2_BloodType);
		s_F1_F2_Stock.text = horseBloodData.familyTreeStock.titi_titi;

		//F1-M2
		SetHorseNameAndTextColor(horseBloodData.textColor.titi_haha, horseBloodData.familyTreeName.titi_haha, s_F1_M2_Name);
		SetStockType(horseBloodData.stockType.titi_haha, s_F1_M2_BloodType);
		s_F1_M2_Stock.text = horseBloodData.familyTreeStock.titi_haha;

		//M1-F2
		SetHorseNameAndTextColor(horseBloodData.textColor.haha_titi, horseBloodData.familyTreeName.haha_titi, s_M1_F2_Name);
		SetStockType(horseBloodData.stockType.haha_titi, s_M1_F2_BloodType);
		s_M1_F2_Stock.text = horseBloodData.familyTreeStock.haha_titi;

		//M1-M2
		SetHorseNameAndTextColor(horseBloodData.textColor.haha_haha, horseBloodData.familyTreeName.haha_haha, s_M1_M2_Name);
		SetStockType(horseBloodData.stockType.haha_haha, s_M1_M2_BloodType);
		s_M1_M2_Stock.text = horseBloodData.familyTreeStock.haha_haha;
	}

	private void SetHorseNameAndTextColor(int bloodType, string horseName, UILabel nameLabel)
	{
		nameLabel.text = horseName;
		// A value of 2 shows the name in red; any other value, including 0, shows it in black.
		if(bloodType == 2)
			nameLabel.color = Color.red;
		else
			nameLabel.color = Color.black;
	}

	public void SetStockType(int type, UISprite familiy_stock_icon)
	{
		// Type 0 hides the icon and leaves its sprite name untouched. Any other type shows the
		// icon and takes its sprite name from the stored entity's stock type helper.
		if(type == 0)
		{
			familiy_stock_icon.gameObject.SetActive(false);
			return;
		}
		familiy_stock_icon.gameObject.SetActive(true);
		familiy_stock_icon.spriteName = "" + horseBloodData.stockType.SetStockTypeName(type);
	}

	public void SetBloodLineData(HorseBloodEntity pHorseBloodData)
	{
		this.horseBloodData = pHorseBloodData;
		// A null entity is still stored, but every label, icon and section keeps showing what it
		// showed before.
		if(this.horseBloodData != null)
		{
			SetSimpleFamilyTreeData();

			DataManager.SetInBreedData(contentBreedObj, horseBloodData);
			// The theory section is shown and filled only for horses whose real_horse flag is
			// false.
			if(!DataManager.selectedHorse.real_horse)
			{
				TheoryObj.SetActive(true);
				DataManager.SetTheory(listTheoryObj, horseBloodData);
			}
			else
				TheoryObj.SetActive(false);

			// Cards are matched to info entries by index, so listCardSimpleInfo needs at least as
			// many entries as there are serialized cards. Each card gets the selected horse's id,
			// which can differ from the id the more-info button sends.
			for(int i = 0; i < listCardSimple.Length; i++)
			{
				listCardSimple[i].SetCardInfo(horseBloodData.listCardSimpleInfo[i], DataManager.selectedHorse.horse_id);
			}
		}	
	}
}
