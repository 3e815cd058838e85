/*
 * Shows a pop-up list of choices for one race-setting kind, builds one row per entry, and marks
 * the row that matches the current selection held by CreateBattleRaceView. Instance reuses a scene
 * object named "ListOption" or instantiates the prefab under "UI Root". SetListOption stores the
 * kind, callback and list before calling ShowListOption, because row highlighting switches on the
 * stored kind. Tapping a row passes its entry to the callback and then destroys the pop-up, as the
 * back button also does.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.XPath;

public class ListOptionManager : MonoBehaviour {

	/// <summary>
	/// option choose kind
	/// </summary>
	public enum CHOOSE_KIND
	{
		TRACK, // 競馬場
		DISTANCE, // 距離選択
		AGE, // 馬齢選択
		START_TIME, // 発走時刻
		SEX_LIMIT, // 性別制限
        RANK_LIMIT // クラス指定
	}

    // ラベル設定時に使うタイトルテキスト
    // 表示設定都合により多言語対応を行わないので定数にしている
    private const string TITLE_CHOOSE_DISTANCE   = "距離選択";
    private const string TITLE_CHOOSE_AGE        = "馬齢選択";
    private const string TITLE_CHOOSE_START_TIME = "発走時刻";
    private const string TITLE_CHOOSE_TRACK      = "競馬場";
    private const string TITLE_CHOOSE_SEX_LIMIT  = "性別制限";
    private const string TITLE_CHOOSE_RANK_LIMIT = "クラス指定";

    /// <summary>
    /// Called with the tapped list entry; when null, tapping a row neither reports nor closes the
    /// pop-up.
    /// </summary>
    System.Action<object> onChoose;

	private static ListOptionManager instance;
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static ListOptionManager Instance {
        get {
            // Unity destroyed objects compare equal to null, so after Hide destroys the pop-up the
            // next access finds or builds a fresh one.
            if (instance == null) {
                GameObject tmpListOptionGO = GameObject.Find ("ListOption");
                // prefab生成
                if (tmpListOptionGO == null) {
                    tmpListOptionGO = Instantiate (ResourcesManager.Load ("Prefabs/ListOptionCommon", true)) as GameObject;
                    tmpListOptionGO.name = "ListOption";
                    // Parenting under "UI Root" and resetting local position and scale keeps the
                    // pop-up centred at unit scale whatever the prefab's stored transform is.
                    tmpListOptionGO.transform.parent = GameObject.Find ("UI Root").transform;
                    tmpListOptionGO.transform.localPosition = Vector3.zero;
                    tmpListOptionGO.transform.localScale    = Vector3.one;
                    ScriptCameraPopup.Instance.AddToCamera (tmpListOptionGO);
                }
                // GetComponent returns null if the found "ListOption" object has no
                // ListOptionManager.
                instance = tmpListOptionGO.GetComponent<ListOptionManager>();

            }
            return instance;
        }
    }

    [SerializeField] protected
    UIGrid gridOfListOption;
	[SerializeField] protected
	UIScrollView scrollViewOfListOption;
    [SerializeField] protected
    GameObject optionObject;

	[SerializeField] private
    GUIButton backBtn;

    [SerializeField] private
    UILabel lblTitle;

    [SerializeField] private
    UILabel lblNoteForStartTimeOption;

	/// <summary>
	/// Replaced by reference in SetListOption, so later changes to the caller's list show up on the
	/// next rebuild.
	/// </summary>
	List<object> listOption = new List<object> ();
    int countListOption;
    CHOOSE_KIND kind;

    void Start()
    {
        // The back button closes the pop-up by destroying it; no choice is reported.
        backBtn.onClick = Hide;
    }

	// Update is called once per frame
	void Update () {
	
	}

	public void SetListOption(List<object> pListOption, Action<object> onChoose, CHOOSE_KIND pKind) {
        kind = pKind;
        this.onChoose = onChoose;
        listOption = pListOption;
        ShowListOption ();

        switch (kind) {
        case CHOOSE_KIND.DISTANCE:
            lblTitle.text = TITLE_CHOOSE_DISTANCE;
            break;

        case CHOOSE_KIND.AGE:
            lblTitle.text = TITLE_CHOOSE_AGE;
            break;

        case CHOOSE_KIND.START_TIME:
            lblTitle.text = TITLE_CHOOSE_START_TIME;
            break;

        case CHOOSE_KIND.TRACK:
            lblTitle.text = TITLE_CHOOSE_TRACK;
            break;

        case CHOOSE_KIND.SEX_LIMIT:
            lblTitle.text = TITLE_CHOOSE_SEX_LIMIT;
            break;
            
        case CHOOSE_KIND.RANK_LIMIT:
            lblTitle.text = TITLE_CHOOSE_RANK_LIMIT;
            break;
        }

        // The extra note label shows only for START_TIME and is hidden for every other kind.
        bool isVisibleNote = (kind == CHOOSE_KIND.START_TIME);
        lblNoteForStartTimeOption.gameObject.SetActive(isVisibleNote);
    }

	void ShowListOption() {
		// Old rows are removed first, so calling SetListOption again replaces the list instead of
		// appending to it.
		Utils.DestroyAllChilren(gridOfListOption.transform);
		for (int i = 0; i < listOption.Count; i++) {
			GameObject tmpOptionObj = (GameObject)Instantiate(optionObject);
            tmpOptionObj.name = "OptionObj";
			tmpOptionObj.transform.parent = gridOfListOption.transform;
			tmpOptionObj.transform.localScale = new Vector3(1, 1, 1);
			// control option
            OptionObjectManager controller = tmpOptionObj.GetComponent<OptionObjectManager> ();
            var tmpOption = listOption [i];
            // Both casts use "as", so an entry of another type yields null and its row stays
            // unhighlighted for the kinds that check these casts.
            var option = tmpOption as BattleRaceConditionOptionEntity;
            var trackOption = tmpOption as BattleRaceTrackOptionEntity;
            bool isActive = false;
            switch (kind) {
            case CHOOSE_KIND.DISTANCE:
                // check choose item
                isActive = (CreateBattleRaceView.Instance.ChooseDistance.ToString () == listOption[i].ToString());
                break;
            case CHOOSE_KIND.AGE:
                // check choose item
                isActive = (option != null && CreateBattleRaceView.Instance.ChooseAgeID == option.key);
                break;
            case CHOOSE_KIND.START_TIME:
                // check choose item
                isActive = (option != null && CreateBattleRaceView.Instance.ChooseBattleTimeStartID == option.key);
                break;
            case CHOOSE_KIND.TRACK:
                // check choose item
                isActive = (trackOption != null && CreateBattleRaceView.Instance.ChooseBattleTrackID == trackOption.key);
                // For TRACK, the selected row's index moves the grid: 0–3 pins it to the top at y
                // 140, 10–13 to the bottom at y -140, and others centre it, so index 12 gives
                // Bottom.
                if (isActive) {
                    CheckIndexTrack(i);
                }
                break;
            case CHOOSE_KIND.SEX_LIMIT:
                // check choose item
                isActive = (option != null && CreateBattleRaceView.Instance.ChooseBattleSexLimitID == option.key);
                break;
            case CHOOSE_KIND.RANK_LIMIT:
                // check choose item
                isActive = (option != null && CreateBattleRaceView.Instance.ChooseBattleRankLimitID == option.key);
                break;
            }
            // tmpOption is declared inside the loop, so each row's lambda captures its own entry;
            // the callback runs before Hide destroys the pop-up.
            controller.SetValue(tmpOption, ()=>{
				if (onChoose != null) {
					onChoose(tmpOption);
					Hide();
				}
			}, isActive);
		}
	}

	void Hide() {
		if (null != gameObject)
			Destroy(gameObject);
	}

    /// <summary>
    /// Same placement rule as the track version, with 8–11 as the bottom band; Reposition re-lays
    /// out the grid after the pivot changes.
    /// </summary>
    void CheckIndexDistance(int index) {
        if (8 <= index && index <= 11) {
            gridOfListOption.pivot = UIWidget.Pivot.Bottom;
            gridOfListOption.transform.localPosition = new Vector3 (0f, -140f, 0f);
        } else if (0 <= index && index <= 3) {
            gridOfListOption.pivot = UIWidget.Pivot.Top;
            gridOfListOption.transform.localPosition = new Vector3 (0f, 140f, 0f);
        } else {
            gridOfListOption.pivot = UIWidget.Pivot.Center;
            gridOfListOption.transform.localPosition = Vector3.zero;
        }
        gridOfListOption.Reposition ();
    }
    void CheckIndexTrack(int index) {
        if (10 <= index && index <= 13) {
            gridOfListOption.pivot = UIWidget.Pivot.Bottom;
            gridOfListOption.transform.localPosition = new Vector3 (0f, -140f, 0f);
        } else if (0 <= index && index <= 3) {
            gridOfListOption.pivot = UIWidget.Pivot.Top;
            gridOfListOption.transform.localPosition = new Vector3 (0f, 140f, 0f);
        } else {
            gridOfListOption.pivot = UIWidget.Pivot.Center;
            gridOfListOption.transform.localPosition = Vector3.zero;
        }
        gridOfListOption.Reposition ();
    }
}
