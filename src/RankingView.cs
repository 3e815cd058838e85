/*
 * Shows official race rankings selected by a rank (1 to 3 for the tier buttons) and a level (1 to
 * 3). The pair 0 and 0 requests the list around the user's own ranking, and Show starts with it.
 * Each button sets the two properties, whose setters show the lock overlay on the selected button,
 * then GetRankingList calls the API. OnGetRankingList rebuilds the grid from the response and then
 * adopts the response's rank and level. Hide destroys the view and returns to the official race
 * menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingView : MonoBehaviour {
	private static RankingView instance;
	/// <summary>
	/// 戻るボタン.
	/// </summary>
	[SerializeField] private GUIButton backBtn;
    [SerializeField] private GUIButton horseOwnerBackBtn;
	/// <summary>
	/// 初級ボタン.
	/// </summary>
	[SerializeField] private GUIButton primaryBtn;
	/// <summary>
	/// 中級ボタン.
	/// </summary>
	[SerializeField] private GUIButton intermediateBtn;
	/// <summary>
	/// プレミアムボタン.
	/// </summary>
	[SerializeField] private GUIButton premiunBtn;
	/// <summary>
	/// 初級ボタンに重なっているグレーアウトのボタン. 選択中はグレーアウトを表示するのでボタンを押せない仕様.
	/// </summary>
	[SerializeField] private GameObject lockPrimaryBtn;
	/// <summary>
	/// 中級ボタンに重なっているグレーアウトのボタン. 選択中はグレーアウトを表示するのでボタンを押せない仕様.
	/// </summary>
	[SerializeField] private GameObject lockIntermediateBtn;
	/// <summary>
	/// プレミアムボタンに重なっているグレーアウトのボタン. 選択中はグレーアウトを表示するのでボタンを押せない仕様.
	/// </summary>
	[SerializeField] private GameObject lockPremiunBtn;

	[SerializeField] private GUIButton level1Btn;
	[SerializeField] private GUIButton level2Btn;
	[SerializeField] private GUIButton level3Btn;
	[SerializeField] private GameObject lockLevel1Btn;
	[SerializeField] private GameObject lockLevel2Btn;
	[SerializeField] private GameObject lockLevel3Btn;
	/// <summary>
	/// スクロールビュー.
	/// </summary>
	[SerializeField] private UIScrollView scrollviewObj;
	/// <summary>
	/// グリッド.
	/// </summary>
	[SerializeField] private UIGrid gridObj;
	/// <summary>
	/// ランキング項目オブジェクト.
	/// </summary>
	[SerializeField] private RankingItem rankingItemObj;

	[SerializeField] private GameObject rankingProperty;
	[SerializeField] private UserInfoManager horseOwnerInformation;

	/// <summary>
	/// 自分にもどるボタン.
	/// </summary>
	[SerializeField] private GUIButton gotoMyRankBtn;
	[SerializeField] private UILabel lblNoResult;
	/// <summary>
	/// 現在のランク 初級 or 中級 or プレミアム.
	/// </summary>
	private int currentRankView = 0;
	/// <summary>
	/// 現在のランクレベル Lv1 or Lv2 or Lv3.
	/// </summary>
	private int currentRankLevelView = 0;
	/// <summary>
	/// 自分のランキング.
	/// </summary>
	private MyOfficialRaceRankingEntity myRanking;
	private readonly Vector3 NoteIconPaddingForRankBtn = new Vector3(0, 40, 0);

	#region property
	/// <summary>
	/// Rankingビューのインスタンス
	/// </summary>
	public static RankingView Instance {
		// Reuses an object named "RankingView" found in the scene and instantiates the prefab
		// under "UI Root" only when none exists. After Hide destroys the view, Unity's null
		// comparison makes this look up or create a new one.
		get {
			if (instance == null) {
				GameObject gObj = GameObject.Find("RankingView");
				if (gObj == null) {
					gObj = Instantiate(ResourcesManager.Load("Prefabs/OfficialRace/RankingView", true)) as GameObject;
					gObj.name = "RankingView";
					gObj.transform.parent = GameObject.Find("UI Root").transform;
					gObj.transform.localPosition = Vector3.zero;
					gObj.transform.localScale = Vector3.one;
				}
				instance = gObj.GetComponent<RankingView>();
			}
			return instance;
		}
	}

	private int CurrentRankLevelView {
		set {
			// Only the overlay for the chosen level shows; setting 0 hides all three.
			this.currentRankLevelView = value;
			this.lockLevel1Btn.SetActive(this.currentRankLevelView == 1);
			this.lockLevel2Btn.SetActive(this.currentRankLevelView == 2);
			this.lockLevel3Btn.SetActive(this.currentRankLevelView == 3);
		}
		get {
			return this.currentRankLevelView;
		}
	}

	private int CurrentRankView {
		set {
			// Same rule for the tier overlays: 1, 2 or 3 shows one of them, and 0 hides all three.
			this.currentRankView = value;
			this.lockPrimaryBtn.SetActive(this.currentRankView == 1);
			this.lockIntermediateBtn.SetActive(this.currentRankView == 2);
			this.lockPremiunBtn.SetActive(this.currentRankView == 3);
		}
		get {
			return this.currentRankView;
		}
	}

	public UserInfoManager HorseOwnerTab {
		get {
			return this.horseOwnerInformation;
		}
		set {
			this.horseOwnerInformation = value;
		}
	}
	#endregion property

	// Use this for initialization
	void Start() {
		this.backBtn.onClick = this.Hide;
        this.horseOwnerBackBtn.onClick = HideHorseOwnerDetail;
		this.primaryBtn.onClick = this.ShowRank1;
		this.intermediateBtn.onClick = this.ShowRank2;
		this.premiunBtn.onClick = this.ShowRank3;
		this.level1Btn.onClick = this.ShowRankLevel1;
		this.level2Btn.onClick = this.ShowRankLevel2;
		this.level3Btn.onClick = this.ShowRankLevel3;
		this.gotoMyRankBtn.onClick = this.GotoMyRank;

		// Requests the ticker message for the key "official_rank_view" with no callback.
		FENVELIX.Singleton<TickerMessageManager>.Instance.GetTickerMessage("official_rank_view", null);

		this.lblNoResult.gameObject.SetActive(false);
		this.lblNoResult.text = TextDefine.MESSAGE_NO_ENTRY_RESULT_RANKLIST;
	}

	// Update is called once per frame
	void Update() {

	}

	/// <summary>
	/// 取得したランキング情報を画面に反映
	/// </summary>
	/// <param name="list">List.</param>
	private void InitializeRankingList(OfficialRaceRankingListEntity list) {
		// Clears old rows and adds one row per rank_list entry; the entry whose user_id matches
		// my_rank is built from my_rank with the own-row flag set.
		myRanking = list.my_rank;
		bool isMyRank = false;
		this.scrollviewObj.ResetPosition();
		Utils.DestroyAllChilren(this.gridObj.transform);
		RankingItem myRankingItem = null;
		for (int i = 0; i < list.rank_list.Count; i++) {
			RankingItem item = NGUITools.AddChild(this.gridObj.gameObject, this.rankingItemObj.gameObject).GetComponent<RankingItem>();
			item.transform.localPosition = Vector3.zero;
			item.transform.localRotation = Quaternion.identity;
			item.transform.localScale = Vector3.one;
			if (list.rank_list[i].user_id == list.my_rank.user_id) {
				item.Initialize(list.my_rank, true, false);
				isMyRank = true;
				myRankingItem = item;
			} else {
				item.Initialize(list.rank_list[i], false, false);
			}
		}
		// If the user is not in the list, an extra own row is appended, with the third Initialize
		// argument true. This check uses the rank and level of the request, because
		// OnGetRankingList sets them from the response only after this method returns.
		if (isMyRank == false) {
			// && binds tighter than ||: my rank 2 level 1 while viewing 2 and 1 appends the row,
			// and so does any result in the 0 and 0 view.
			if (this.myRanking.rank == this.currentRankView && this.myRanking.level == this.currentRankLevelView || this.currentRankView == 0 && this.currentRankLevelView == 0) {
				RankingItem myRank = NGUITools.AddChild(gridObj.gameObject, rankingItemObj.gameObject).GetComponent<RankingItem>();
				myRank.transform.localPosition = Vector3.zero;
				myRank.transform.localRotation = Quaternion.identity;
				myRank.transform.localScale = Vector3.one;
				myRank.Initialize(list.my_rank, true, true);
				myRankingItem = myRank;
			}
		}
		// The grid is laid out before the scroll view is reset, so the reset works on the new row
		// positions.
		this.gridObj.Reposition();
		this.scrollviewObj.ResetPosition();
		// Automatic scrolling to the user's row happens only in the 0 and 0 view.
		if (myRankingItem != null && this.CurrentRankLevelView == 0 && this.CurrentRankView == 0) {
			this.CenterMyRank(myRankingItem.gameObject);
		}
		if(gridObj.transform.childCount == 0)
		{
			// The label is shown only when no row was added; GetRankingList hides it again before
			// each request.
			lblNoResult.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// GET CENTER MY RANK
	/// </summary>
	private void CenterMyRank(GameObject myRank) {
		// myIndex is 1-based, and div is how many cells fit in the view. With a view 500 high and
		// cells 100 high, div is 5. A row at 3 is already visible, so nothing scrolls. With 20
		// rows, a row at 17 has 3 below it, so the scroll bar goes to 1. A row at 10 gets a
		// UICenterOnChild that turns itself off after its first onCenter.
		int totalCount = this.gridObj.GetChildList().Count;
		int myIndex = this.gridObj.GetIndex(myRank.transform) + 1;
		float div = 0;
		Vector2 panelSize = this.scrollviewObj.panel.GetViewSize();
		div = panelSize.y / this.gridObj.cellHeight;
		if (myIndex <= div) {
			return;
		}
		if (totalCount - myIndex <= div) {
			this.scrollviewObj.verticalScrollBar.value = 1;
		} else {
			UICenterOnChild myRankCenter = NGUITools.AddMissingComponent<UICenterOnChild>(myRank);
			myRankCenter.onCenter = delegate(GameObject target) {
				myRankCenter.enabled = false;
			};
		}
	}

	/// <summary>
	/// The 0 and 0 pair also hides every lock overlay before the request.
	/// </summary>
	private void GotoMyRank() {
		this.CurrentRankView = 0;
		this.CurrentRankLevelView = 0;
		this.GetRankingList();
	}

	/// <summary>
	/// 全員のランキングを取得
	/// </summary>
	public void OnGetRankingList(string errorCode, string errorMessage, DataRow data) {
		// Errors are only logged; the grid keeps its previous rows.
		if (!string.IsNullOrEmpty(errorCode)) {
			Debug.Log(errorMessage);
			return;
		}
		OfficialRaceRankingListEntity list = (OfficialRaceRankingListEntity)data;
		if (list != null) {
			this.InitializeRankingList(list);
			// The overlays and later comparisons follow the rank and level in the response rather
			// than the values that were requested.
			this.CurrentRankView = list.rank;
			this.CurrentRankLevelView = list.level;
		}
	}

	public void GetRankingList() {
		lblNoResult.gameObject.SetActive(false);
		ModuleHandler.API.BattleRace.GetOfficialRaceRankingList(this.CurrentRankView, this.CurrentRankLevelView, (DelegateHttpCallback)this.OnGetRankingList);
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show() {
        // Registers back handling, returns from any open horse-owner profile to the ranking panel,
        // then loads the user's own ranking.
        ScriptBackButtonManager.AddBackFunction("RankingView", Hide);
		this.gameObject.SetActive(true);
        this.HideHorseOwnerDetail();
		this.GotoMyRank();
	}

	public void ShowRank1() {
		// Choosing a tier always restarts at level 1, while the level buttons below keep the
		// current tier.
		this.CurrentRankView = 1;
		this.CurrentRankLevelView = 1;
		this.GetRankingList();
	}

	public void ShowRank2() {
		this.CurrentRankView = 2;
		this.CurrentRankLevelView = 1;
		this.GetRankingList();
	}

	public void ShowRank3() {
		this.CurrentRankView = 3;
		this.CurrentRankLevelView = 1;
		this.GetRankingList();
	}

	public void ShowRankLevel1() {
		this.CurrentRankLevelView = 1;
		this.GetRankingList();
	}

	public void ShowRankLevel2() {
		this.CurrentRankLevelView = 2;
		this.GetRankingList();
	}

	public void ShowRankLevel3() {
		this.CurrentRankLevelView = 3;
		this.GetRankingList();
	}

    /// <summary>
    /// Swaps the ranking panel for the owner profile of the given user id; HideHorseOwnerDetail
    /// swaps them back.
    /// </summary>
    public void ShowHorseOwnerDetail(int userid)
    {
        rankingProperty.SetActive(false);
        this.HorseOwnerTab.gameObject.SetActive(true);
        this.HorseOwnerTab.ShowProfile(userid);
    }

    public void HideHorseOwnerDetail()
    {
        rankingProperty.SetActive(true);
        this.HorseOwnerTab.gameObject.SetActive(false);
    }
	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide() {
		if (null != this.gameObject) {
			// Unity destroys the object at the end of the frame, so the menu return and back-key
			// removal below still run.
			Destroy(this.gameObject);
		}
		BattleRaceTopView.Instance.BackToOfficialRaceMenu();
        ScriptBackButtonManager.Remove("RankingView");
	}
}
