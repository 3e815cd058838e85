/*
 * Shows a small badge on a menu entry, either a clamped count or a countdown timer, driven by
 * DataManager.menuLayout. OnDataChange is the single refresh point. It runs once refreshAfter
 * seconds after Awake, and again each time onUserMenuChange fires while the component is enabled,
 * then picks a path by badgeType. Counts go through SetNumber, which formats the label and calls
 * ChangeActive to show or hide the parts. Timers go through SetTimer, which attaches a countdown
 * display under this transform.
 */
using FENVELIX.WelleVik.Modules;
using UnityEngine;
using UnityEngine.UI;

public class BadgeNumber : MonoBehaviour
{
    public enum TypeBadge
    {
        custom,
        total,
        timer,
    }

    /// <summary>
    /// Upper bound for the shown count; larger values display as 999 with a trailing plus.
    /// </summary>
    private const int MAX_BAGE_NUMBER_VALUE = 999;
    [SerializeField]
    private UISprite badgeImage;                        //背景画像
    [SerializeField]
    private UILabel labelNumber;                        //数量ラベル(デフォルトには文字無し)
    [SerializeField]
    public Vector3 timerPosition;
    [SerializeField]
    private TypeBadge badgeType;                        //リロード方法
    [SerializeField]
    private MenuItemType menuType;
    [SerializeField]
    private bool showQuestCounDown;
    [SerializeField]
    private float refreshAfter;
    [SerializeField]
    private string spriteName = "icon_infoMenu_batch";

    /// <summary>
    /// Invoke finds the method by its name string, so renaming OnDataChange silently stops this
    /// first refresh without a compile error.
    /// </summary>
    private void Awake() { Invoke("OnDataChange", refreshAfter); }

    public void SetShowCountdown(bool value)
    {
        showQuestCounDown = value;
    }

    private void OnEnable()
    {
        // Added on each enable and removed in both OnDisable and OnDestroy; removing a handler
        // that is not attached leaves a C# event unchanged.
        ModuleHandler.API.Resource.onUserMenuChange += OnDataChange;
    }

    private void OnDisable()
    {
        ModuleHandler.API.Resource.onUserMenuChange -= OnDataChange;
    }

    private void OnDestroy()
    {
        ModuleHandler.API.Resource.onUserMenuChange -= OnDataChange;
    }

    public void SetBadgeType(TypeBadge type)
    {
        badgeType = type;
    }

    /// <summary>数量の設定</summary>
    public void SetNumber(int value, int maxNumber = MAX_BAGE_NUMBER_VALUE)
    {
        //これを呼び出した時点でゲームオブジェクトが破棄されている場合はとくに処理を行わない.
        if (null != this && null != base.gameObject)
        {
            if (labelNumber != null)
            {
                // The value is clamped into 0..maxNumber, with a plus when it goes over: 1200
                // shows "999+" and -5 shows "0".
                labelNumber.text = Mathf.Clamp(value, 0, maxNumber) + (value > maxNumber ? "+" : string.Empty);
            }

            // Only a positive value shows the badge; zero or a negative value hides it.
            ChangeActive(value > 0);
        }
    }

    private void ChangeActive(bool active)
    {
        // The object itself is always switched on, even when hiding, so the onUserMenuChange
        // subscription made in OnEnable stays live; hiding clears the sprite and disables the
        // image and the label object instead.
        base.gameObject.SetActive(true);
        if (null != badgeImage)
        {
            badgeImage.spriteName = active ? spriteName : string.Empty;
        }

        if (null != labelNumber)
        {
            labelNumber.gameObject.SetActive(active);
        }

        if (null != badgeImage) badgeImage.enabled = active;
    }

    public void SetMenuType(MenuItemType menuType)
    {
        this.menuType = menuType;
    }

    public void OnDataChange()
    {
        // Refreshes only once the layout is loaded, this component is not destroyed and the
        // tutorial has reached END; otherwise the else branch sets zero, which hides the badge.
        if(DataManager.menuLayout != null && null == this == false && TutorialControl.currentState >= TutorialControl.TutorialState.END) 
        {
            switch (badgeType)
            {
                case TypeBadge.total:
                    // Sums the badges of visible, enabled items other than coin_shopping: items
                    // with 2, 0 and 5 give 7.
                    int total = 0;
                    foreach (var item in DataManager.menuLayout.items)
                    {
                        if (item.visible && item.enable && (item.ItemType != MenuItemType.coin_shopping))
                        {
                            total += item.badge;
                        }
                    }
                    SetNumber(total, MAX_BAGE_NUMBER_VALUE);
                    break;
                case TypeBadge.custom:
                    if (menuType == MenuItemType.quest && showQuestCounDown)
                    {
                        SetTimer(DataManager.lastQuestListUpdateMin);
                    }
                    else
                    {
                        // A noid menu type leaves the badge as it was.
                        if (menuType != MenuItemType.noid)
                        {
                            SetNumber(DataManager.menuLayout.GetBadgeNumber(menuType), MAX_BAGE_NUMBER_VALUE);
                        }
                    }
                    break;
                case TypeBadge.timer:
                    // The timer type hides the image and the label so only the countdown shows;
                    // for quest menus the ChangeActive call in SetTimer can turn the image back
                    // on.
                    if(badgeImage != null)
                    {
                        badgeImage.enabled = false;
                    }
                    if(labelNumber != null)
                    {
                        labelNumber.enabled = false;
                    }
                    SetTimer(DataManager.menuLayout.GetBadgeTimer(menuType));
                    break;
            }
        }
        else
        {
            SetNumber(0, MAX_BAGE_NUMBER_VALUE);
        }
    }
    /// <summary>
    /// Remaining minutes are the given value minus the minutes since the matching layout update: 10
    /// with the update 120 seconds ago gives 10 - 2 = 8. Each branch adds a countdown with
    /// ScriptTimerDisplayController.AddTimer under this transform.
    /// </summary>
    private void SetTimer(float value)
    {
        if (menuType == MenuItemType.quest)
        {
            int number = DataManager.menuLayout.GetBadgeNumber(menuType);
            // The quest badge stays visible while it has a count or time left.
            ChangeActive(number > 0 || value > 0);
            var timer = ScriptTimerDisplayController.AddTimer(transform,
                (value - ((Time.realtimeSinceStartup - DataManager.lastQuestLayoutUpdate) / 60f)),
                timerPosition,
                ScriptTimerDisplayController.StdLayout.COUNTDOWN);
            if(timer != null)
            {
                // When the quest countdown ends, the user menu is requested again.
                timer.GetComponent<ScriptTimerDisplayController>().OnTimeOut = () =>
                {
                    ModuleHandler.API.Resource.UpdateUserMenu();
                };
            }
        }
        else if(menuType == MenuItemType.shop)
        {
            // The shop countdown uses the SALE layout while saleShopItemTimer is positive, and
            // requests the sale items again when it ends.
            var layout = DataManager.saleShopItemTimer > 0 ? ScriptTimerDisplayController.StdLayout.SALE : ScriptTimerDisplayController.StdLayout.COUNTDOWN;
            var timer = ScriptTimerDisplayController.AddTimer(transform,
                (value - ((Time.realtimeSinceStartup - DataManager.lastShopItemLayoutUpdate) / 60f)),
                timerPosition,
                layout);
            if(timer != null)
            {
                timer.GetComponent<ScriptTimerDisplayController>().OnTimeOut = () =>
                {
                    ModuleHandler.API.Shop.GetSaleTimeShopItem();
                };
            }
        }
        else
        {
            // Other menu types use the general layout update time and always the SALE layout, and
            // set no timeout action.
            var timer = ScriptTimerDisplayController.AddTimer(
                transform,
                (value - ((Time.realtimeSinceStartup - DataManager.lastMenuLayoutUpdate) / 60f)),
                timerPosition,
                ScriptTimerDisplayController.StdLayout.SALE);
        }
    }

    public void SetColor(Color c)
    {
        // Only the label is recoloured; the background sprite keeps its color.
        labelNumber.color = c;
    }
}
