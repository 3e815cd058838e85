/*
 * Builds the in-game menu popup from the server-provided menu layout and sets the data takeover
 * buttons from the logged-in user's email code status. The layout is drawn on Start and OnEnable,
 * and again whenever the resource module raises onUserMenuChange while the menu is enabled; if no
 * layout is cached yet, it is fetched first. Drawing groups the visible items by line into one
 * centred UIGrid each, sorts each line by order, and sizes the background and close button from a
 * temporary collider around the table. Menu item clicks open other screens whose close callback
 * shows this menu again.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using UnityEngine.UI;

public class PopupMenuManager : MonoBehaviour
{
    const float GRID_SZIE_NORMAL = 200.0f;
    const float GRID_SZIE_SMALL = 150.0f;
    const int MAX_ITEM_SIME_NORMAL = 3;
    /// <summary>
    /// Extra height added to the measured table for the background; it is also the gap from the
    /// table centre line used to place the close button.
    /// </summary>
    const float TOTAL_PADDING_LAYOUT = 120.0f;

    [SerializeField]
    private UITable layoutView;
    [SerializeField]
    private UISprite background;
    [SerializeField]
    private BoxCollider boxMenuFooter;
    [SerializeField]
    private UIButton btnDataTakeOver;
    [SerializeField]
    private UIButton btnClose;
    [SerializeField]
    private UIButton btnTermOfService;
    [SerializeField]
    private UIButton btnBackFromRegisterWithAuthenManager;
    [SerializeField]
    private Transform menuList;
    [SerializeField]
    private GameObject registerWindowObj;
    [SerializeField]
    private GameObject gameOptionWindowObj;

	[SerializeField]
	private GUIButton btnClearCacheData;

    /// <summary>
    /// One UIGrid per drawn menu line, destroyed and rebuilt on every draw.
    /// </summary>
    private List<UIGrid> listGrid = new List<UIGrid>();

    static PopupMenuManager instance;

    /// <summary>
    /// Finds or instantiates the ListMenu prefab under the UI root on first access and caches its
    /// component.
    /// </summary>
    public static PopupMenuManager Instance
    {
        get
        {
            if (instance == null)
            {
                var obj = GameObject.Find("PopupMenuManager");
                if (obj == null)
                {
                    obj = Instantiate(ResourcesManager.Load("Prefabs/MenuPopup/ListMenu", true)) as GameObject;
                    obj.name = "PopupMenuManager";
                    obj.transform.parent = UIRoot.Instance.transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.localPosition = Vector3.zero;
                }
                instance = obj.GetComponent<PopupMenuManager>();
            }
            return instance;
        }
    }

    private void Start()
    {
        // Start stores this component so later Instance calls skip the scene search.
        instance = this;

        var itemBtnShowLayout = new EventDelegate(ShowDataTakeOverWindow);
        btnDataTakeOver.onClick.Add(itemBtnShowLayout);

        var itemBtnCloseLayout = new EventDelegate(CloseListMenu);
        btnClose.onClick.Add(itemBtnCloseLayout);

        var btnShowAgreement = new EventDelegate(ShowAgreement);
        btnTermOfService.onClick.Add(btnShowAgreement);

        var itemBtnCloseWindowDataTakeOver = new EventDelegate(CloseRegisterWithAuthenManager);
        btnBackFromRegisterWithAuthenManager.onClick.Add(itemBtnCloseWindowDataTakeOver);

		btnClearCacheData.onClick = OnClickClearCache;

        var register = registerWindowObj.GetComponent<RegisterWithAuthenManager>();
        register.IsResendCurrentCode = false;

        Debug.Log("User email: " + DataManager.loginUserInfo.usermail + " | " + DataManager.loginUserInfo.IsUnverifiedAccount());
        btnDataTakeOver.isEnabled = true;
        // email_code_status chooses the takeover buttons. A status of 2 with turn_new_email_code
        // shows only send-code, and 2 without it disables takeover. A status of 1 shows the email
        // button, plus the code button when an email is stored. A status of 0 shows only the email
        // button, and any other value leaves the window as it is with takeover enabled.
        if (DataManager.loginUserInfo.email_code_status == 2)
        {
            if (DataManager.loginUserInfo.turn_new_email_code)
            {
                register.SetSendCodeToEmailButton(true);
                register.SetEmailButtonActive(false);
                register.SetButtonAuthemCodeActive(false);

            }
            else
            {
                btnDataTakeOver.isEnabled = false;
            }
        } else if (DataManager.loginUserInfo.email_code_status == 1)
        {
            register.SetEmailButtonActive(true);
            register.SetSendCodeToEmailButton(false);
            if (string.IsNullOrEmpty(DataManager.loginUserInfo.usermail))
            {
                register.SetButtonAuthemCodeActive(false);
            }
            else
            {
                register.SetButtonAuthemCodeActive(true);
            }
        }
        else if (DataManager.loginUserInfo.email_code_status == 0)
        {
            register.SetEmailButtonActive(true);
            register.SetSendCodeToEmailButton(false);
            register.SetButtonAuthemCodeActive(false);
        }
        UpdateLayout();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled menu from redrawing and
        // prevents duplicate handlers across enable cycles.
        ModuleHandler.API.Resource.onUserMenuChange += DrawLayout;

        UpdateLayout();
    }

    private void OnDisable()
    {
        ModuleHandler.API.Resource.onUserMenuChange -= DrawLayout;
    }

    /// <summary>
    /// Draws from the cached layout if there is one; otherwise it asks for a refresh and draws only
    /// when the callback has no error and non-null data.
    /// </summary>
    public void UpdateLayout()
    {
        if (DataManager.menuLayout != null)
        {
            DrawLayout();
        }
        else
        {
            ModuleHandler.API.Resource.UpdateUserMenu((err, mes, data) => {
                if (string.IsNullOrEmpty(err) && data != null)
                {
                    DrawLayout();
                }
            });
        }
    }

    private void DrawLayout()
    {
        List<MenuItemEntity> listItem = DataManager.menuLayout.items;
        if (listItem != null)
        {
            // The footer collider is on only while the layout is built and measured, and is
            // switched off at the end.
            boxMenuFooter.enabled = true;

            // DestroyImmediate removes the old lines at once, because a deferred Destroy would
            // leave them in place when the table repositions below.
            for (int i = listGrid.Count - 1; i >= 0; --i)
            {
                DestroyImmediate(listGrid[i].gameObject);
            }
            listGrid.Clear();

            Dictionary<int, List<MenuItemEntity>> lineItem = new Dictionary<int, List<MenuItemEntity>>();

            foreach (MenuItemEntity item in listItem)
            {
                if (!item.visible) continue;
                if (lineItem.ContainsKey(item.line))
                {
                    lineItem[item.line].Add(item);
                }
                else
                {
                    lineItem.Add(item.line, new List<MenuItemEntity>(new MenuItemEntity[] { item }));
                }
            }

            foreach (int key in lineItem.Keys)
            {
                var lineObj = new GameObject("Line" + key, typeof(UIGrid));
                lineObj.transform.parent = layoutView.transform;
                lineObj.transform.localPosition = Vector3.zero;
                lineObj.transform.localScale = Vector3.one;

                var grid = lineObj.GetComponent<UIGrid>();
                grid.pivot = UIWidget.Pivot.Center;
                listGrid.Add(grid);
                lineItem[key].Sort((MenuItemEntity s1, MenuItemEntity s2) =>
                {
                    return s1.order.CompareTo(s2.order);
                });
                for (int i = 0; i < lineItem[key].Count; ++i)
                {
                    var item = lineItem[key][i];
                    // Shop-type items get a timer badge rounded up from the cached value, so 2.1
                    // becomes 3.
                    if (item.ItemType == MenuItemType.coin_shopping)
                    {
                        item.badgeType = BadgeNumber.TypeBadge.timer;
                        item.badge = Mathf.CeilToInt(DataManager.campaignTimer);
                    }
                    else if (item.ItemType == MenuItemType.shop)
                    {
                        item.badgeType = BadgeNumber.TypeBadge.timer;
                        item.badge = Mathf.CeilToInt(DataManager.lastShopItemListUpdateMin);
                    }
                    if (item.ItemType == MenuItemType.gacha)
                    {
                        item.visible = false;
                    }
                    // The first item of a line, after sorting, sets the cell size for the whole
                    // line.
                    if (i == 0)
                    {
                        grid.cellWidth = item.padding_x;
                        grid.cellHeight = item.padding_y;
                    }
                    var menuItem = FENVELIX.FactoryPrefab<GameMenuItem>.GetInstance();
                    menuItem.transform.parent = lineObj.transform;

                    // item is declared inside the loop, so each click handler captures its own
                    // entry.
                    menuItem.SetData(item, () =>
                    {
                        OnClickMenuItem(item);
                    });
                }
                grid.Reposition();

                // A collider sized to the line's widgets lets the table measure the line; it is
                // removed again below.
                NGUITools.AddWidgetCollider(lineObj);
            }

            layoutView.Reposition();
            NGUITools.AddWidgetCollider(layoutView.gameObject);

            // Shifting the table by the negative x of the first line centres it, so a first line
            // at x 80 moves the table to x -80.
            if (listGrid.Count > 0)
            {
                var pos = layoutView.transform.localPosition;
                pos.x = -listGrid[0].transform.localPosition.x;
                layoutView.transform.localPosition = pos;
            }

            var collider = layoutView.GetComponent<BoxCollider>();
            // For example, a measured height of 500 gives a background of 620 and puts the close
            // button at y -370.
            background.height = Mathf.RoundToInt(collider.size.y + TOTAL_PADDING_LAYOUT);

            btnClose.transform.localPosition = new Vector3(0, -(collider.size.y / 2f + TOTAL_PADDING_LAYOUT), 0);

            // xóa collider vẽ sau khi thêm extension
            foreach (UIGrid line in listGrid)
            {
                Destroy(line.GetComponent<BoxCollider>());
            }
            Destroy(collider);
            boxMenuFooter.enabled = false;
        }
    }

    /// <summary>
    /// Each handled type opens its screen with a callback that reopens this menu, then hides the
    /// menu. The option window opens on top, so the menu stays visible for it, and unknown types
    /// return before hiding.
    /// </summary>
    void OnClickMenuItem(MenuItemEntity item)
    {
        switch (item.ItemType)
        {
            case MenuItemType.coin_shopping:
                ItemShopManager.Instance.Show(() =>
                {
                    Instance.Show();
                });
                break;
            case MenuItemType.friend:
                ScriptFriendListManager.Show(() => { Instance.Show(); });
                break;
            case MenuItemType.option:
                gameOptionWindowObj.SetActive(true);
                break;
            case MenuItemType.present:
                PresentBoxManager_New.Instance.ShowPresent(() => { Instance.Show(); });
                break;
            case MenuItemType.quest:
                QuestManager.Instance.Show(() => { Instance.Show(); });
                break;
            case MenuItemType.profile:
                ProfileManager.Instance.ShowProfile(() => { Instance.Show(); });
                break;
            case MenuItemType.login_stamp:
                FENVELIX.Singleton<LoginStampPanelManager>.Instance.ViewLoginStamp(0, true, () => { Instance.Show(); });
                break;
            default:
                return;
        }
        if (item.ItemType != MenuItemType.option)
        {
            Instance.Hide();
        }
    }

    private void ShowAgreement()
    {
        WebViewManager.Instance.Show(Define.AGREEMENT_URL_INTERNAL, false, false, false);
    }

    public void CloseRegisterWithAuthenManager()
    {
        ShowMenuView(true);
    }

    private void ShowMenuView(bool _show)
    {
        // The takeover window hides the background, table and close button together, and
        // CloseRegisterWithAuthenManager shows them again.
        background.gameObject.SetActive(_show);
        layoutView.gameObject.SetActive(_show);
        btnClose.gameObject.SetActive(_show);
    }

    public void ShowDataTakeOverWindow()
    {
        ShowMenuView(false);
        registerWindowObj.SetActive(true);
        registerWindowObj.GetComponent<RegisterWithAuthenManager>().IsOnlyShowNotify = true;
        ScriptCameraPopup.Instance.BlurOn();
    }

    public void CloseListMenu()
    {
        Hide();
    }

    public void Show()
    {
        // Show and Hide pair the OfficeMenu back-button entry with the menu's visibility, so back
        // closes the menu only while it is shown.
        ScriptBackButtonManager.AddBackFunction("OfficeMenu", CloseListMenu);

        menuList.gameObject.SetActive(true);
        ScriptCameraPopup.Instance.AddToCamera(menuList.gameObject);
    }

    public void Hide()
    {
        ScriptBackButtonManager.Remove("OfficeMenu");

        menuList.gameObject.SetActive(false);
        ScriptCameraPopup.Instance.BlurOff();
    }

    public void showProfileOld()
    {
    }

    public void ShowChangeJockey()
    {
        ScriptLongLoadingManager.Instance.LoadSceneQuick("ChangeJockeyColor");
    }

    public void OnTrainingPartnerButtonPress()
    {
        AutoFade.LoadLevel("SelectPartner");
    }

    private void OnClickClearCache()
    {
        ClearCacheHandler.OnClickClearCache();
    }
}
