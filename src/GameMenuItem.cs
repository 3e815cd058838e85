/*
 * Builds a menu tile from a MenuItemEntity, shows its count or timer badge and routes taps.
 * SetData stores the entity and the click callback, then SetView runs. SetView sizes the
 * background, collider and icon, and loads the icon either as a remote texture or as a named
 * sprite. It also tints disabled items gray and refreshes the badge. Awake caches the GUIButton
 * that OnEnable and OnDisable hook to OnButtonPress.
 */
using System;
using FENVELIX.WelleVik.Modules;
using FENVELIX.WelleVik.Modules.CacheImage;
using UnityEngine;

[FENVELIX.FactoryPrefab ("Prefabs/MenuPopup/MenuItem")]
[RequireComponent(typeof(GUIButton))]
public class GameMenuItem : FENVELIX.FactoryPrefab<GameMenuItem>
{
    public MenuItemEntity data;
    [SerializeField]
    private UISprite spriteBackground;
    [SerializeField]
    private UISprite spriteImage;
    [SerializeField]
    private UITexture texture;
    [SerializeField]
    private UILabel name;
    [SerializeField]
    private BadgeNumber badgeNumber;
    private GUIButton button;
    private Action onClick;
    public void SetData(MenuItemEntity data, Action onClick = null)
    {
        this.onClick = onClick;
        this.data = data;
        SetView();
    }

    /// <summary>
    /// The number is shown first, but OnDataChange then recomputes from DataManager and often
    /// replaces it; it falls back to zero while the layout is missing or the tutorial is
    /// unfinished.
    /// </summary>
    public void UpdateBadge(int number)
    {
        // Quest items switch on the countdown, which the custom badge type then shows in place of
        // the count.
        if(data.ItemType == MenuItemType.quest)
        {
            badgeNumber.SetShowCountdown(true);
        }
        badgeNumber.SetNumber(number);
        badgeNumber.SetMenuType(data.ItemType);
        badgeNumber.SetBadgeType(data.badgeType);
        badgeNumber.OnDataChange();
    }

    private void SetView()
    {
        //背景画像の変更
        if (Utils.IsUrlValid(data.image))
        {
            texture.gameObject.SetActive(true);
            spriteImage.gameObject.SetActive(false);

            ModuleHandler.CacheImage.Load(null, data.image, (t, s, m) =>
            {
                // The load finishes later, so the texture is checked in case this item was
                // destroyed in the meantime.
                if (texture != null)
                {
                    texture.mainTexture = t;
                    texture.MakePixelPerfect();
                }
            }, fromNetwork:true);
        }
        else
        {
            texture.gameObject.SetActive(false);
            spriteImage.gameObject.SetActive(true);
            spriteImage.spriteName = data.image;
        }

        spriteBackground.width = data.width;
        spriteBackground.height = data.height;
        // The collider takes the background size so the tappable area matches the tile.
        gameObject.GetComponent<BoxCollider>().size = new Vector3(data.width,data.height);

        spriteImage.width = texture.width = data.icon_width;
        spriteImage.height = texture.height = data.icon_height;
        texture.transform.localPosition = spriteImage.transform.localPosition = new Vector3(data.icon_pos_x, data.icon_pos_y, 0);

        name.fontSize = data.font_size;

        // Disabled items are tinted gray, and further down they lose their collider so they cannot
        // be tapped; the badge color is set after the tint, so yellow is the last color the badge
        // label receives.
        Utils.ChangeWidgetColor(transform, data.enable ? Color.white : Color.gray);
        badgeNumber.SetColor (Color.yellow);
        gameObject.GetComponent<BoxCollider> ().enabled = data.enable;
        name.text = data.name;
        UpdateBadge(data.badge);
    }

    private void Awake()
    {
        button = gameObject.GetComponent<GUIButton>();
    }

    private void OnEnable()
    {
        button.onClick += OnButtonPress;
    }

    private void OnDisable()
    {
        button.onClick -= OnButtonPress;
    }

    /// <summary>メニューが押された時の処理</summary>
    private void OnButtonPress()
    {
        if (data != null)
        {
            // Items of type noid and items flagged for the web view open data.action in
            // WebViewManager, passing true only for shop items; every other item runs the callback
            // given to SetData, if there is one.
            if (data.ItemType == MenuItemType.noid || data.IsShowWebview)
            {
                WebViewManager.Instance.Show(data.action, true, data.ItemType == MenuItemType.shop,false, data.name);
            }
            else if (onClick != null)
            {
                onClick();
            }
        }
    }
}
