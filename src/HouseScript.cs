/*
 * Drives one placed facility on the home map: each frame it counts down build, upgrade or restore
 * time, advances production or cooking, and toggles its effects and its harvest and finish popups.
 * Each phase change swaps the object for a new instance of data.Prefab through ReplaceFacility,
 * which hands over the entity, grid placement, HUD flag and selection before this instance
 * destroys itself. Server replies for harvesting and instant finishing arrive through callbacks
 * that update the entity and then run the matching finish step. SetRotate keeps the grid
 * footprint, stored position and mesh mirroring consistent with a rotation of 0 or 1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Script attached to home object
/// </summary>
public class HouseScript : DragObject {

    private int level;

    /// <summary>
    /// Progress bar to show remaining pending of building progress.
    /// </summary>
    public ProgressBar progressBar;
    public HouseInfoBar houseInfoBar;

    void Awake()
    {
        // Footprint comes from the truncated x and z scale, e.g. scale (3, 1, 2) gives a 3 by 2
        // area of 6 squares.
        squareNumber = (int)transform.localScale.x * (int)transform.localScale.z;
        squareSize.x = (int)transform.localScale.x;
        squareSize.y = (int)transform.localScale.z;
    }


    /// <summary>
    /// Update building state, products and popups per frame
    /// </summary>
    void Update()
    {
        // Objects shown as effects without data only refresh their effects and skip timers and
        // popups.
        if (hasShowEffectWithoutData)
        {
            bool showEffect = HomeGUIManager.Instance.CanShowEffect();
            foreach (GameObject obj in effects)
            {
                if (obj != null)
                {
                    obj.SetActive(showEffect && !ScriptCameraPopup.isBlurring && !AlwaysTopComponent.IsShowingAlwaysTopComponent);
                    if (obj.activeInHierarchy)
                    {
                        obj.transform.position = GetScreenPos();
                    }
                }
            }
            return;
        }
        if (upgradeable == false)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        // The three timed phases count down the same way; switching to WaitingFinish at zero
        // leaves these branches, so the finish popup is raised once.
        if (buidingState == BuildingState.Buiding)
        {
            data.time_remain -= Time.deltaTime;
            if (data.time_remain <= 0)
            {
                ChangeState(BuildingState.WaitingFinish);
            }
        }
        else if (buidingState == BuildingState.Upgrading)
        {
            data.time_remain -= Time.deltaTime;
            if (data.time_remain <= 0)
            {
                ChangeState(BuildingState.WaitingFinish);
            }
        }
        else if (buidingState == BuildingState.Restoring)
        {
            data.time_remain -= Time.deltaTime;
            if (data.time_remain <= 0)
            {
                ChangeState(BuildingState.WaitingFinish);
            }
        }
        else
        {
            // Outside timed phases, "COMBINE_ITEM" facilities advance cooking and every other type
            // except "NONE" accumulates product.
            if (data.havest_type != "NONE")
            {
                if (data.havest_type == "COMBINE_ITEM")
                {
                    UpdateCooking();
                }
                else
                {
                    UpdateProduct();
                }
            }
        }
        bool showEffectHouse = HomeGUIManager.Instance.CanShowEffect();
        foreach (GameObject obj in effects)
        {
            if (obj != null)
            {
                // Effects show only when the GUI allows them and neither a camera blur nor an
                // always-on-top component is active; visible ones follow the facility's screen
                // point every frame.
                obj.SetActive(showEffectHouse && !ScriptCameraPopup.isBlurring && !AlwaysTopComponent.IsShowingAlwaysTopComponent);
                if (obj.activeInHierarchy)
                {
                    obj.transform.position = GetScreenPos();
                }
            }
        }
        bool show = HomeGUIManager.Instance.CanShowHavestPopup();
        // Popups are created once elsewhere; here only their visibility is re-evaluated each
        // frame.
        if (havestPopup != null)
        {
            show = show && (CanHavest() || CanHavestCook());
            havestPopup.SetActive(show);
        }
        bool showFinishHouse = HomeGUIManager.Instance.CanShowFinishPopup();
        if (finishPopup != null)
        {
            showFinishHouse = showFinishHouse && CanFinish();
            finishPopup.SetActive(showFinishHouse);
        }
    }

    /// <summary>
    /// Change current building state
    /// </summary>
    /// <param name="state">The new state value, see BuildingState.cs</param>
    public void ChangeState(BuildingState state)
    {
        buidingState = state;

        // Only WaitingFinish has a side effect: it creates the finish popup and keeps it in
        // finishPopup so Update can toggle it and Destroy can remove it.
        switch (buidingState)
        {
            case BuildingState.WaitingFinish:
                PopupFinish popup = FENVELIX.FactoryPrefab<PopupFinish>.GetInstance();
                finishPopup = popup.gameObject;
                popup.Show(this);
                break;
        }
    }


    public void UpdateCooking()
    {
        if (data.itemCookingList.Count > 0)
        {
            ItemComposeCookingEntity cooking = null;
            bool showFinish = false;
            // Each unfinished entry gains frame time until it passes process_time, then is clamped
            // and marked finished, e.g. 9.98 + 0.03 with process_time 10 stores 10. An entry
            // finished this way counts as ready only on the next frame, and cooking ends up as the
            // last ready entry in the list.
            foreach (ItemComposeCookingEntity itemCooking in data.itemCookingList)
            {
                if (itemCooking.finished || itemCooking.AdditionTime >= itemCooking.process_time)
                {
                    showFinish = true;
                    cooking = itemCooking;
                }
                else
                {
                    itemCooking.AdditionTime += Time.deltaTime;
                    if (itemCooking.AdditionTime > itemCooking.process_time)
                    {
                        itemCooking.AdditionTime = itemCooking.process_time;
                        itemCooking.finished = true;
                    }
                }
            }
            // The cook popup is created once, only for "ITEM" facilities, and then kept in
            // havestPopup.
            if (showFinish && havestPopup == null && data.item_type == "ITEM")
            {
                PopupCookInfo popup = FENVELIX.FactoryPrefab<PopupCookInfo>.GetInstance();
                havestPopup = popup.gameObject;
                popup.Show(this, cooking);
            }
        }
    }
    public void UpdateProduct()
    {
        // process_time grows only while the entity allows production; the shown count is clamped
        // to 0..max_storage.
        if (data.CanGenProduct())
        {
            data.process_time += Time.deltaTime;
        }
        productNumber = Mathf.Clamp(data.AdditionalProduct + data.ProductByTime, 0, data.max_storage);

        // The popup is created on the first call and reused; "ITEM" facilities get the food popup,
        // all others the money popup.
        if (havestPopup == null)
        {
            if (data.item_type == "ITEM")
            {
                PopupFoodInfo popup = FENVELIX.FactoryPrefab<PopupFoodInfo>.GetInstance();
                havestPopup = popup.gameObject;
                popup.Show(this);
            }
            else
            {
                PopupMoneyInfo popup = FENVELIX.FactoryPrefab<PopupMoneyInfo>.GetInstance();
                havestPopup = popup.gameObject;
                popup.Show(this);
            }
        }

       
      
    }

    #region Utilities
    /// <summary>
    /// Call for show in-game info(onScreen), include:
    /// + Name
    /// + Level
    /// + Progress Bar, if has
    /// </summary>
    public override void ShowHUD()
    {

        if (IsShowInfo && CanShowInfo)
        {
            // The progress bar appears only while time remains; both bars are fetched lazily from
            // the factory and reused.
            if (data.time_remain > 0)
            {
                if (this.progressBar == null)
                {
                    this.progressBar = FENVELIX.FactoryPrefab<ProgressBar>.GetInstance();
                }
                this.progressBar.Show(this);
            }
            if (houseInfoBar == null)
            {
                houseInfoBar = FENVELIX.FactoryPrefab<HouseInfoBar>.GetInstance();
            }

            houseInfoBar.Show(this);
        }
        if (HomeGUIManager.Instance.CanShowEffect() && data.time_remain > 0)
        {
            ShowEffect("UnderConstruction", data.time_remain);
        }
        // Only the two listed monument icons get the 3D monument effect.
        if (FACILITY_TYPE.monumentIconDict.ContainsKey(data.facility_type))
        {
            if (FACILITY_TYPE.monumentIconDict[data.facility_type] == "icon_farm_Monument_Gold" ||
                FACILITY_TYPE.monumentIconDict[data.facility_type] == "icon_farm_Monument_Crystal")
            {
                ShowEffect3D("MonumentEffect", 999);
            }
        }

        // Cooking smoke needs facility type 61 with at least one cooking entry, since
        // ShowSmokeCookHouse reads the first one.
        if (HomeGUIManager.Instance.CanShowEffect() && data.facility_type == 61 && data.itemCookingList.Count > 0)
        {
            ShowSmokeCookHouse();
        }
    }


    /// <summary>
    /// Call for hide all In-game House info
    /// </summary>
    public override void HideHUD()
    {
        // Clearing IsShowInfo stops later ShowHUD calls from showing bars, and the references are
        // dropped so new bars are fetched if shown again.
        IsShowInfo = false;
        if (progressBar != null)
        {
            progressBar.Hide();
        }
        if (houseInfoBar != null)
        {
            houseInfoBar.Hide();
        }
        progressBar = null;
        houseInfoBar = null;
    }
    #endregion
    #region Building

    /// <summary>
    /// Check if House is building or upgrading
    /// </summary>
    /// <returns>True or False</returns>
    public override bool NeedToFinish()
    {
        if (data.time_remain <= 0) { return false; }
        return true;
    }
    /// <summary>
    /// Start building
    /// </summary>
    public override void StartCreate()
    {

        SoundList.playSe(SoundList.Se.BUILD_START, false);

        // The building is not changed in place: a new instance of data.Prefab takes over the
        // entity and shows the construction effect for the remaining time, then this one is
        // destroyed.
        Object db = data.Prefab;
        HouseScript script = ReplaceFacility(db);
        script.ShowEffect("UnderConstruction", data.time_remain);
        Destroy();
    }

    /// <summary>
    /// Finish building, showing hidden stuff and inactive UnderConstruction Object
    /// </summary>
    public override void FinishCreate()
    {
        ChangeState(BuildingState.None);
        SoundList.playSe(SoundList.Se.BUILD_END, false);
        // The construction effect is hidden on this instance before the replacement, which shows
        // BuildComplete instead.
        HideEffect("UnderConstruction");
        Object db = data.Prefab;
        HouseScript script = ReplaceFacility(db);
        script.ShowEffect("BuildComplete", 2);
        Destroy();
    }


    /// <summary>
    /// Start restoring
    /// </summary>
    public override void StartRestore()
    {

        SoundList.playSe(SoundList.Se.BUILD_START, false);
        Object db = data.Prefab;
        HouseScript script = ReplaceFacility(db);
        script.ShowEffect("UnderConstruction", data.time_remain);
        Destroy();
    }

    /// <summary>
    /// Finish restoring, showing hidden stuff and inactive UnderConstruction Object
    /// </summary>
    public override void FinishRestore()
    {
        ChangeState(BuildingState.None);
        HideEffect("UnderConstruction");
        Object db = data.Prefab;
        HouseScript script = ReplaceFacility(db);
        script.ShowEffect("BuildComplete", 2);
        SoundList.playSe(SoundList.Se.BUILD_END, false);
        Destroy(finishPopup);
        Destroy();
    }



    /// <summary>
    /// Start upgrading
    /// </summary>
    public override void StartUpgrade()
    {

        SoundList.playSe(SoundList.Se.BUILD_START, false);
        Object db = data.Prefab;
        HouseScript script = ReplaceFacility(db);
        script.ShowEffect("UnderConstruction", data.time_remain);
        Destroy();
    }

    /// <summary>
    /// Finish upgrading, showing hidden stuff and inactive UnderConstruction Object
    /// </summary>
    public override void FinishUpgrade()
    {
        // Production counters are zeroed before the entity is handed to the upgraded instance, so
        // it starts with an empty store.
        productNumber = 0;
        data.producted_item = 0;
        data.producted_money = 0;
        data.process_time = 0;
        ChangeState(BuildingState.None);
        SoundList.playSe(SoundList.Se.BUILD_END, false);
        HideEffect("UnderConstruction");
        level = data.facility_level;
        Object db = data.Prefab;
        HouseScript script = ReplaceFacility(db);
        script.ShowEffect("LevelUp", 2);
        Destroy(finishPopup);
        Destroy();
    }
    #endregion

    #region Get Product
    public override void StartHavest()
    {

        SoundList.playSe(SoundList.Se.COLLECT, false);
        // The loading flag is cleared only around the Havest call and restored right after it.
        HttpRequest.isShowLoading = false;
        ModuleHandler.API.Farm.Havest(data.id, new DelegateHttpCallback(OnHavested));
        HttpRequest.isShowLoading = true;
    }

    private void OnHavested(string errorCode, string errMessage, DataRow pData)
    {
        // Results are applied only with an empty error code and a non-null row.
        if (string.IsNullOrEmpty(errorCode) && pData != null)
        {
            HavestResultEntity result = (HavestResultEntity)pData;
            FinishHavest(result);
            MainMenuManager.Instance.UpdateStatus();
        }
    }

    public override void FinishHavest(HavestResultEntity result)
    {
        GameObject getEffect = null;

        if (data.havest_type == "COMBINE_ITEM")
        {
            // For cooking, only a successful result removes every cooking entry with the returned
            // cooking_id; the effect size switches at 20, e.g. 19 gives the small animation and 20
            // the large.
            if (result != null && result.status == true)
            {
                data.itemCookingList.RemoveAll((obj) => { return obj.cooking_id == result.cooking_id; });
                getEffect = ShowEffect("GetFood", 2);
                getEffect.GetComponent<EffectGetFood>().DownloadFoodTexture(result.img_url);
                if (result.amount < 20)
                {
                    getEffect.GetComponent<Animator>().SetBool("get_money_S", true);
                }
                else
                {
                    getEffect.GetComponent<Animator>().SetBool("get_money_L", true);
                }
            }
        }
        else
        {

            // Other facilities pick the money or food effect by item_type, size the animation by
            // productNumber with the same threshold of 20, then reset the stored product and take
            // process_time from the server result.
            if (data.item_type == "MONEY")
            {
                getEffect = ShowEffect("GetMoney", 2);
            }
            else
            {
                getEffect = ShowEffect("GetFood", 2);
                getEffect.GetComponent<EffectGetFood>().UpdateFoodTextures(result.item_id);
            }

            //Update Animation
            if (productNumber < 20)
            {
                getEffect.GetComponent<Animator>().SetBool("get_money_S", true);
            }
            else
            {
                getEffect.GetComponent<Animator>().SetBool("get_money_L", true);
            }
            productNumber = 0;
            data.process_time = result.process_time;
            data.producted_money = 0;
            data.producted_item = 0;
        }
    }

    #endregion

    #region Facility HelperMethods
    private HouseScript ReplaceFacility(Object prefab)
    {
        // Order matters: data and size are set before ShowHUD and SetRotate, which read them, and
        // the HomeManager list and selection move to the new instance so nothing points at the
        // object about to be destroyed.
        GameObject result = Instantiate(prefab) as GameObject;
        result.transform.position = transform.position;
        result.transform.eulerAngles = transform.eulerAngles;
        result.transform.localScale = transform.localScale;
        HouseScript script = result.GetComponent<HouseScript>();
        script.SetData(data);
        script.CornerSquare = CornerSquare;
        script.SquareSize = squareSize;
        script.IsShowInfo = IsShowInfo;
        script.ShowHUD();
        script.UpdateOriginalPos();
        script.SetRotate(data.facility_rotate);
        script.UpdateCollider();
        HomeManager.Instance.dragObjects.Add(script);
        HomeManager.Instance.dragObjects.Remove(this);
        if (HomeManager.Instance.selectedObject == this)
        {
            HomeManager.Instance.selectedObject = script;
        }
        HomeGUIManager.Instance.DisplayTriangles();
        HomeManager.Instance.UpdateBuilderInfo();
        HomeManager.Instance.UpdateFacilitiesEffects(data);
        return script;
    }
    
    #endregion

    /// <summary>
    /// Setting up for facility
    /// </summary>
    public override void SetData(DataRow _data)
    {
        FacilityEntity facility = (FacilityEntity)_data;
        // When an entity is already held, facility_name, facility_comment and reservable are
        // carried over from it into the incoming one.
        if (data != null)
        {
            facility.facility_name = data.facility_name;
            facility.facility_comment = data.facility_comment;
            facility.reservable = data.reservable;
        }
        data = facility;
        level = data.facility_level;

        // If none of the three phases match, buidingState keeps its previous value.
        if (data.IsBuilding())
        {
            ChangeState(BuildingState.Buiding);
        }
        else if (data.IsUpgrading())
        {
            ChangeState(BuildingState.Upgrading);
        }
        else if (data.IsRestoring())
        {
            ChangeState(BuildingState.Restoring);
        }
        // Stored product is computed up front with the same clamp that UpdateProduct applies each
        // frame.
        if (data.havest_type != "NONE")
        {
            productNumber = Mathf.Clamp(data.AdditionalProduct + data.ProductByTime, 0, data.max_storage);
        }

    }

    public override void Destroy()
    {
        // Bars, popups and effects are destroyed explicitly before the facility's own object.
        if (progressBar != null) Destroy(progressBar.gameObject);

        if (houseInfoBar != null)
        {
            Destroy(houseInfoBar.gameObject);
        }
        if (havestPopup != null)
        {
            Destroy(havestPopup);
            havestPopup = null;
        }
        if (finishPopup != null)
        {
            Destroy(finishPopup);
            finishPopup = null;
        }
        foreach (GameObject obj in effects)
        {
            if (obj != null)
            {
                DestroyImmediate(obj);
            }
        }
        effects.Clear();

        DestroyImmediate(gameObject);
    }

    public override void SetRotate(int rotate)
    {
        SetRotate(rotate, true);
    }
    public override void SetRotate(int rotate, bool updatePos)
    {
        // Rotation is reduced with % 2, so 2 acts as 0 and 3 as 1.
        data.facility_rotate = rotate % 2;
        Vector3 currentLocalScale = gameObject.transform.localScale;
        if (data.facility_rotate == 0)
        {
            gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
            currentLocalScale.x = Mathf.Abs(currentLocalScale.x);
            gameObject.transform.localScale = currentLocalScale;

            // At rotation 0 the footprint is made narrow: when wider than deep it becomes x =
            // smaller scale, y = larger, and a 3-long footprint moves one cell +x, -y when
            // updatePos is set.
            if (squareSize.x > squareSize.y)
            {
                if (squareSize.x == 3 && updatePos)
                {
                    // Pos.x++,pos.y--
                    data.facility_x++;
                    data.facility_y--;
                }
                int xAbs = (int)Mathf.Abs(currentLocalScale.x);
                int zAbs = (int)Mathf.Abs(currentLocalScale.z);
                squareSize.x = Mathf.Min(xAbs, zAbs);
                squareSize.y = Mathf.Max(xAbs, zAbs);
            }
        }
        else
        {
            gameObject.transform.eulerAngles = new Vector3(0, -90f, 0);
            gameObject.transform.localScale = currentLocalScale;
            // At rotation 1 the footprint is made wide instead; e.g. a 2 by 3 footprint at (5, 5)
            // with scales 2 and 3 becomes 3 by 2 at (4, 6).
            if (squareSize.y > squareSize.x)
            {
                if (squareSize.y == 3 && updatePos)
                {
                    // Pos.x--,pos.y++
                    data.facility_x--;
                    data.facility_y++;
                }
                int xAbs = (int)Mathf.Abs(currentLocalScale.x);
                int zAbs = (int)Mathf.Abs(currentLocalScale.z);
                squareSize.x = Mathf.Max(xAbs, zAbs);
                squareSize.y = Mathf.Min(xAbs, zAbs);
            }
        }
        cornerSquare.x = data.facility_x;
        cornerSquare.y = data.facility_y;

        // The child mesh is mirrored by sign on rotation 1: it flips y when wider than tall, or
        // square with zero local yaw since && binds before ||, and flips x otherwise.
        MeshFilter localFilter = transform.GetComponentInChildren<MeshFilter>();
        if (localFilter != null)
        {
            GameObject localOb = localFilter.gameObject;
            Vector3 localObScale = localOb.transform.localScale;

            float absX = Mathf.Abs(localObScale.x);
            float absY = Mathf.Abs(localObScale.y);
            if (absX > absY || (absX == absY) && localOb.transform.localRotation.eulerAngles.y == 0f)
            {
                localOb.transform.localScale = new Vector3(
                    absX,
                    data.facility_rotate == 0 ? absY : -absY,
                    localObScale.z);
            }
            else
            {
                localOb.transform.localScale = new Vector3(
                    data.facility_rotate == 0 ? absX : -absX,
                    absY,
                    localObScale.z);
            }
        }
        SetCorner(new Vector2(data.facility_x, data.facility_y));
    }


    
    /// <summary>
    /// Change collider cause 3LHouse gap. 
    /// </summary>
    public override void UpdateCollider()
    {
       
        // Only 3L houses move the first collider's centre 0.225 along z, positive for rotation 0
        // and negative for 1; other facilities keep their colliders.
        if (objectsCollider.Length > 0 && data.Is3LHouse())
        {
            if (data.facility_rotate == 0)
            {
                objectsCollider[0].center = new Vector3(0, 0, 0.225f);
            }
            else 
            {
                objectsCollider[0].center = new Vector3(0, 0, -0.225f);
            }
           
        }
    }

    public override Vector3 GetScreenPos()
    {
        // The anchor is 0.2 units above the facility, projected to the screen with depth dropped
        // and moved 20 pixels down, then converted by HomeGUIManager.ScreenPointToWorld.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0, 0.2f, 0));
        screenPos.z = 0;
        screenPos.y -= 20f;
       
         return HomeGUIManager.Instance.ScreenPointToWorld(screenPos);
    }

    public override void AutoFinish()
    {
        if (data.IsBuilding())
        {
            ModuleHandler.API.Farm.AutoFinishHouse(data, new DelegateHttpCallback(OnFinishBuild));
        }
        else if (data.IsUpgrading())
        {
            ModuleHandler.API.Farm.AutoFinishLevelUp(data.id, new DelegateHttpCallback(OnFinishLevelUp));
        }
        else if (data.IsRestoring())
        {
            ModuleHandler.API.Farm.AutoFinishRestore(data.id, new DelegateHttpCallback(OnFinishRestore));
        }
        // State is cleared as soon as the request is sent, so Update stops counting down and
        // cannot raise the finish popup while the reply is pending.
        buidingState = BuildingState.None;
    }

  
    private void OnFinishBuild( string errorCode, string errMessage, DataRow facility)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            // The server entity replaces data, but facility_name is kept from the old one.
            string  tempName = this.data.facility_name;
            this.data = (FacilityEntity)facility;

            data.facility_name = tempName;
            FinishCreate();
            MainMenuManager.Instance.UpdateStatus();
        }
    }


    private void OnFinishLevelUp( string errCode, string errMessage, DataRow pData)
    {
        if (string.IsNullOrEmpty(errCode) && data != null)
        {
            //FINISH BUILDING
            AdjustWrapper.SendToken(AdjustToken.token.BUILD_NOW);
            GAWrapper.SendToken(GAToken.token.BUILD_NOW);
            var upgradedFacility = (UpgradedFacilityEntity)pData;
            // The upgraded facility inherits the current name before replacing data; type 4
            // additionally runs FinishOfficeHouse.
            upgradedFacility.facility.facility_name = data.facility_name;
            data = upgradedFacility.facility;
            data.facility_type = upgradedFacility.facility.facility_type;

            //finish building
            if (data.facility_type == 4)
            {
                HomeManager.Instance.FinishOfficeHouse();
            }
            //Map unlocked
            HomeManager.Instance.LoadMapStatus(upgradedFacility.mapStatus);
            HomeManager.Instance.UserMap = upgradedFacility.mapStatus;
            FinishUpgrade();
            MainMenuManager.Instance.UpdateStatus();
        }
    }

    private void OnFinishRestore(string errorCode, string errMessage, DataRow facility)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            // Same name carry-over as after building, then FinishRestore.
            string tempName = data.facility_name;
            data = (FacilityEntity)facility;
            data.facility_name = tempName;
            FinishRestore();
        }
    }
    public override bool IsGapCellInSquare(int cellX, int cellY)
    {
        //Gap of 3L house in Square 
        if (Is3LHouse())
        {
            // Cells are indexed x × width + y, so for non-negative cells only (0, 0) is the gap;
            // e.g. (1, 0) in a 2-wide house gives 2.
            int number = (int)(cellX * SquareSize.x + cellY);
            if (number == 0)
            {
                return true;
            }
        }
        return false;
    }

    public override Rect[] GetComplexRects()
    {
        // A 3L house is covered by two rectangles; e.g. corner (4, 4) with size 2 by 2 gives (5,
        // 4, 1, 2) and (4, 5, 2, 1), leaving out cell (4, 4), the gap cell IsGapCellInSquare
        // reports.
        if (Is3LHouse())
        {
            return new Rect[] { new Rect(CornerSquare.x + SquareSize.x / 2, CornerSquare.y, SquareSize.x / 2, SquareSize.y), new Rect(CornerSquare.x, CornerSquare.y + SquareSize.y / 2, SquareSize.x, SquareSize.y / 2) };
        }
        return new Rect[] { new Rect(CornerSquare.x, CornerSquare.y, SquareSize.x, SquareSize.y) };
    }

    public void ShowSmokeCookHouse()
    {
        // Smoke prefab follows model level 2, 3 or 4, with CookSmoke4 for any other level, and it
        // lasts the first cooking entry's countdown.
        string smokeName = "CookSmoke4";
        if (data.ModelLevel() == 3)
        {
            smokeName = "CookSmoke6";
        }
        else if (data.ModelLevel() == 4)
        {
            smokeName = "CookSmoke8";
        }
        else if (data.ModelLevel() == 2)
        {
            smokeName = "CookSmoke5";
        }
        GameObject smokeEffect = ShowEffect3D(smokeName, data.itemCookingList[0].CountdownTime());
        smokeEffect.SetActive(true);

    }
}
