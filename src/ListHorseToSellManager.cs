/*
 * Drives the sell confirmation popup: it lists the chosen horses or cards, shows the owned count
 * and the limit before and after the sale along with the total sale price, and sends the sell
 * requests. SetListHorseData opens it for a whole list, while ShowListHorseToSell opens it from a
 * single-horse view and sells only the first entry. If any entry is of high rarity, the first OK
 * tap shows a warning that lists those entries and the second tap sells. Each successful sell
 * response is followed by a confirm request whose success closes the popup. isSellPress stops
 * repeated taps until a sell response returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListHorseToSellManager : MonoBehaviour
{
    //CONST
    private const int HIGH_RARITY = 2;

    [SerializeField]
    private UIGrid gridOfListHorseToSell;
    [SerializeField]
    private UIScrollView scrollViewOfListHorseToSell;

	[SerializeField]
	private GUIButton closeButton;
    [SerializeField]
    private GUIButton okButton;
    [SerializeField]
    private GUIButton backButton;

    [SerializeField]
    private UILabel lblLimitNumHorse;

    [SerializeField]
    private UILabel lblNumHorseBefore;
    [SerializeField]
    private UILabel lblNumHorseAfter;

    [SerializeField]
    private UILabel lblUserMoneyBefore;
    [SerializeField]
    private UILabel lblUserMoneyAfter;
    [SerializeField]
    private UILabel lblMessage;

	protected bool isSellGacha = false;
	/// <summary>
	/// When set, the after-sale count assumes one horse and SellHorse uses singleEntity. Hide
	/// clears it only when the popup was not opened from the horse info scene.
	/// </summary>
	protected bool isFromViewBasicHorse = false;

    /// <summary>
    /// The first entry passed to ShowListHorseToSell; it is the only item sold in single-view mode.
    /// </summary>
    private HorseEntity singleEntity = new HorseEntity();
    /// <summary>
    /// listHorse is what SellHorse iterates in list mode; listHorseData feeds the count and price
    /// summary.
    /// </summary>
    private List<HorseEntity> listHorse = new List<HorseEntity>();
    private List<HorseEntity> listHorseData = new List<HorseEntity>();
    private List<HorseEntity> listHighRare = new List<HorseEntity>();
    private bool isSellPress = false;
	private bool isFromHorseInfoScene = false;
    #region monobehaviour

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    /// <summary>
    /// isSellPress is reset only when the popup was inactive. listHorseData is refilled item by
    /// item so that it is a separate list holding the same entities as listHorse.
    /// </summary>
    public void SetListHorseData(List<HorseEntity> listData)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
            isSellPress = false;
        }
        listHorse = listData;
        DisplayList(listHorse);
        listHorseData.Clear();
        for (int i = 0; i< listHorse.Count; i++)
        {
            listHorseData.Add(listHorse[i]);
        }
        ShowInfoSell();
    }

    /// <summary>
    /// Second stage of OK: the grid is redrawn with only the high-rarity entries, and OK is rebound
    /// so the next tap sells.
    /// </summary>
    void ShowRarityWarning()
    {
        CreateListCardSell(listHighRare);
        okButton.onClick = SellListHorse;
        if (lblMessage != null)
        {
            lblMessage.text = string.Format(TextDefine.SELL_HORSE_CONFIRM_HIGH_RARE, listHighRare.Count);
        }
    }

    /// <summary>
    /// With rarities 1, 2 and 3, two entries are collected and OK is pointed at the warning; with
    /// none collected, OK sells directly.
    /// </summary>
    void CheckHighRareInList(List<HorseEntity> listHorseData)
    {
        listHighRare.Clear();
        bool checkContainHighRare = false;
        for (int i = 0; i < listHorseData.Count; i++)
        {
            if (listHorseData[i].rarity >= HIGH_RARITY)
            {
                checkContainHighRare = true;
                listHighRare.Add(listHorseData[i]);
            }
        }
        if (checkContainHighRare)
        {
            okButton.onClick = ShowRarityWarning;
        }
        else
        {
            okButton.onClick = SellListHorse;
        }
    }

    /// <summary>
    /// Clears the grid and rebuilds it with one icon per entry, each given its list index.
    /// </summary>
    void CreateListCardSell(List<HorseEntity> listData)
    {
        Utils.DestroyAllChilren(gridOfListHorseToSell.transform);
        gridOfListHorseToSell.Reposition();
        for (int i = 0; i < listData.Count; i++)
        {
            GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/HorseInListToSellObj")) as GameObject;
            obj.name = listData[i].name;
            obj.transform.parent = gridOfListHorseToSell.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localPosition = Vector3.zero;
            HorseInListToSell horseIcon = obj.GetComponent<HorseInListToSell>();
            horseIcon.DisplayInfo(listData[i], i);
        }
        gridOfListHorseToSell.Reposition();
    }

	/// <summary>
	/// Resets the message and button handlers, registers Hide as the back-button action under
	/// "SellHorse", and rebuilds the grid from listHorse.
	/// </summary>
	private void DisplayList(List<HorseEntity> listData) {
		lblMessage.text = TextDefine.TEXT_SELL_HORSE_CONFIRM;
		closeButton.onClick = Hide;
		backButton.onClick = Hide;
		CheckHighRareInList(listData);
		ScriptBackButtonManager.AddHigherPriorityFunction("SellHorse", Hide);
		Utils.DestroyAllChilren(gridOfListHorseToSell.transform);
		gridOfListHorseToSell.Reposition();
		// Resetting the clip offset scrolls the list back to its top.
		scrollViewOfListHorseToSell.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		for (int i = 0; i < listHorse.Count; i++) {
			GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/HorseInListToSellObj")) as GameObject;
			obj.name = listHorse[i].name;
			obj.transform.parent = gridOfListHorseToSell.transform;
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localPosition = Vector3.zero;
			HorseInListToSell horseIcon = obj.GetComponent<HorseInListToSell>();
			horseIcon.DisplayInfo(listHorse[i], i);
		}
		gridOfListHorseToSell.Reposition();
	}

    /// <summary>
    /// pListHorse must not be empty, because its first entry is read as singleEntity. Every icon
    /// gets index 0, and the horse sub menu is hidden if one exists.
    /// </summary>
    public void ShowListHorseToSell(List<HorseEntity> pListHorse, bool isFromHorseInfo)
    {
        lblMessage.text = TextDefine.TEXT_SELL_HORSE_CONFIRM;
		ScriptCameraPopup.Instance.AddToCamera(gameObject);
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        CheckHighRareInList(pListHorse);
        isFromHorseInfoScene = isFromHorseInfo;
        isFromViewBasicHorse = true;
        listHorseData = pListHorse;
        ShowInfoSell();

        closeButton.onClick = Hide;
        backButton.onClick = Hide;
        ScriptBackButtonManager.AddHigherPriorityFunction("SellHorse",Hide);

        Utils.DestroyAllChilren(gridOfListHorseToSell.transform);
        gridOfListHorseToSell.Reposition();
        scrollViewOfListHorseToSell.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        singleEntity = pListHorse[0];
        for (int i = 0; i < pListHorse.Count; i++)
        {
            GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/HorseInListToSellObj")) as GameObject;
            obj.name = pListHorse[i].name;
            obj.transform.parent = gridOfListHorseToSell.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            HorseInListToSell horseIcon = obj.GetComponent<HorseInListToSell>();
            horseIcon.DisplayInfo(pListHorse[i],0);
        }
        gridOfListHorseToSell.Reposition();
		if (HorseSubMenu.Instance != null)
        {
            HorseSubMenu.Instance.HideHorseSubMenu();
        }
    }

	/// <summary>
	/// The limit comes from the type of the first entry. BLOOD_RETIRE adds the female and male
	/// limits, and any other type uses the foal limit. For example, limits of 10 and 10 show "/20",
	/// and owning 15 while selling 3 shows 12. An empty list leaves both values at 0.
	/// </summary>
	private void ShowInfoSell() {
        int numHorseCarry = 0;
        int maxLimitNum = 0;

        if (listHorseData.Count > 0)
        {
            if (listHorseData[0].Type == Define.HORSE_TYPE.BLOOD_RETIRE)
            {
                maxLimitNum = DataManager.loginUserInfo.userStatus.owner_max_card_female + DataManager.loginUserInfo.userStatus.owner_max_card_male;
                numHorseCarry = DataManager.loginUserInfo.userStatus.owner_card_female + DataManager.loginUserInfo.userStatus.owner_card_male;
            }
            else
            {
                maxLimitNum = DataManager.loginUserInfo.userStatus.owner_max_card_foal;
                numHorseCarry = DataManager.loginUserInfo.userStatus.owner_horse_foal;
            }
        }
        if (listHorseData.Count > 0)
        {
            // Selects which carry-list tab is current: the foal tab for foals, and the breed tab
            // otherwise or when the list is empty.
            DataManager.onTabCarryListButton = listHorseData[0].Type == Define.HORSE_TYPE.FOAL ? ListCarryHorseManager.HORSE_KIND_TAB.FOAL : ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
        }
        else
        {
            DataManager.onTabCarryListButton = ListCarryHorseManager.HORSE_KIND_TAB.HORSE_BREED;
        }

        lblLimitNumHorse.text = "/" + maxLimitNum;
        
        lblNumHorseBefore.text = numHorseCarry + string.Empty;
        if(!isFromViewBasicHorse)
        {
            // In single-view mode the after count subtracts 1 whatever the list length.
            lblNumHorseAfter.text = (numHorseCarry - listHorseData.Count) + string.Empty;
        }
        else
        {
            lblNumHorseAfter.text = (numHorseCarry - 1) + string.Empty;
        }

        lblUserMoneyBefore.text = DataManager.loginUserInfo.UserMoney;
        // The after label shows the summed sale price of all entries; a sum of 0 shows the zero
        // text instead of a formatted amount.
        int totalMoney = 0;
        for (int i = 0; i < listHorseData.Count; i++)
        {
            Debug.Log("money before: " + totalMoney);
            totalMoney += listHorseData[i].price;
            Debug.Log("money after plus: " + totalMoney);
        }
        int kount = 0;
        kount = totalMoney;
        if (kount != 0)
        {
            lblUserMoneyAfter.text = Utils.ConvertMoneyToOkuAndMan(kount);
        }
        else
        {
            lblUserMoneyAfter.text = TextDefine.TEXT_ZERO_CHARACTER;
        }
    }

	/// <summary>
	/// Outside the horse info scene, the carry list is told to wait and single-view mode is
	/// cleared. The back-button entry is always removed.
	/// </summary>
	private void Hide() {
        if (!isFromHorseInfoScene)
        {
            ListCarryHorseManager.Instance.WaitForTime();
			isFromViewBasicHorse = false;
        }
		gameObject.SetActive(false);
		ScriptCameraPopup.Instance.BlurOff();
        ScriptBackButtonManager.Remove("SellHorse");
    }

	/// <summary>
	/// Guards against a double tap sending two sell requests. The flag is cleared when a sale
	/// response arrives.
	/// </summary>
	private void SellListHorse()
	{
		if (isSellPress == false) {
			SellHorse();
			isSellPress = true;
		}
	}

	/// <summary>
	/// In list mode, entries from cards are sold by user_card_id and the rest by horse_id, so up to
	/// two requests go out and both report to the same callback.
	/// </summary>
	private void SellHorse() {
		if (!isFromViewBasicHorse) {
			List<int> listCardToSellID = new List<int>();
			List<int> listHorseToSellID = new List<int>();
			for (int i = 0; i < listHorse.Count; i++) {
				if (listHorse[i].from_card) {
					Debug.Log("ID: " + listHorse[i].horse_id + " is card");
					listCardToSellID.Add(listHorse[i].user_card_id);
				} else {
					Debug.LogError("ID: " + listHorse[i].horse_id + " is horse");
					listHorseToSellID.Add(listHorse[i].horse_id);
				}
			}
			if (listHorseToSellID.Count > 0) {
				SellHorseByID(listHorseToSellID);
			}
			if (listCardToSellID.Count > 0) {
				SellCardByID(listCardToSellID);
			}
		} else {
			if (singleEntity.from_card) {
				Debug.Log("ID: " + singleEntity.horse_id + " is card");
				List<int> listCardToSellID = new List<int>();
				listCardToSellID.Add(singleEntity.user_card_id);
				SellCardByID(listCardToSellID);
			} else {
				List<int> listHorseToSellID = new List<int>();
				listHorseToSellID.Add(singleEntity.horse_id);
				SellHorseByID(listHorseToSellID);
			}
		} if(!isFromHorseInfoScene)
        {
			ListCarryHorseManager.Instance.SetHorseDetailObjActive(false);
		}
	}

    void SellHorseByID(List<int> listCardID)
    {
		ModuleHandler.API.Trading.SellHorse(listCardID, OnGetSetHorseInfo);
    }

	void SellCardByID(List<int> listCardID) {
		ModuleHandler.API.Trading.SellCard(listCardID, OnGetSetHorseInfo);
	}

	/// <summary>
	/// A successful response is cast to HorseEntity to read the confirm key, and the key is
	/// confirmed at once. isSellPress is cleared on success and on error, so a failed sale can be
	/// retried.
	/// </summary>
	private void OnGetSetHorseInfo(string errorCode, string errorMessage, DataRow data)
    {
		ScriptCameraPopup.Instance.BlurOff();
        if (string.IsNullOrEmpty(errorCode))
        {
            HorseEntity Info = (HorseEntity)data;
            ConfirmAction(Info.confirm_key);
            if (!isFromHorseInfoScene)
            {
                ListCarryHorseManager.Instance.SetCarryHorseObjActive(true);
                ListCarryHorseManager.Instance.OnSellCompleted();
            }
            isSellPress = false;
        }
        else
        {
            Debug.Log("Sell horse false, error: " + errorCode);
            isSellPress = false;
        }
    }

    public void ConfirmAction(string confirm_key)
    {
		ModuleHandler.API.Horse.ConfirmAction(confirm_key, ConfirmActionInfo);
    }

    /// <summary>
    /// A successful confirm closes the popup; when it was opened from the horse info scene, the
    /// carry list scene is then loaded.
    /// </summary>
    private void ConfirmActionInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            Debug.Log("Confirm sell horse: Successful");
            Hide();
            if(isFromHorseInfoScene)
            {
                AutoFade.LoadLevel("ListCarryHorse");
            }
        }
        else
        {
            Debug.Log("Error : " + errorCode);
        }
    }
}
