/*
 * Drives the farm scene: it loads one user's map and facilities from server callbacks,
 * instantiates prefabs for open squares, facilities, horses and construction pieces, and routes
 * finger taps, drags and pinches to selection, object moves or camera moves. Build, edit,
 * level-up, reserve and remove flows each send a request through the Farm API, and the callback
 * updates selectedObject, dragObjects and userFacilities. These three pieces of shared state, plus
 * currentState and the GUI state from HomeGUIManager, decide what each gesture does.
 * userFacilities must be stored by OnLoadData before anything that reads UserMap runs, and
 * builderInfo must arrive before IsEnoughBuilber is called.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using FENVELIX;


public class HomeManager : MonoBehaviour
{
    /// <summary>
    /// Shorthand that reads ModuleHandler.API.Farm on every access; the class also calls the full
    /// path for the same API.
    /// </summary>
    private static FENVELIX.WelleVik.API.FarmAPI Farm { get { return ModuleHandler.API.Farm; } }

    public bool isTest = false;
    /// <summary>
    /// Normal lets taps through but blocks object dragging; Build and Edit block taps and are the
    /// only states in which CanDragObject allows moving the selected object.
    /// </summary>
    public enum State
    {
        Normal,
        Build,
        Edit
    };
    
	/// <summary>
	/// World units per grid square; x grid maps to world x and y grid maps to world z, both at 1,
	/// so grid and world coordinates match.
	/// </summary>
	private const float squareDistanceX = 1;
	private const float squareDistanceY = 1;
    [HideInInspector]
    public List<DragObject> dragObjects = new List<DragObject>();
    [HideInInspector]
    public List<DragObject> openSquares = new List<DragObject>();
    [HideInInspector]
    public List<HorseScript> horseObjects = new List<HorseScript>();
    [HideInInspector]
    public List<DragObject> constructionObjects = new List<DragObject>();
    
    protected Vector3 FAR_POSITION = new Vector3(0, 900, 0);
    /// <summary>
    /// Set in Awake; static helpers such as GetCornerFromPosition read the map through it.
    /// </summary>
    public static HomeManager Instance = null;
    /// <summary>
    /// Static gates checked first in CanTap and CanDrag, so other code can switch off input for the
    /// whole scene.
    /// </summary>
    public static bool isBlockTap = false;
    public static bool isBlockDrag = false;

    [SerializeField]
    private GameObject[] selectedSymbols;
    [SerializeField]
    private UILabel lblFarmName = null;
    [SerializeField]
    private GameObject titleObject;
    [SerializeField]
    private GameObject anchorTopRightObject;
    [SerializeField]
    private GameObject topTitleFriendObject;
    [SerializeField]
    private UILabel friendOwnerName;
    [SerializeField]
    private UILabel friendFarmName;

    /// <summary>
    /// Empty ground square last tapped in farm mode with a free builder; CreateFacility uses it as
    /// the new facility's corner when it is not INVALID_CORNER.
    /// </summary>
    private Vector2 selectedSquare = Define.INVALID_CORNER;
    /// <summary>
    /// Facility that tap, create, edit, level-up and reserve flows act on; several server callbacks
    /// read it, so it has to still hold the same object when the response arrives.
    /// </summary>
    public DragObject selectedObject;
    public List<ItemComposeRecipeEntity> itemComposeRecipeList;
    public ItemComposeRecipeEntity itemComposeSelected;
    private UserFacilitiesEntity userFacilities;
    /// <summary>
    /// Object picked when a drag gesture starts; CanDragObject needs it to be selectedObject before
    /// the object can be moved.
    /// </summary>
    private DragObject draggingObject;
    private GameObject selectedSymbol;
    private State currentState = State.Normal;
    /// <summary>
    /// GUI state opened by DoActionPrevScreen; Instance_onPopupClose waits for that state to close
    /// before unmuting popups and setting this back to None.
    /// </summary>
    private FARM_GUI_STATE targetState = FARM_GUI_STATE.None;
    private string currentTrophyUrl;
    /// <summary>
    /// Added once in Start; a shake calls OnShakedDevice.
    /// </summary>
    private ShakeDevice shakeManager;



    // Builder
    private BuilderInfoEntity builderInfo;

    /// <summary>
    /// Null until OnUpdateBuilderInfo succeeds.
    /// </summary>
    public BuilderInfoEntity BuilderInfo
    {
        get
        {
            return builderInfo;
        }
    }

    /// <summary>
    /// Proxies userFacilities.mapStatus, so it only works after OnLoadData has stored
    /// userFacilities.
    /// </summary>
    public MapStatus UserMap
    {
        get
        {
            return userFacilities.mapStatus;
        }
        set
        {
            userFacilities.mapStatus = value;
        }
    }

    public State CurrentState
    {
        get { return currentState; }
    }

    public string FarmName
    {
        set
        {
            lblFarmName.text = value;
        }
    }

    /// <summary>
    /// The four world corners in order (LeftX,LeftY), (RightX,LeftY), (RightX,RightY),
    /// (LeftX,RightY), which walks once around the map rectangle.
    /// </summary>
    public Vector3[] MapCorners
    {
        get
        {
            Vector3[] corners = new Vector3[4];
            corners[0] = GetCornerPosition(UserMap.LeftX, UserMap.LeftY);
            corners[1] = GetCornerPosition(UserMap.RightX, UserMap.LeftY);
            corners[2] = GetCornerPosition(UserMap.RightX, UserMap.RightY);
            corners[3] = GetCornerPosition(UserMap.LeftX, UserMap.RightY);

            return corners;
        }
    }

    /// <summary>
    /// Center in grid units turned into world space; for topleft (2,3), width 10 and height 6 this
    /// is GetCornerPosition(7,6), giving (7, 0.15, 6).
    /// </summary>
    public Vector3 MapCenter
    {
        get
        {
            Vector3 pos = GetCornerPosition(UserMap.topleft_x + UserMap.width / 2f, UserMap.topleft_y + UserMap.height / 2f);

            return pos;
        }
    }

    /// <summary>
    /// Object under the finger when a finger drag began; cleared at finger drag end, and
    /// CanDragObject requires it to match draggingObject.
    /// </summary>
    private DragObject firstDragObject;

    #region Loading
    /// <summary>
    /// Sets the singleton before any Start runs, clears the harvest-all flag, and asks the purchase
    /// manager to load the product list.
    /// </summary>
    void Awake()
    {
        Instance = this;
        isHavestingAll = false;
        SingletonMonoBehaviour<PurchaseDataManager>.Instance.LoadProductListFromGameserver();
    }

    /// <summary>
    /// Start is a coroutine. It installs the shake detector once, turns off the HTTP loading
    /// indicator and extends the long loading screen. After 0.1 seconds it loads either a friend's
    /// farm or the login user's farm with OnLoadData, preloads the item compose list, and places
    /// the race campaign element.
    /// </summary>
    IEnumerator Start()
    {
        if (shakeManager == null)
        {
            shakeManager = gameObject.AddComponent<ShakeDevice>();
            shakeManager.SetShakeParameters();
            shakeManager.OnShakedDevice = OnShakedDevice;
        }

        HttpRequest.isShowLoading = false;
        ScriptLongLoadingManager.Prolong();

        yield return new WaitForSeconds(0.1f);

        // Either DataManager entry flag means the scene was opened to view another farm;
        // ViewFarmFriend reads the target from DataManager.friendSelected.
        if (DataManager.isShowFarmBySceneFriend || DataManager.isViewFarmFromHorseDetail)
        {
            ViewFarmFriend();
        }
        else
        {
            this.ViewFarmByID(DataManager.loginUserInfo.id, DataManager.loginUserInfo.nickname, DataManager.loginUserInfo.userStatus.farm_name, OnLoadData);
        }

        ModuleHandler.API.Farm.GetItemComposeList(0, OnPreLoadItemComposeData);

        RaceCampaignManager.Instance.SetData(new Vector3(-58, -445, 0), false);
    }

    /// <summary>
    /// The error code is not checked; only non-empty data is handed to the popup stored at index 12
    /// of HomeGUIManager.Popups.
    /// </summary>
    void OnPreLoadItemComposeData(string errorCode, string errorMessage, List<ItemComposeRecipeEntity> data)
    {
        if(data != null && data.Count > 0)
        {
            ItemComposeListPopup popup = (ItemComposeListPopup)HomeGUIManager.Instance.Popups[12];
            popup.LoadPreData(data);
        }
    }

    /// <summary>
    /// Acts only on success with data and while the Farm scene is still loaded, so a response that
    /// arrives after leaving the scene is ignored.
    /// </summary>
    private void OnLoadData(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode) && data != null && Application.loadedLevelName == "Farm")
        {
            currentState = State.Normal;
            HideSelectedSymbol();
            this.userFacilities = (UserFacilitiesEntity)data;

            currentTrophyUrl = userFacilities.trophy_url;

            // Open squares and MapManager are rebuilt first; LoadFacilities gets Time.deltaTime as
            // the delay OnLoadFacilities waits before it closes the loading screen.
            this.LoadMapStatus(this.userFacilities.mapStatus);

            this.LoadFacilities(Time.deltaTime);
            // Builder info is fetched again on every farm load, because IsEnoughBuilber depends on
            // it.
            UpdateBuilderInfo();

            // titleObject is hidden in both branches; only a friend's farm shows the friend title
            // with the stored farm and owner names.
            if (IsShowingFarmFriend)
            {
                titleObject.SetActive(false);
                topTitleFriendObject.SetActive(true);
                friendFarmName.text = CurrentFarmName;
                friendOwnerName.text = CurrentNickName;
            }
            else
            {
                titleObject.SetActive(false);
                topTitleFriendObject.SetActive(false);
            }

            RaceCampaignManager.Instance.SetEnable(!IsShowingFarmFriend);
        }
    }

    /// <summary>
    /// Init home with user_id
    /// </summary>
    /// <param name="user_id"></param>
    public void ViewFarmByID(int user_id, string _nickName, string _farmName, DelegateHttpCallback callback)
    {
        // Nothing happens when user_id is already CurrentUserId, so the callback never fires for
        // the farm already shown. The friend flag comes from comparing against the login id, and
        // DataManager.friendSelected is overwritten even when the id is the user's own.
        if (this.CurrentUserId != user_id)
        {
            this.CurrentUserId = user_id;
            this.CurrentNickName = _nickName;
            this.CurrentFarmName = _farmName;

            this.IsShowingFarmFriend = !(this.CurrentUserId == DataManager.loginUserInfo.id);

            ModuleHandler.API.Farm.GetUserFacillites(this.CurrentUserId, callback);
            DataManager.friendSelected = new FriendEntity();
            DataManager.friendSelected.friend_id = CurrentUserId;
            DataManager.friendSelected.nickname = CurrentNickName;
            DataManager.friendSelected.farm_name = CurrentFarmName;
        }
    }

    public void LoadFacilities(float delayTime)
    {
        StartCoroutine(OnLoadFacilities(delayTime));
    }

    /// <summary>
    /// Destroys the previous open-square objects and builds one from a fixed prefab for each entry
    /// in mapStatus.openList, then passes the map to MapManager.
    /// </summary>
    public void LoadMapStatus(MapStatus mapStatus)
    {
        
        // Walks backwards so RemoveAt does not shift entries still to be visited; null entries are
        // skipped and stay in the list.
        int totalDestroy = this.openSquares.Count;
        while (totalDestroy > 0)
        {
            totalDestroy--;
            if (this.openSquares[totalDestroy] != null)
            {
                Object.DestroyImmediate(this.openSquares[totalDestroy].gameObject);
                this.openSquares.RemoveAt(totalDestroy);
            }
        }

        foreach (OpenSquare square in mapStatus.openList)
        {
            // Every open square uses the same prefab; if it fails to load, that square gets no
            // object.
            Object resource = ResourcesManager.Load("Prefabs/Home/Houses/a/3");
            if (resource != null)
            {
                GameObject gameObject = (GameObject)Object.Instantiate(resource);

                DragObject dragObject = gameObject.GetComponent<DragObject>();
                dragObject.CornerSquare = new Vector2(square.x, square.y);
                // GetPosition centers the object on its footprint: corner (3,4) with SquareSize
                // (1,1) gives world (3.5, 0.15, 4.5).
                dragObject.transform.position = GetPosition(dragObject.CornerSquare, dragObject.SquareSize);

                this.openSquares.Add(dragObject);
            }
        }

        MapManager.Instance.UpdateMap(mapStatus);
    }

    /// <summary>
    /// Tears down the old facilities and horses one per frame, rebuilds facilities from
    /// userFacilities, and may show construction. It switches the GUI for own or friend view, waits
    /// delayTime, then either requests horses or hides the menus, closes the loading screen and
    /// refreshes paths.
    /// </summary>
    private IEnumerator OnLoadFacilities(float delayTime)
    {
        // Both loops yield while enumerating, so neither list may change during those frames or
        // the enumerator throws; they are cleared only after both loops end.
        foreach (DragObject _dragObject in dragObjects)
        {
            _dragObject.Destroy();
            yield return new WaitForEndOfFrame();
        }

        foreach (HorseScript _horseObject in horseObjects)
        {
            _horseObject.HideHUD();
            Destroy(_horseObject.gameObject);
            yield return new WaitForEndOfFrame();
        }

        this.dragObjects.Clear();
        this.horseObjects.Clear();

        HideConstruction();
        // Reserved facilities stay in userFacilities.facilites but get no object on the map.
        foreach (FacilityEntity facility in this.userFacilities.facilites)
        {
            if (!facility.IsReserved())
            {
                DragObject dragObject = LoadFacility(facility, false);
                if (dragObject != null)
                {
                    this.dragObjects.Add(dragObject);
                }
            }
        }

        // Construction pieces appear only when direction is non-negative and the facility of type
        // 4 is currently upgrading.
        if (userFacilities.direction >= 0)
        {
            FacilityEntity officeHouse = userFacilities.facilites.Find(item => item.facility_type == 4);
            if (officeHouse != null && officeHouse.IsUpgrading())
            {
                ShowConstruction(userFacilities.direction);
            }
        }

        if (!IsShowingFarmFriend)
        {
            HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Home);
            HomeGUIManager.Instance.SetShowInformation(0);
        }
        else
        {
            HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.ViewFarmFriend);
        }

        yield return new WaitForSeconds(delayTime);

        // The loading indicator flag is off while the horses request is issued and is set back on
        // once the loading screen is gone.
        HttpRequest.isShowLoading = false;

        if(!IsShowingFarmFriend)
        {
            ModuleHandler.API.Farm.GetFarmHorses(OnLoadHorsesFarm);
        }
        else
        {
            MainMenuManager.Instance.HideBottonMenu();
            MainMenuManager.Instance.HideUserInfo();
        }

        ScriptLongLoadingManager.Instance.StopProlong();
        ScriptLongLoadingManager.Instance.LoadingOffImmediate();
        ScriptLongLoadingManager.Instance.Dissapear();

        HttpRequest.isShowLoading = true;

        MapManager.Instance.UpdatePaths();
    }

    /// <summary>
    /// Unlike the other callbacks, this one requires errorCode to be null rather than empty. Each
    /// horse gets a box collider so PickObject's raycast can hit it, and it starts at a random
    /// point on the map edge. Camera, GUI state and the model wait run even on error.
    /// </summary>
    private void OnLoadHorsesFarm(string errorCode, string errorMessage, List<HorseEntity> horses)
    {
        if (errorCode == null && Application.loadedLevelName == "Farm")
        {
            foreach (HorseEntity horseEntity in horses)
            {
                Object resource = ResourcesManager.Load("Prefabs/Home/Horses/HorseInFarm");
                GameObject go = Instantiate(resource) as GameObject;
                BoxCollider bc = go.AddComponent<BoxCollider>();
                bc.center = new Vector3(0.0f, 0.3f, 0.0f);
                bc.size = new Vector3(0.2f, 0.6f, 1.0f);
                //random position
                MapStatus userMap = userFacilities.mapStatus;
                // These defaults are always replaced, because Random.Range with int bounds returns
                // 0 to 3 and every value has a case.
                int start_x = userMap.LeftX;
                int start_y = userMap.LeftY;
                // Picks a side: 0 and 1 are the edges at topleft_y and topleft_y + height, 2 and 3
                // are the edges at topleft_x and topleft_x + width. For topleft (0,0), width 8 and
                // height 6, case 3 gives x = 8 and y from 0 to 5.
                int _xy = UnityEngine.Random.Range(0, 4);
                switch(_xy)
                {
                    case 0:
                        start_x = UnityEngine.Random.Range(userMap.topleft_x, userMap.topleft_x + userMap.width);
                        start_y = userMap.topleft_y;
                        break;
                    case 1:
                        start_x = UnityEngine.Random.Range(userMap.topleft_x, userMap.topleft_x + userMap.width);
                        start_y = userMap.topleft_y + userMap.height;
                        break;
                    case 2:
                        start_x = userMap.topleft_x;
                        start_y = UnityEngine.Random.Range(userMap.topleft_y, userMap.topleft_y + userMap.height);
                        break;
                    case 3:
                        start_x = userMap.topleft_x + userMap.width;
                        start_y = UnityEngine.Random.Range(userMap.topleft_y, userMap.topleft_y + userMap.height);
                        break;
                }
                go.transform.position = GetCornerPosition(start_x, start_y);
                HorseScript horse = go.GetComponent<HorseScript>();
                horse.SetStartCorner(new Vector2(start_x, start_y));
                if (horse != null)
                {
                    horse.UpdateData(horseEntity);
                    horse.ShowHUD();
                    this.horseObjects.Add(horse);
                }
            }
        }

        HomeCamera.Instance.ChangeToHome();
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Home);
        StartCoroutine(_LoadMapCompleted());
    }

    /// <summary>
    /// Checks every frame until each horse reports ModelLoaded; an empty list passes at once
    /// because TrueForAll on an empty list is true. It then ends the loading screen and runs any
    /// pending scene action.
    /// </summary>
    IEnumerator _LoadMapCompleted()
    {
        bool isLoaded = horseObjects.TrueForAll(m => m.ModelLoaded);

        while (!isLoaded)
        {
            isLoaded = horseObjects.TrueForAll(m => m.ModelLoaded);
            yield return new WaitForEndOfFrame();
        }

        HttpRequest.isShowLoading = true;
        ScriptLongLoadingManager.Instance.StopProlong();
        ScriptLongLoadingManager.Instance.LoadingOffImmediate();

        DoActionPrevScreen();
    }

    /// <summary>
    /// Runs a pending DataManager.mustAction whose next step targets the Farm scene, then clears it
    /// so it runs once. When actionParam is set, it selects the first facility whose facility_type
    /// in text form equals it, for example "5" matches type 5.
    /// </summary>
    void DoActionPrevScreen()
    {
        if (DataManager.mustAction != null && DataManager.mustAction.next != null &&
            DataManager.mustAction.next.sceneName == SCENE.Farm)
        {
            if (!string.IsNullOrEmpty(DataManager.mustAction.next.actionParam))
            {
                selectedObject = this.dragObjects.Find(p => p.data.facility_type.ToString() == DataManager.mustAction.next.actionParam);
            }
         

            switch (DataManager.mustAction.next.Action)
            {
                case EnumSceneAction.FARM_HOUSE_LEVEL_UP:

                    if (selectedObject != null)
                    {
                        selectedObject.data.upgrade_times = -1;
                        // UserFinish when a timer runs or the facility is upgrading or building;
                        // otherwise HouseDetail below level_max and HouseNextInfo at it. For
                        // example, level 3 of 5 with no timer opens HouseDetail.
                        targetState = selectedObject.data.time_remain > 0 || selectedObject.data.IsUpgrading() || selectedObject.data.IsBuilding()
                                       ? FARM_GUI_STATE.UserFinish
                                       : selectedObject.data.facility_level < selectedObject.data.level_max
                                         ? FARM_GUI_STATE.HouseDetail : FARM_GUI_STATE.HouseNextInfo;
                    }
                    
                    break;
                case EnumSceneAction.FARM_HOUSE_DETAIL:
                    if (selectedObject != null)
                    {
                        targetState = FARM_GUI_STATE.UserHouseDetail;
                    }
                    break;
                case EnumSceneAction.FARM_SHOP_LIST:
                    targetState = FARM_GUI_STATE.HouseGroup;
                    break;
                case EnumSceneAction.FARM_BUILDER:
                    targetState = FARM_GUI_STATE.BuyBuilerInfo;
                    break;
            }

            // For any target, popups are muted and the close handler is attached before the state
            // change; the camera switches to farm view unless the target is Home.
            if (targetState != FARM_GUI_STATE.None)
            {
                if (targetState != FARM_GUI_STATE.Home)
                {
                    HomeCamera.Instance.ChangeToFarm();
                }

                PopupManager.ForceMute = true;

                HomeGUIManager.Instance.onPopupClose += Instance_onPopupClose;
                HomeGUIManager.Instance.ChangeToState(targetState);
            }

            DataManager.mustAction = null;
        }
    }

    /// <summary>
    /// Detaches itself only when the closed state is the target, so other popups closing in between
    /// leave popups muted.
    /// </summary>
    void Instance_onPopupClose(FARM_GUI_STATE state)
    {
        if(targetState == state)
        {
            HomeGUIManager.Instance.onPopupClose -= Instance_onPopupClose;

            PopupManager.ForceMute = false;
            targetState = FARM_GUI_STATE.None;
        }
    }
    #endregion

    #region Events

    /// <summary>
    /// Gesture handlers are attached here and detached in OnDisable; both lists must stay in step
    /// or a disabled manager keeps receiving gestures.
    /// </summary>
    public void OnEnable()
    {
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
        FingerGestures.OnTap += OnTap;
        FingerGestures.OnDragBegin += OnDragBegin;
        FingerGestures.OnDragMove += OnDrag;
        FingerGestures.OnPinchMove += OnPinchMove;
    }

    public void OnDisable()
    {
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
        FingerGestures.OnTap -= OnTap;
        FingerGestures.OnDragBegin -= OnDragBegin;
        FingerGestures.OnDragMove -= OnDrag;
        FingerGestures.OnPinchMove -= OnPinchMove;
    }

    #endregion

    #region Tap


    /// <summary>
    /// Taps are allowed only when not blocked, in State.Normal, with the GUI in Farm, ConfirmPanel,
    /// None or Home, and while no SubMenu is moving.
    /// </summary>
    bool CanTap(Vector2 fingerPos)
    {
        if (isBlockTap) 
            return false;

        if (currentState == State.Build)
        {
            return false;
        }

        if (currentState == State.Edit)
        {
            return false;
        }

        if (HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.Farm
            && HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.ConfirmPanel
            && HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.None
            && HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.Home)
        {
            return false;
        }

        if (SubMenu.isMoving)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Every GUI state except Home counts as farm mode, None included.
    /// </summary>
    bool IsFarmMode()
    {
        if(HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Home)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gates run in order: open popup or one closed under 0.5 seconds ago, GUI popup flag, CanTap,
    /// popup icons, then GUI buttons. If a popup closed at 10.0 seconds, a tap at 10.3 gives -0.3,
    /// which is above -0.5 and is ignored, while a tap at 10.6 proceeds.
    /// </summary>
    public void OnTap(Vector2 fingerPos)
    {
        if (PopupManager.isShow || PopupManager.closedTimeStamp - Time.realtimeSinceStartup > -0.5f)//popup or gui action 
        {
            return;
        }

        if (GUIButton.isPopupAppear)
        {
            return;
        }

        if (!CanTap(fingerPos))
            return;

        if (IsTapOnPopupIcon(fingerPos))
            return;

        if (IsTouchOnButton(fingerPos))
            return;

        DragObject tapObject = PickObject(fingerPos);

        // A tapped horse only does something in Farm GUI state and only for a horse the user does
        // not own, which asks to visit its owner's farm.
        if (tapObject != null)
        {
            HorseScript horseScript = tapObject.gameObject.GetComponent<HorseScript>();
            if (horseScript != null)
            {
                if (HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Farm && !horseScript.isMyHorse)
                {
                    this.SwitchToConfirmFriendFarm(horseScript.OwnerID, horseScript.User_NickName, horseScript.Farm_Name);
                }
            }
            else
            {
                // The tapped facility becomes the selection, and the first matching action runs:
                // harvest, cook harvest, finish, entering Farm mode from Home, finish dialog while
                // a timer runs, house detail, otherwise RemoveBlock. A tap from Home therefore
                // only enters Farm mode unless a harvest or finish applies.
                if (selectedObject != null)
                    selectedObject.Selected = false;

                selectedObject = tapObject;
                selectedObject.Selected = true;
                if (selectedObject.CanHavest())
                {
                    selectedObject.StartHavest();
                }
                else if (selectedObject.CanHavestCook())
                {
                    selectedObject.StartHavest();
                }
                else if (selectedObject.CanFinish())
                {
                    selectedObject.AutoFinish();
                }
                else if (!IsFarmMode())
                {
                    HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
                }
                else if(selectedObject.data.time_remain > 0)
                {
                    HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.UserFinish);
                }
                else if(selectedObject.IsHouse())
                {
                    HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.UserHouseDetail);
                }
                else
                {
                    HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.RemoveBlock);
                }
            }
        }
        else
        {
            // Empty ground clears the selection; a square inside the map opens the house list only
            // with a free builder and outside Home, otherwise the GUI goes to Farm.
            if (selectedObject != null)
            {
                selectedObject.Selected = false;
                selectedObject = null;
            }
            
            Vector2 cornerSquare = GetHitSquare(fingerPos);
            if (cornerSquare != Define.INVALID_CORNER && IsEnoughBuilber() && IsFarmMode())
            {
                selectedSquare = cornerSquare;
                HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.HouseGroup);
            }
            else
            {
                HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
            }
        }
    }

    /// <summary>
    /// The first facility whose popup icon is hit and that has a harvest or finish action takes the
    /// tap; an icon hit with no action lets the search continue.
    /// </summary>
    public bool IsTapOnPopupIcon(Vector2 fingerPos)
    {
        foreach (DragObject facility in dragObjects)
        {
            if (facility.IsTapOnPopupIcon(fingerPos))
            {
                if (facility.CanHavest())
                {
                    facility.StartHavest();
                    return true;
                }
                else if (facility.CanHavestCook())
                {
                    facility.StartHavest();
                    return true;
                }
                else if (facility.CanFinish())
                {
                    facility.AutoFinish();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Raycasts from the GUI camera with no layer mask and reports a button only when the nearest
    /// hit is on that camera's layer, so a world collider in front gives false.
    /// </summary>
    public bool IsTouchOnButton(Vector2 fingerPos)
    {
        Camera guiCam = HomeGUIManager.Instance.GuiCamera;
        Ray ray = guiCam.ScreenPointToRay(fingerPos);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit) && hit.transform.gameObject.layer == guiCam.gameObject.layer)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes the nearest collider under the finger and climbs its parents to find a DragObject; a
    /// hit that is not Selectable returns null, as does a miss.
    /// </summary>
    public DragObject PickObject(Vector2 fingerPos)
    {
        Vector3 inputPos = new Vector3(fingerPos.x, fingerPos.y, 0);
        Ray ray = Camera.main.ScreenPointToRay(inputPos);
        DragObject dragObject = null;

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            GameObject gameObject = hit.transform.gameObject;
            dragObject = gameObject.GetComponentInParent<DragObject>();
            if (dragObject != null && !dragObject.Selectable)
            {
                return null;
            }
        }
        return dragObject;
    }

    /// <summary>
    /// Only the ground layer within 100 units counts. The hit point is turned into a corner for a
    /// 1×1 square, so world (4.3, z 2.9) gives floor(3.8), floor(2.4) = (3,2), and a corner outside
    /// the map gives INVALID_CORNER.
    /// </summary>
    private Vector2 GetHitSquare(Vector2 fingerPos)
    {
        Vector2 cornerSquare = Define.INVALID_CORNER;
        Vector3 inputPos = new Vector3(fingerPos.x, fingerPos.y, 0);

        Ray ray = Camera.main.ScreenPointToRay(inputPos);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100f, 1 << Define.GROUND_LAYER))
        {
            Vector2 newCorner = GetCornerFromPosition(hit.point, new Vector2(squareDistanceX, squareDistanceY));
            if (userFacilities.mapStatus.IsInsideMap(newCorner))
            {
                cornerSquare = newCorner;
            }
        }

        return cornerSquare;
    }
    #endregion

    #region Drag


    /// <summary>
    /// Unlike taps, drags are allowed in ViewFarmFriend and blocked in Home; a start point on a GUI
    /// button also blocks them.
    /// </summary>
    private bool CanDrag(Vector2 startPos)
    {
        if (isBlockDrag)
            return false;

        if (IsTouchOnButton(startPos))
            return false;

        if (HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.None
            && HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.Farm
            && HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.ConfirmPanel
            && HomeGUIManager.Instance.CurrentState != FARM_GUI_STATE.ViewFarmFriend)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The selected object moves only if the same object was picked by the drag and by the first
    /// finger, it is Dragable, and the state is Build or Edit; otherwise OnDrag pans the camera.
    /// </summary>
    private bool CanDragObject()
    {
        if (selectedObject == null)
        {
            return false;
        }

        if (draggingObject != selectedObject)
        {
            return false;
        }

        if (firstDragObject != draggingObject)
        {
            return false;
        }

        if (!selectedObject.Dragable)
        {
            return false;
        }

        if (currentState == State.Normal)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// draggingObject is only filled when empty and this method never clears it; CreateFacility and
    /// StartEdit also assign it.
    /// </summary>
    public void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        if (!CanDrag(startPos))
            return;

        if (draggingObject == null)
        {
            draggingObject = PickObject(fingerPos);
        }
    }

    /// <summary>
    /// CanDrag is checked against the current finger position, so a drag over a GUI button does
    /// nothing.
    /// </summary>
    public void OnDrag(Vector2 fingerPos, Vector2 delta)
    {
        if (!CanDrag(fingerPos))
            return;

        if (CanDragObject() && IsFarmMode())
        {
            OnDragObject(selectedObject, fingerPos);
        }
        else
        {
            HomeCamera.Instance.Move(delta);
        }
    }

    /// <summary>
    /// Records the object under the first finger only while a dragging object exists;
    /// OnFingerDragEnd clears it, so each new finger drag has to start on the object again.
    /// </summary>
    private void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (draggingObject != null && firstDragObject == null)
        {
            firstDragObject = PickObject(fingerPos);
        }
    }

    private void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (firstDragObject != null)
        {
            firstDragObject = null;
        }
    }

    /// <summary>
    /// Moves only when the finger ray hits the ground within 100 units, and paths are recomputed
    /// after every accepted move.
    /// </summary>
    public void OnDragObject(DragObject dragObject, Vector2 fingerPos)
    {
        Vector3 inputPos = new Vector3(fingerPos.x, fingerPos.y, 0);
        Ray ray = Camera.main.ScreenPointToRay(inputPos);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100f, 1 << Define.GROUND_LAYER))
        {
            dragObject.OnDrag(hit.point);
            MapManager.Instance.UpdatePaths();
        }
    }

    #endregion


    #region Zoom

    /// <summary>
    /// Zoom is blocked in the Home GUI state.
    /// </summary>
    private bool CanZoomCamera()
    {
        if (HomeGUIManager.Instance.CurrentState == FARM_GUI_STATE.Home)
        {
            return false;
        }

        return true;
    }

    public void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (this.CanZoomCamera())
        {
            float zoomSpeed = 0.03f;
            // The pinch delta is negated and scaled by 0.03, so a delta of 10 zooms by -0.3.
            HomeCamera.Instance.ZoomCamera(-delta * zoomSpeed);
        }
    }
    #endregion




    #region Create new house
    /// <summary>
    /// Removes and destroys the selected object, which undoes a new placement; failed build and
    /// unreserve responses also call it.
    /// </summary>
    public void CancelCreate()
    {
        currentState = State.Normal;
        if (selectedObject != null)
        {
            selectedObject.Selected = false;
            dragObjects.Remove(selectedObject);
            selectedObject.Destroy();
            selectedObject = null;
        }
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
        MapManager.Instance.UpdatePaths();
    }

    /// <summary>
    /// Returns null when the facility has no prefab, and callers check for that. Rotation comes
    /// before the collider update, HUD and UpdateOriginalPos, so the stored original pose used by
    /// CancelEdit includes the rotation.
    /// </summary>
    public DragObject LoadFacility(FacilityEntity facility, bool updatePos)
    {
        DragObject dragObject = null;
        Object resource = facility.Prefab;

        if (resource != null)
        {
            GameObject go = (GameObject)Instantiate(resource);
            go.transform.localScale = facility.ModelScale;
            dragObject = go.GetComponent<DragObject>();
            dragObject.SetData(facility);
            dragObject.SetRotate(facility.facility_rotate, updatePos);
            // Update position after rotate to right corner position

            dragObject.UpdateCollider();
            dragObject.ShowHUD();
            dragObject.UpdateOriginalPos();
        }

        return dragObject;
    }

    /// <summary>
    /// Enters Build state and makes the new object both selected and dragged. Its corner is the
    /// tapped square if one is stored, else the nearest free square to the screen center. It joins
    /// dragObjects before the server confirms, which is why CancelCreate has to take it out again.
    /// </summary>
    public void CreateFacility(FacilityEntity data)
    {
        GUIButtonManager.unlockAll();
        this.currentState = State.Build;
        draggingObject = selectedObject = LoadFacility(data, true);

        if (selectedObject != null)
        {
            Vector2 cornerSquare = Define.INVALID_CORNER;
            if (this.selectedSquare != Define.INVALID_CORNER)
            {
                cornerSquare = this.selectedSquare;
            }
            else
            {
                cornerSquare = GetValidSquare(this.selectedObject);
            }
            selectedObject.SetCorner(cornerSquare);
            selectedObject.UpdateOriginalPos();
            selectedObject.Selected = true;
            selectedObject.OnEdit();

            this.dragObjects.Add(selectedObject);
            selectedObject.SetPostionInView();
        }

        MapManager.Instance.UpdatePaths();
    }

    /// <summary>
    /// A reserved facility is restored with UnReserve instead of built; both requests send the
    /// corner cast to int.
    /// </summary>
    public void ConfirmCreate()
    {
        if (selectedObject != null && selectedObject.data != null)
        {
            if (!selectedObject.data.IsReserved())
            {
                Farm.BuildHouse(selectedObject.data, (int)selectedObject.CornerSquare.x, (int)selectedObject.CornerSquare.y,
                                selectedObject.data.facility_rotate, OnCreateConfirmFinish);
            }
            else
            {
                Farm.UnReserve(selectedObject.data, (int)selectedObject.CornerSquare.x, (int)selectedObject.CornerSquare.y,
                               selectedObject.data.facility_rotate, OnUnReserved);
            }
        }
    }

    /// <summary>
    /// On error the new placement is rolled back. On success the reservable flag is copied from the
    /// local data onto the returned row, and the facility is added to userFacilities. A type 61
    /// result refreshes the item compose list.
    /// </summary>
    private void OnCreateConfirmFinish(string errorCode, string errorMessage, DataRow facility)
    {
        if (!string.IsNullOrEmpty(errorCode))
        {
            CancelCreate();
            return;
        }

        currentState = State.Normal;
        FacilityEntity fData = (FacilityEntity)facility;
        fData.reservable = selectedObject.data.reservable;

        selectedObject.SetData(fData);
        selectedObject.StartCreate();

        userFacilities.facilites.Add(selectedObject.data);

        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
        selectedObject.Selected = false;
        selectedObject = null;

        MainMenuManager.Instance.UpdateStatus();

        if (fData.facility_type == 61)
        {
            ModuleHandler.API.Farm.GetItemComposeList(0, OnPreLoadItemComposeData);
        }
    }
    #endregion

    #region Auto Finish
    /// <summary>
    /// Needs a selected object; the callback applies the finished facility to it.
    /// </summary>
    public void ConfirmAutoFinish()
    {
        Farm.AutoFinishHouse(selectedObject.data, OnAutoFinish);
    }

    /// <summary>
    /// Effects on other facilities are applied before the selection takes the new data; the GUI
    /// returns to Farm on success and on error.
    /// </summary>
    private void OnAutoFinish(string errorCode, string errMessage, DataRow facility)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            FacilityEntity fData = (FacilityEntity)facility;
            UpdateFacilitiesEffects(fData);
            selectedObject.SetData(fData);
            selectedObject.FinishCreate();
            currentState = State.Normal;
            MainMenuManager.Instance.UpdateStatus();
        }
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
    }
    #endregion

    #region Level Up
    public void LevelUp(int level_up_times)
    {
        Farm.LevelUpFacility(selectedObject.data.id, level_up_times, OnLevelUpCallback);
    }

    /// <summary>
    /// Errors change nothing. A zero time_remain asks for the instant finish at once, and that
    /// request uses the id from the selection's current data. Otherwise the upgrade timer starts.
    /// Construction pieces appear when the house can expand the area and direction is non-negative.
    /// </summary>
    private void OnLevelUpCallback(string errCode, string errMessage, DataRow facility)
    {
        if (string.IsNullOrEmpty(errCode) && facility != null)
        { 
            FacilityEntity fData = (FacilityEntity)facility;
            if (fData.time_remain == 0)
            {
                ConfirmAutoFinishLevelUp();
            }
            else
            {
                selectedObject.SetData(fData);

                selectedObject.StartUpgrade();
                HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
                MainMenuManager.Instance.UpdateStatus();
            }

            if (fData.IsHouseAbleExpendArea() && fData.direction >= 0)
            {
                ShowConstruction(fData.direction);
            }
        }
    }
    #endregion

    #region Auto Finish Level Up
    public void ConfirmAutoFinishLevelUp()
    {
        Farm.AutoFinishLevelUp(selectedObject.data.id, OnAutoFinishLevelUp);
    }

    /// <summary>
    /// Analytics tokens are sent, deleted facilities are removed before updated ones are applied,
    /// the type 4 result clears construction, and the returned map replaces the old one with open
    /// squares rebuilt.
    /// </summary>
    private void OnAutoFinishLevelUp(string errCode, string errMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errCode) && data != null)
        {
            AdjustWrapper.SendToken(AdjustToken.token.BUILD_NOW);
            GAWrapper.SendToken(GAToken.token.BUILD_NOW);

            UpgradedFacilityEntity upgradeFacility = (UpgradedFacilityEntity)data;
            DeletedFacilitiesEffects(upgradeFacility.facility);
            UpdateFacilitiesEffects(upgradeFacility.facility);
            selectedObject.SetData(upgradeFacility.facility);
            selectedObject.FinishUpgrade();
            if (upgradeFacility.facility.facility_type == 4)
            {
                FinishOfficeHouse();
            }
            userFacilities.mapStatus = upgradeFacility.mapStatus;//update the map
            LoadMapStatus(upgradeFacility.mapStatus);
            HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
            MainMenuManager.Instance.UpdateStatus();
        }
    }
    #endregion

    #region Rotating

    /// <summary>
    /// Edit state plus the ConfirmPanel GUI state is what lets CanDrag and CanDragObject move the
    /// selection.
    /// </summary>
    public void StartEdit()
    {
        if (selectedObject != null)
        {
            currentState = State.Edit;
            HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.ConfirmPanel);
            draggingObject = selectedObject;
            selectedObject.OnEdit();
        }
    }

    /// <summary>
    /// Turns the selection one step locally; the server only learns the new rotation through
    /// ConfirmUpdateMap.
    /// </summary>
    public void ConfirmRotate()
    {
        if (selectedObject != null)
        {
            FacilityEntity facility = selectedObject.data;
            selectedObject.SetRotate(facility.facility_rotate + 1);
            selectedObject.UpdateCollider();
            selectedObject.Selected = true;
            selectedObject.OnEdit();
            MapManager.Instance.UpdatePaths();
        }
    }

    /// <summary>
    /// Restores the rotation and position saved by UpdateOriginalPos, then deselects.
    /// </summary>
    public void CancelEdit()
    {
        currentState = State.Normal;
        if (selectedObject != null)
        {
            selectedObject.SetRotate(selectedObject.OriginalRotate);
            selectedObject.SetPosition(selectedObject.OriginalPos);
            selectedObject.UpdateCollider();
            selectedObject.Selected = false;
            selectedObject = null;
            MapManager.Instance.UpdatePaths();
        }

        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
    }

    /// <summary>
    /// Sends the selection's id, facility_x, facility_y and facility_rotate as a one-element JSON
    /// array, for example [{"id":7,...}], encoded with Utils.EncodeSafeBase64. These come from
    /// data, so a move or turn has to have been written there first.
    /// </summary>
    public void ConfirmUpdateMap()
    {
        Hashtable dict = new Hashtable();
        dict.Add("id", selectedObject.data.id);
        dict.Add("facility_x", selectedObject.data.facility_x);
        dict.Add("facility_y", selectedObject.data.facility_y);
        dict.Add("facility_rotate", selectedObject.data.facility_rotate);

        string jsonString = MiniJSON.Json.Serialize(dict);
        jsonString = "[" + jsonString + "]";
        jsonString = Utils.EncodeSafeBase64(jsonString);
        ModuleHandler.API.Farm.UpdateMap(jsonString, OnFinishUpdateMap);
    }

    /// <summary>
    /// On success the new pose becomes the original one and the object is deselected, while
    /// selectedObject still refers to it. On error the old pose is restored and editing continues.
    /// </summary>
    private void OnFinishUpdateMap(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            if (data != null)
            {
                UpdateFacilitiesEffects((FacilityEntity)data);
            }

            currentState = State.Normal;
            selectedObject.UpdateOriginalPos();
            HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
            selectedObject.Selected = false;
        }
        else
        {
            selectedObject.SetRotate(selectedObject.OriginalRotate);
            selectedObject.SetPosition(selectedObject.OriginalPos);
            selectedObject.UpdateCollider();
            selectedObject.OnEdit();
        }
    }
    #endregion

    #region Collecting & Restoring
    public void EnterReserve()
    {
        if (selectedObject != null)
        {
            Farm.EnterReserving(selectedObject.data.id, new DelegateHttpCallback(OnEnterReserve));
        }
    }

    /// <summary>
    /// The reserved facility leaves the map, paths are recomputed, and the static house group list
    /// is emptied.
    /// </summary>
    private void OnEnterReserve(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            FacilityEntity fData = (FacilityEntity)data;
            UpdateFacilitiesEffects(fData);
            RemoveSelectedObject();
            MapManager.Instance.UpdatePaths();

            HouseGroupPopup.groupList.Clear();
        }
    }

    public void UnReserve()
    {
        if (selectedObject != null)
        {
            Farm.UnReserve(selectedObject.data, (int)selectedObject.CornerSquare.x, (int)selectedObject.CornerSquare.y,
                           selectedObject.data.facility_rotate, OnUnReserved);
        }
    }

    /// <summary>
    /// On error CancelCreate runs, which destroys the selected object; on success it takes the
    /// server data, keeping the local reservable flag, and starts restoring.
    /// </summary>
    private void OnUnReserved(string errCode, string errMessage, DataRow data)
    {
        if (!string.IsNullOrEmpty(errCode))
        {
            CancelCreate();
            return;
        }

        currentState = State.Normal;
        FacilityEntity fData = (FacilityEntity)data;
        fData.reservable = selectedObject.data.reservable;

        selectedObject.SetData(fData);
        selectedObject.StartRestore();

        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
        selectedObject.Selected = false;
        selectedObject = null;
        MapManager.Instance.UpdatePaths();
    }

    public void ConfirmAutoReserve()
    {
        Farm.AutoFinishRestore(selectedObject.data.id, OnAutoRestoreFinish);
    }

    private void OnAutoRestoreFinish(string errorCode, string errMessage, DataRow facility)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            FacilityEntity fData = (FacilityEntity)facility;
            UpdateFacilitiesEffects(fData);
            selectedObject.SetData(fData);

            selectedObject.FinishRestore();
            currentState = State.Normal;
            MainMenuManager.Instance.UpdateStatus();
        }
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
    }
    #endregion

    #region Remove
    /// <summary>
    /// The callback removes selectedObject rather than the facility passed here, so the selection
    /// has to be that facility.
    /// </summary>
    public void RemoveBlock(FacilityEntity data)
    {
        Farm.RemoveFacility(data.id, OnRemoveBlock);
    }

    /// <summary>
    /// After removal, each affected facility type's new remove_charge_point is copied to every
    /// placed facility of that type.
    /// </summary>
    private void OnRemoveBlock(string errorCode, string errMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            RemoveSelectedObject();
            FacilityEntity fData = (FacilityEntity)data;
            foreach (FacilityEntity effectFacility in fData.listEffectedFacilities)
            {
                List<DragObject> objList = dragObjects.FindAll(obj => obj.data.facility_type == effectFacility.facility_type);
                foreach (DragObject obj in objList)
                {
                    obj.data.remove_charge_point = effectFacility.remove_charge_point;
                }
            }
            MainMenuManager.Instance.UpdateStatus();
        }
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
    }
    #endregion

    #region Utils

    /// <summary>
    /// World center of a width×height block whose grid corner is (x,y), at height 0.15. For x 2, y
    /// 5, width 3, height 2: posX = 2 + 1.5 = 3.5 and posZ = 5 + 1 = 6.
    /// </summary>
    public static Vector3 GetPosition(float x, float y, float width, float height)
    {
        float posX = squareDistanceX * x + width * squareDistanceY / 2.0f;
        float posZ = squareDistanceY * y + height * squareDistanceY / 2.0f;

        return new Vector3(posX, 0.15f, posZ);
    }

    public static Vector3 GetPosition(Vector2 topLeft, Vector2 size)
    {
        return GetPosition(topLeft.x, topLeft.y, size.x, size.y);
    }

    public static Vector3 GetCornerPosition(Vector2 corner)
    {
        return GetCornerPosition(corner.x, corner.y);
    }

    /// <summary>
    /// Maps a grid line crossing straight to world space at height 0.15; (4,7) becomes (4, 0.15,
    /// 7).
    /// </summary>
    public static Vector3 GetCornerPosition(float x, float y)
    {
        float posX = squareDistanceX * x;
        float posZ = squareDistanceY * y;

        return new Vector3(posX, 0.15f, posZ);
    }

    /// <summary>
    /// Inverse of GetPosition: corner = floor(world / 1 - size / 2). World x 3.5 with size 3 gives
    /// floor(2.0) = 2, and z 6 with size 2 gives 5, recovering corner (2,5) from the example above.
    /// </summary>
    public static Vector2 GetCornerFromPosition(Vector3 pos, Vector2 squareSize)
    {
        MapStatus userMap = Instance.UserMap;

        Vector2 corner = Define.INVALID_CORNER;
        float width = squareDistanceX;
        float height = squareDistanceY; // assume square size = 1 x 1

        corner.x = Mathf.FloorToInt(pos.x / width - squareSize.x / 2.0f);
        corner.y = Mathf.FloorToInt(pos.z / height - squareSize.y / 2.0f);

        return corner;
    }

    /// <summary>
    /// A known id updates its stored entity and the placed object's data; an unknown id is added to
    /// userFacilities and instantiated.
    /// </summary>
    public void UpdateFacilitiesEffects(FacilityEntity facility)
    {
        foreach (FacilityEntity effected_facility in facility.listEffectedFacilities)
        {

            FacilityEntity userFacility = userFacilities.facilites.Find(obj => obj.id == effected_facility.id);
            if (userFacility != null)
            {
                userFacility.ChangeEffectInfo(effected_facility);
                DragObject dragObject = dragObjects.Find(obj => obj.data.id == userFacility.id);
                if (dragObject != null)
                {
                    dragObject.data.ChangeEffectInfo(effected_facility);
                }
            }
            else
            {
                userFacilities.facilites.Add(effected_facility);
                DragObject dragObject = LoadFacility(effected_facility, false);
                if (dragObject != null)
                {
                    this.dragObjects.Add(dragObject);
                }
            }
        }
    }

    /// <summary>
    /// Finds the placed facility by user_facility_id and replaces its cooking entry with the same
    /// cooking_id or appends it. The cast needs that object to be a HouseScript, otherwise an
    /// InvalidCastException is thrown.
    /// </summary>
    public void UpdateCookingEffects(ItemComposeCookingEntity itemCooking)
    {
        int dragIndex = dragObjects.FindIndex(obj => obj.data.id == itemCooking.user_facility_id);
        if (dragIndex >= 0)
        {
            int cookingIndex = dragObjects[dragIndex].data.itemCookingList.FindIndex(obj => obj.cooking_id == itemCooking.cooking_id);
            if (cookingIndex < 0)
            {
                dragObjects[dragIndex].data.itemCookingList.Add(itemCooking);
            }
            else
            {
                dragObjects[dragIndex].data.itemCookingList[cookingIndex] = itemCooking;
            }

            ((HouseScript)dragObjects[dragIndex]).ShowSmokeCookHouse();
        }
    }

    /// <summary>
    /// Only placed objects for which IsTreeAround is true are removed and destroyed; the entity
    /// itself stays in userFacilities.facilites.
    /// </summary>
    public void DeletedFacilitiesEffects(FacilityEntity facility)
    {
        foreach (FacilityEntity effected_facility in facility.listDeletedFacilities)
        {
            FacilityEntity userFacility = userFacilities.facilites.Find(obj => obj.id == effected_facility.id);
            if (userFacility != null)
            {
                DragObject dragObject = dragObjects.Find(obj => (obj.IsTreeAround() && obj.data.id == userFacility.id));
                if (dragObject != null)
                {
                    dragObjects.RemoveAll(obj => (obj == dragObject));
                    dragObject.Destroy();
                    dragObject = null;
                }
            }
        }
    }

    /// <summary>
    /// Number of squares on the map; width 10 and height 8 give 80.
    /// </summary>
    public int GetMapSize()
    {
        return userFacilities.mapStatus.width * userFacilities.mapStatus.height;
    }

    public int UserFacilitiesCount()
    {
        return userFacilities.facilites.Count;
    }

    /// <summary>
    /// Tests a number×number square at corner against each placed object's square footprint, and
    /// any pair reported by Utils.CheckRects makes the corner invalid.
    /// </summary>
    private bool IsValidSquare(Vector2 corner, int number)
    {
        for (int index = 0; index < dragObjects.Count; index++)
        {
            Rect rect1 = new Rect(corner.x, corner.y, number, number);
            Rect rect2 = new Rect(dragObjects[index].CornerSquare.x, dragObjects[index].CornerSquare.y, dragObjects[index].SquareNumber, dragObjects[index].SquareNumber);

            if (Utils.CheckRects(rect1, rect2))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Compares the object's complex rects with those of every other placed object, skipping the
    /// object itself.
    /// </summary>
    public bool IsValidPosition(DragObject dragObject)
    {
        Rect[] rects = dragObject.GetComplexRects();

        for (int index = 0; index < dragObjects.Count; index++)
        {
            if (dragObjects[index] != dragObject)
            {
                Rect[] rect = dragObjects[index].GetComplexRects();
                if (Utils.CheckRects(rects, rect))
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Each footprint is shrunk by 0.1 on every side, so points on a shared edge are not counted.
    /// Corner (2,3) with size (2,2) covers 2.1 to 3.9 by 3.1 to 4.9, so (2.05, 3.5) is outside.
    /// </summary>
    public bool IsInside(Vector2 pos)
    {
        float wall = 0.1f;

        for (int index = 0; index < dragObjects.Count; index++)
        {
            Rect rect = new Rect(dragObjects[index].CornerSquare.x + wall, dragObjects[index].CornerSquare.y + wall, dragObjects[index].SquareSize.x - 2 * wall, dragObjects[index].SquareSize.y - 2 * wall);
            if (rect.Contains(pos))
            {
                return true;
            }
        }
        return false;
    }

    public void UpgradeSelectedObject()
    {
        if (selectedObject != null)
        {
            selectedObject.StartUpgrade();
            selectedObject.Selected = false;
            selectedObject = null;
        }
    }

    /// <summary>
    /// The GUI goes to Farm and markers are hidden even when nothing is selected.
    /// </summary>
    public void RemoveSelectedObject()
    {
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
        HideSelectedSymbol();

        if (selectedObject != null)
        {
            dragObjects.RemoveAll(obj => (obj == selectedObject));
            selectedObject.Destroy();
            selectedObject = null;
        }
    }
    #endregion

    #region Game Gizmos
    /// <summary>
    /// Draws a small yellow cube at every grid crossing from LeftX..RightX by LeftY..RightY, both
    /// ends inclusive.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (userFacilities != null)
        {
            for (int x = UserMap.LeftX; x <= UserMap.RightX; x++)
            {
                for (int y = UserMap.LeftY; y <= UserMap.RightY; y++)
                {
                    Gizmos.color = Color.yellow;
                    Vector3 position = new Vector3(x * squareDistanceX, 0.05f, y * squareDistanceY);
                    Gizmos.DrawCube(position, new Vector3(0.05f, 0.05f, 0.05f));
                }
            }
        }
    }
    #endregion

    #region Position checker
    public void HideSelectedSymbol()
    {
        for (int index = 0; index < selectedSymbols.Length; index++)
        {
            selectedSymbols[index].transform.position = new Vector3(0, 999, 0);
        }
        selectedSymbol = null;
    }

    /// <summary>
    /// The marker is chosen on the first call and kept until HideSelectedSymbol. Other markers are
    /// parked; the chosen one moves to pos and takes selectedObject's rotation. A 3L house instead
    /// gets 90 degrees and is shifted half a square along its own left and forward axes. Green and
    /// Red children under its first child show whether it can be put down.
    /// </summary>
    public void DisplaySelectedSymbol(DragObject facility, Vector3 pos, bool canPutDown)
    {
        int index = GetSelectedSymbol(facility.data.facility_size, facility.Is3LHouse());
        if(selectedSymbol == null)
        {
            selectedSymbol = selectedSymbols[index];
        }

        for (int i = 0; i < selectedSymbols.Length; i++)
        {
            if (i != index)
            {
                selectedSymbols[i].transform.position = new Vector3(0, 999, 0);
            }
            else
            {
                if (facility.Is3LHouse()) //set rotate facility with 3L house
                {
                    selectedSymbol.transform.position = pos;
                    selectedSymbol.transform.eulerAngles = new Vector3(0, 90f, 0);
                    selectedSymbol.transform.position += -selectedSymbol.transform.right * 0.5f + selectedSymbol.transform.forward * 0.5f;
                }
                else 
                {
                    selectedSymbol.transform.position = pos;
                    selectedSymbol.transform.eulerAngles = selectedObject.transform.eulerAngles;
                }
            }
        }

        Transform _btileTransform = selectedSymbol.transform.GetChild(0);
        Transform[] tileTransfrom = _btileTransform.GetComponentsInChildren<Transform>(true);

        if (canPutDown)
        {
            for (int i = 0; i < tileTransfrom.Length; i++)
            {
                if (tileTransfrom[i].name == "Green")
                {
                    tileTransfrom[i].gameObject.SetActive(true);
                }

                if (tileTransfrom[i].name == "Red")
                {
                    tileTransfrom[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < tileTransfrom.Length; i++)
            {
                if (tileTransfrom[i].name == "Green")
                {
                    tileTransfrom[i].gameObject.SetActive(false);
                }

                if (tileTransfrom[i].name == "Red")
                {
                    tileTransfrom[i].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Sizes 1 to 4 map to indexes 0 to 3, size 2 giving 1; a 3L house uses index 4, which
    /// selectedSymbols must then contain.
    /// </summary>
    private int GetSelectedSymbol(int _facility_size, bool is3LHouse)
    {
        if (is3LHouse)
        {
            return 4;
        }

        return _facility_size - 1;
    }

    #endregion

    #region Auto orientation of a new facility
    /// <summary>
    /// Puts the object at the ground under the screen center to read its corner, then searches free
    /// corners by Manhattan distance. For center (5,5), corner (4,3) scores 3. Downward columns
    /// stop at the first closer hit; the upward pass keeps the closest, and ties keep the earlier
    /// one. A ground miss or no free corner gives INVALID_CORNER.
    /// </summary>
    private Vector2 GetValidSquare(DragObject selectedObject)
    {
        Vector2 newCorner = Define.INVALID_CORNER;

        Vector3 inputPos = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Ray ray = Camera.main.ScreenPointToRay(inputPos);
        
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 100f, 1 << Define.GROUND_LAYER))
        {
            selectedObject.SetPosition(hit.point);

            Vector2 centerCorner = selectedObject.CornerSquare;
            float minDistance = 999;

            //Search from center to bottomleft
            for (int x = (int)centerCorner.x; x > 0 ; x--)
            {
                for (int y = (int)centerCorner.y; y > 0 ; y--)
                {
                    Vector2 corner = new Vector2(x, y);
                    if (IsValidSquare(corner, selectedObject.SquareNumber))
                    {
                        float distance = Mathf.Abs(corner.x - centerCorner.x) + Mathf.Abs(corner.y - centerCorner.y);
                        if (distance < minDistance)
                        {
                            newCorner = corner;
                            minDistance = distance;
                            break;
                        }
                    }
                }
            }

            //Search to topright
            for (int x = (int)centerCorner.x; x < UserMap.RightX; x++)
            {
                for (int y = (int)centerCorner.y; y < UserMap.RightY; y++)
                {
                    Vector2 corner = new Vector2(x, y);
                    if (IsValidSquare(corner, selectedObject.SquareNumber))
                    {

                        float distance = Mathf.Abs(corner.x - centerCorner.x) + Mathf.Abs(corner.y - centerCorner.y);
                        if (distance < minDistance)
                        {
                            newCorner = corner;
                            minDistance = distance;
                        }
                    }
                }
            }
        }

        return newCorner;
    }
    #endregion

    /// <summary>
    /// Stores the flags on each facility and horse and shows or hides their HUDs to match.
    /// </summary>
    public void ShowFacilityInfo(bool isShowHouse, bool isShowHorse)
    {
        foreach (DragObject obj in dragObjects)
        {
            obj.IsShowInfo = isShowHouse;

            if (isShowHouse)
            {
                obj.ShowHUD();
            }
            else
            {
                obj.HideHUD();
            }
        }

        foreach (HorseScript horse in horseObjects)
        {
            horse.IsShowInfo = isShowHorse;

            if (isShowHorse)
            {
                horse.ShowHUD();
            }
            else
            {
                horse.HideHUD();
            }
        }
    }


    public void UpdateBuilderInfo()
    {
        ModuleHandler.API.Farm.GetBuilderInfo(OnUpdateBuilderInfo);
    }

    private void OnUpdateBuilderInfo(string errCode, string errMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errCode))
        {
            builderInfo = (BuilderInfoEntity)data;
            HomeGUIManager.Instance.UpdateBuilderInfo(builderInfo);
        }
    }

    public void AddBuilder()
    {
        ModuleHandler.API.Farm.AddBuilderNumber(OnAddedBuilder);
    }

    /// <summary>
    /// BackToBefore runs whether or not adding a builder succeeded.
    /// </summary>
    private void OnAddedBuilder(string errCode, string errMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errCode))
        {
            builderInfo = (BuilderInfoEntity)data;
            HomeGUIManager.Instance.UpdateBuilderInfo(builderInfo);
            MainMenuManager.Instance.UpdateStatus();
        }
        HomeGUIManager.Instance.BackToBefore();
    }

    /// <summary>
    /// Needs builderInfo to be loaded; with 2 builders and 2 buildings in progress it returns
    /// false.
    /// </summary>
    public bool IsEnoughBuilber()
    {
        if(builderInfo.building_number >= builderInfo.builder_number)
        {
            return false;
        }

        return true;
    }

    #region Device event

    /// <summary>
    /// Shaking harvests only in Normal state and only when some facility reports CanHavest; cook
    /// harvests do not count here.
    /// </summary>
    void OnShakedDevice()
    {
        if (CurrentState == State.Normal)
        {
            if (HaveFacilityToHavest())
            {
                StartHavestAllFacility();
            }
        }
    }
    #endregion
    #region Havest all
    /// <summary>
    /// Check if have item to havest
    /// </summary>
    /// <returns></returns>
    private bool HaveFacilityToHavest()
    {
        DragObject dragObject = dragObjects.Find(p => p.CanHavest());
        if (dragObject != null)
            return true;

        return false;
    }

    /// <summary>
    /// The flag blocks a second request until OnHavestedAll clears it.
    /// </summary>
    public void StartHavestAllFacility()
    {
        if (!isHavestingAll)
        {
			SoundList.playSe(SoundList.Se.COLLECT, false);
            isHavestingAll = true;
            ModuleHandler.API.Farm.HavestAll(OnHavestedAll);
        }
    }

    /// <summary>
    /// A null result only clears the flag. Otherwise each returned id is matched to a placed
    /// facility and finished with its status; ids with no placed object are skipped.
    /// </summary>
    void OnHavestedAll(string errorCode, string errMessage, DataRow iData)
    {
        HavestAllResultEntity result = (HavestAllResultEntity)iData;
        if (result == null)
        {
            isHavestingAll = false;
            return;
        }

        foreach (int dragObjectId in result.facilitiesStatusDict.Keys)
        {
            DragObject dragObject = GetFacilityByID(dragObjectId);
            if (null != dragObject)
            {
                dragObject.FinishHavest(result.facilitiesStatusDict[dragObjectId]);
            }

        }
        MainMenuManager.Instance.UpdateStatus();
        isHavestingAll = false;
    }

    private DragObject GetFacilityByID(int facilityID)
    {
        return dragObjects.Find(p => p.data.id == facilityID);
    }

    private bool isHavestingAll = false;

    public bool IsHavestingAll
    {
        get { return isHavestingAll; }
        set { isHavestingAll = value; }
    }
    #endregion

    #region Switch To Confirm Friend Farm Command
    /// <summary>
    /// Stores the target farm and asks yes or no; OnConfirmClick loads it and OnBackClick only
    /// closes the box.
    /// </summary>
    public void SwitchToConfirmFriendFarm(int user_id, string nickName, string _farmName)
    {
        this.GoToUserId = user_id;
        this.GoToNickName = nickName;
        this.GoToFarmName = _farmName;
        MessageBoxCommon.Instance.Show(MessageBoxCommon.MessageType.YES_NO, 
                                       string.Format(TextDefine.TEXT_DETAIL_VIEW_FRIEND_CONFIRM_POPUP, nickName),  
                                       OnBackClick, OnConfirmClick, null);
    }

    /// <summary>
    /// Does nothing without a positive id and a nickname.
    /// </summary>
    public void SwitchToFriendFarm()
    {
        if (this.GoToUserId > 0 && !string.IsNullOrEmpty(this.GoToNickName))
        {
            anchorTopRightObject.SetActive(false);
            ViewFarmByID(this.GoToUserId, this.GoToNickName, this.GoToFarmName, OnLoadData);
        }
    }

    /// <summary>
    /// Clears the pending target and reloads the login user's farm; ViewFarmByID skips this when
    /// that farm is already the current one.
    /// </summary>
    public void BackToMyFarm()
    {
        ScriptLongLoadingManager.Instance.StartGridShowAnimation();
        this.GoToUserId = 0;
        this.GoToNickName = string.Empty;
        ViewFarmByID(DataManager.loginUserInfo.id, DataManager.loginUserInfo.nickname, DataManager.loginUserInfo.userStatus.farm_name, OnLoadData);
    }

    public void CancelViewFriendFarm()
    {
        this.GoToUserId = 0;
        this.GoToNickName = string.Empty;
        HomeGUIManager.Instance.ChangeToState(FARM_GUI_STATE.Farm);
    }
    #endregion

    #region Message box event
    void OnConfirmClick()
    {
        ScriptLongLoadingManager.Instance.StartGridShowAnimation();
        this.SwitchToFriendFarm();
        MessageBoxCommon.Instance.Hide();
    }

    void OnBackClick()
    {
        MessageBoxCommon.Instance.Hide();
    }
    #endregion

    public bool IsShowingFarmFriend
    {
        get { return isShowingFarmFriend; }
        set { isShowingFarmFriend = value; }
    }

    public int CurrentUserId
    {
        get { return currentUserId; }
        set { currentUserId = value; }
    }

    public string CurrentNickName
    {
        get { return currentNickName; }
        set { currentNickName = value; }
    }

    public string CurrentFarmName
    {
        get { return currentFarmName; }
        set { currentFarmName = value; }

    }

    public string CurrentTrophyUrl
    {
        get { return currentTrophyUrl; }
        set { currentTrophyUrl = value; }
    }

    private bool isShowingFarmFriend = false;
    /// <summary>
    /// Starts at 0, so the first ViewFarmByID call for any other id always loads.
    /// </summary>
    private int currentUserId = 0;
    private string currentNickName;
    private string currentFarmName;

    /// <summary>
    /// Pending friend-farm target, set by SwitchToConfirmFriendFarm or ViewFarmFriend and read by
    /// SwitchToFriendFarm.
    /// </summary>
    private string gotoNickName;
    private int gotoUserId = 0;
    private string gotoFarmName;


    public int GoToUserId
    {
        get { return gotoUserId; }
        set { gotoUserId = value; }
    }

    public string GoToNickName
    {
        get { return gotoNickName; }
        set { gotoNickName = value; }

    }

    public string GoToFarmName
    {
        get { return gotoFarmName; }
        set { gotoFarmName = value; }

    }

    #region Construction functions
    /// <summary>
    /// Builds a floor, a row of walls and a door from the map's top-left corner at height 0.13,
    /// each added to constructionObjects. Directions 1 and 3 count as vertical. The floor's effect
    /// is given float.MaxValue as its duration, so it stays until HideConstruction.
    /// </summary>
    private void ShowConstruction(int direction)
    {
        Vector3 originAxis = GetCornerPosition(UserMap.topleft_x, UserMap.topleft_y);
        originAxis.y = 0.13f;
        bool isVertical = (direction == 1 || direction == 3);

        //Floor
        string resource = string.Format("Prefabs/Home/Houses/Constructions/Construction_015");
        GameObject gameObj = Instantiate(ResourcesManager.Load(resource)) as GameObject;
        // Vertical and horizontal layouts differ by a 90 degree turn and a mirrored x scale.
        gameObj.transform.eulerAngles = new Vector3(-90f, isVertical ? -180f : -90f, 0);
        gameObj.transform.localScale = new Vector3(isVertical ? 58 : -58, 60, 47);
        gameObj.transform.position = GetConstruction_015_Position(originAxis, direction, isVertical);

        DragObject dragObj = gameObj.GetComponent<DragObject>();
        dragObj.hasShowEffectWithoutData = true;
        dragObj.ShowEffect("UnderConstructionNoStar", float.MaxValue);

        constructionObjects.Add(dragObj);

        //Wall
        GenerateConstrution_016(gameObj.transform.position, isVertical);

        //Door
        resource = string.Format("Prefabs/Home/Houses/Constructions/Construction_017");
        gameObj = Instantiate(ResourcesManager.Load(resource)) as GameObject;
        gameObj.transform.eulerAngles = new Vector3(-90f, isVertical ? 0f : 90f, 0);
        gameObj.transform.localScale = new Vector3(isVertical ? 58 : -58, 60, 47);
        gameObj.transform.position = GetConstruction_017_Position(originAxis, direction, isVertical);

        dragObj = gameObj.GetComponent<DragObject>();
        constructionObjects.Add(dragObj);
    }

    /// <summary>
    /// Walks backwards, hiding the floor effect and destroying each piece before removing it from
    /// the list.
    /// </summary>
    private void HideConstruction()
    {
        if (constructionObjects.Count > 0)
        {
            for (int index = constructionObjects.Count - 1; index >= 0; index--)
            {
                constructionObjects[index].HideEffect("UnderConstructionNoStar");
                constructionObjects[index].Destroy();
                constructionObjects.RemoveAt(index);
            }
            constructionObjects.Clear();
        }
    }

    /// <summary>
    /// Generate wall under construction.
    /// </summary>
    /// <param name="firstPos">start of wall position</param>
    private void GenerateConstrution_016(Vector3 firstPos, bool isVertical)
    {
        // Places UserMap.height - 2 wall pieces one unit apart, starting half a unit back from the
        // floor, stepping along -z when vertical and -x otherwise. Height 6 gives 4 pieces; a
        // height of 2 or less gives none.
        if (isVertical)
        {
            firstPos.z -= 0.5f;
            for (int index = 0; index < UserMap.height - 2; index++)
            {
                string resource = string.Format("Prefabs/Home/Houses/Constructions/Construction_016");
                GameObject gameObj = Instantiate(ResourcesManager.Load(resource)) as GameObject;
                gameObj.transform.eulerAngles = new Vector3(-90f, 0, 0);
                gameObj.transform.localScale = new Vector3(58, 53, 47);
                gameObj.transform.position = firstPos - Vector3.forward * index;

                constructionObjects.Add(gameObj.GetComponent<DragObject>());
            }
        }
        else
        {
            firstPos.x -= 0.5f;
            for (int index = 0; index < UserMap.height - 2; index++)
            {
                string resource = string.Format("Prefabs/Home/Houses/Constructions/Construction_016");
                GameObject gameObj = Instantiate(ResourcesManager.Load(resource)) as GameObject;
                gameObj.transform.eulerAngles = new Vector3(-90f, 90f, 0);
                gameObj.transform.localScale = new Vector3(-58, 53, 47);
                gameObj.transform.position = firstPos - Vector3.right * index;

                constructionObjects.Add(gameObj.GetComponent<DragObject>());
            }
        }
    }

    /// <summary>
    /// Only directions 0 to 3 move the floor; any other value leaves it at the origin. Direction 0
    /// with width 10 gives x + 9 and z - 0.4.
    /// </summary>
    private Vector3 GetConstruction_015_Position(Vector3 originAxis, int _direction, bool isVertical)
    {
        Vector3 pos = originAxis;
        
        if (isVertical)
        {
            if (_direction == 3)
            {
                pos.x -= 0.4f;
                pos.z += (UserMap.height - 1);
            }
            else if (_direction == 1)
            {
                // Subtracting (0.6 - (width + 1)) adds width + 0.4; width 10 gives x + 10.4.
                pos.x -= (0.6f - (float)(UserMap.width + 1));
                pos.z += (UserMap.height - 1);
            }
        }
        else
        {
            if (_direction == 0)
            {
                pos.x += (UserMap.width - 1);
                pos.z -= 0.4f;
            }
            else if (_direction == 2)
            {
                pos.x += (UserMap.width - 1);
                pos.z += (0.4f + UserMap.height);
            }
        }

        return pos;
    }

    /// <summary>
    /// The door sits one unit along the wall from the origin and 0.4 outside the chosen edge;
    /// direction 1 with width 10 gives x + 10.4 and z + 1.
    /// </summary>
    private Vector3 GetConstruction_017_Position(Vector3 originAxis, int _direction, bool isVertical)
    {
        Vector3 pos = originAxis;

        if (isVertical)
        {
            if (_direction == 3)
            {
                pos.x -= 0.4f;
                pos.z += 1;
            }
            else if (_direction == 1)
            {
                pos.x += 0.4f + UserMap.width;
                pos.z += 1;
            }
        }
        else
        {
            if (_direction == 0)
            {
                pos.x += 1;
                pos.z -= 0.4f;
            }
            else if (_direction == 2)
            {
                pos.x += 1;
                pos.z += (0.4f + UserMap.height);
            }
        }

        return pos;
    }
    #endregion

    #region Office House Events Handler
    public void FinishOfficeHouse()
    {
        HideConstruction();
    }
    #endregion

    #region UI Events
    /// <summary>
    /// Three checks run in order. Coming from a friend starts a delayed friend list and returns to
    /// the user's own farm; a scene-friend or horse-detail entry reloads the last scene; a friend
    /// farm that is still shown returns home. Back buttons and isShowFarmFriend are always cleared.
    /// </summary>
    public void OnBackToFriend()
    {
        if(DataManager.isFromFriendToFarm)
        {
			StartCoroutine(DelayShowFriend());
			
            BackToMyFarm();
            DataManager.isFromFriendToFarm = false;
            IsShowingFarmFriend = false;
        }

        if (DataManager.isShowFarmBySceneFriend || DataManager.isViewFarmFromHorseDetail)
        {
            SceneManager.Instance.LoadLastScene();

            DataManager.isViewFarmFromHorseDetail = false;
            IsShowingFarmFriend = false;
            DataManager.isShowFarmBySceneFriend = false;
        }

        if (IsShowingFarmFriend)
        {
            ScriptLongLoadingManager.Instance.StartGridShowAnimation();
            BackToMyFarm();
        }

        ScriptBackButtonManager.RemoveAll();
        DataManager.isShowFarmFriend = false;
    }
	
	/// <summary>
	/// Waits one second before showing the friend list, giving BackToMyFarm's reload a head start.
	/// </summary>
	IEnumerator DelayShowFriend() {
		
		yield return new WaitForSeconds(1f);
	
		ScriptFriendListManager.Show(null);
	}

    /// <summary>
    /// Locks the back button, copies DataManager.friendSelected into the pending target and loads
    /// it; SwitchToFriendFarm ignores a target without a positive id or a nickname.
    /// </summary>
    public void ViewFarmFriend()
    {
        ScriptBackButtonManager.isLocked = true;

        this.GoToUserId = DataManager.friendSelected.friend_id;
        this.GoToNickName = DataManager.friendSelected.nickname;
        this.GoToFarmName = DataManager.friendSelected.farm_name;
        SwitchToFriendFarm();
    }
    #endregion
}
