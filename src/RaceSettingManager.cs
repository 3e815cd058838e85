/*
 * Handles screen-orientation changes during a race and owns the menu toggle switch. Update watches
 * the orientation: in the editor it compares the window aspect with GameManager.isPortrait, and on
 * a device it reads Input.deviceOrientation behind a cooldown. A change calls UsePortraitLayout,
 * which sets Screen.orientation and reparents the content onto portrait or landscape anchors. It
 * then swaps the width and height of the content background and the UIRoot and forwards the change
 * to the menu. The switch's Click handler is attached only while this component is enabled.
 */
using UnityEngine;

public class RaceSettingManager : MonoBehaviour {
    public static RaceSettingManager Instance;
    [SerializeField]
    private MenuGamePlayManager menu;
    [SerializeField]
    private UISprite contentBG;
    [SerializeField]
    private UISprite contentGuide;
    [SerializeField]
    private Transform contentButtons;
    [SerializeField]
    private Transform portraitBG;
    [SerializeField]
    private Transform portraitGuide;
    [SerializeField]
    private Transform portraitButtons;
    [SerializeField]
    private Transform landscapeBG;
    [SerializeField]
    private Transform landscapeGuide;
    [SerializeField]
    private Transform landscapeButtons;
    [SerializeField]
    private SwitchControl chkMenu;
    /// <summary>
    /// Cooldown in seconds before a device rotation is considered. It only counts down while the
    /// game is in neither the ready nor the end state, so the first check waits 5 seconds of such
    /// frames.
    /// </summary>
    private float timeBetweenRotates = 5f;

	private void Awake () {
        Instance = this;
    }

    public SwitchControl ButtonMenu
    {
        get { return chkMenu; }
    }

    void OnEnable()
    {
        chkMenu.Click += chkMenu_Click;
    }

    void OnDisable()
    {
        chkMenu.Click -= chkMenu_Click;
    }

    void chkMenu_Click(SwitchControl sender, System.EventArgs arg)
    {
        // The switch has already flipped when Click fires, so the menu opens when the switch now
        // reads off. Further clicks are ignored until the menu's completion callback re-enables
        // the switch.
        sender.enable = false;
        menu.Show(!sender.Value, () => { chkMenu.enable = true; });
    }

	private void Update () {
        // Layout never changes in these states, and the cooldown is frozen too.
        if (GamePlay.Instance.CurrentState == GameState.ReadyGame || GamePlay.Instance.CurrentState == GameState.EndGame)
        {
            return;
        }

        if (Application.isEditor)
        {
            if ((Screen.width > Screen.height && GameManager.isPortrait) ||
                (Screen.width < Screen.height && !GameManager.isPortrait))
            {
                GameManager.isPortrait = Screen.width < Screen.height;
                UsePortraitLayout(GameManager.isPortrait);
            }
        }
        else
        {
            if (CanRotate())
            {
                // Reset whenever a check runs, even if nothing rotates, so the device is checked
                // about every 0.5 / timeScale seconds; at timeScale 2 that is every 0.25 s.
                timeBetweenRotates = 0.5f / Time.timeScale;
                // Only LandscapeLeft and Portrait are acted on, and portrait is also refused while
                // RaceRecordManager has a record.
                if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft &&
                    Screen.orientation != ScreenOrientation.LandscapeLeft)
                {
                    UsePortraitLayout(false);
                }
                else if (Input.deviceOrientation == DeviceOrientation.Portrait &&
                    Screen.orientation != ScreenOrientation.Portrait &&
                    !RaceRecordManager.Instance.HaveRecord)
                {
                    UsePortraitLayout(true);
                }
            }
        }

        timeBetweenRotates -= Time.deltaTime;
    }

    public void UsePortraitLayout(bool portrait)
    {
        if (portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
            SetParent(contentBG.transform, portraitBG);
            SetParent(contentGuide.transform, portraitGuide);
            SetParent(contentButtons, portraitButtons);
        }
        else
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            SetParent(contentBG.transform, landscapeBG);
            SetParent(contentGuide.transform, landscapeGuide);
            SetParent(contentButtons, landscapeButtons);

        }

        //Adjust UI
        contentBG.width += contentBG.height;
        contentBG.height = contentBG.width - contentBG.height;
        contentBG.width = contentBG.width - contentBG.height;

        UIRoot uiRoot = transform.root.GetComponent<UIRoot>();
        // The same swap on the UIRoot's manual size, so its design resolution follows the new
        // orientation.
        uiRoot.manualWidth += uiRoot.manualHeight;
        uiRoot.manualHeight = uiRoot.manualWidth - uiRoot.manualHeight;
        uiRoot.manualWidth = uiRoot.manualWidth - uiRoot.manualHeight;

        menu.UsePortraitLayout(portrait);
    }

    public bool CanRotate()
    {
        return timeBetweenRotates <= 0 && !GameManager.isDoingAnimations;
    }

    void SetParent(Transform child, Transform parent)
    {
        // Zeroes the local transform so the child sits exactly on its new anchor.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localEulerAngles = Vector3.zero;
        child.localScale = Vector3.one;
    }

    public void HideButtonMenu()
    {
        chkMenu.gameObject.SetActive(false);
    }

    public void ShowButtonMenu()
    {
        chkMenu.gameObject.SetActive(true);
        chkMenu.UpdateState(true);
    }

    public bool CheckTapOnMenu(Vector2 fingerPos)
    {
        if (!chkMenu.gameObject.activeSelf)
        {
            return false;
        }

        Camera uiCam = chkMenu.transform.root.GetComponentInChildren<Camera>();
        Vector2 pos = uiCam.WorldToScreenPoint(chkMenu.transform.position);
        Vector2 size = chkMenu.GetComponentInChildren<UISprite>().localSize;
        // Rect centred on the button's screen position, sized by the first child UISprite.
        // Position (100,50) with size (80,40) covers x 60–140 and y 30–70.
        Rect btnArea = new Rect(pos - size / 2, size);

        return btnArea.Contains(fingerPos);
    }
}
