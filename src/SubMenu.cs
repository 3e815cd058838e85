/*
 * Slides a menu panel between two local positions with iTween when its main button is pressed.
 * Init, called from OnEnable, wires the main button to OnSwitch. Opening shows a background button
 * that also closes the menu and raises the panel depth. Closing restores the depth after the slide
 * ends. The static isMoving flag is shared by all submenus and is true while a slide is running.
 */
using UnityEngine;

public class SubMenu : MonoBehaviour
{
    public static bool isMoving;

    #region serializeField

    [SerializeField]
    private GUIButton   btnMain;

    [SerializeField]
    private UIPanel     parentPanel;

    [SerializeField]
    private GUIButton   btnBackground;

    #endregion

    protected bool isShowing;

    [SerializeField]
    private float       moveTime = 1f;

    [SerializeField]
    private Vector3     hidePos = new Vector3(560f, 0f, 0f);

    [SerializeField]
    private Vector3     showPos = new Vector3(200f, 0f, 0f);

    /// <summary>
    /// Panel depth while open; NGUI draws higher-depth panels above lower ones.
    /// </summary>
    protected int topDepth = 502;
    protected int defaultDepth = 21;


    void OnEnable()
    {
        this.Init();
    }


    protected virtual void OnDisable()
    {
    }


    // 開閉切替
    void OnSwitch()
    {
        // Flipped first, so the branch below handles the new state.
        this.isShowing = !this.isShowing;

        if ( this.isShowing )
        {
            if ( this.btnBackground != null )
            {
                this.btnBackground.gameObject.SetActive( true );
                // The background button calls OnSwitch too, so tapping it closes the menu.
                this.btnBackground.onClick = OnSwitch;
            }

            if ( this.parentPanel != null )
            {
                this.parentPanel.depth = this.topDepth;
            }

            isMoving = true;
            iTween.MoveTo( gameObject, iTween.Hash(
                "position", this.showPos,
                "time", this.moveTime,
                "isLocal", true,
                "onComplete", (System.Action)(() =>
                {
                    isMoving = false;
                })));
        }
        else
        {
            if ( this.btnBackground != null )
            {
                this.btnBackground.gameObject.SetActive( false );
                this.btnBackground.onClick = null;
            }

            // The depth goes back to defaultDepth only when the slide finishes, so the panel stays
            // on top while it moves out.
            isMoving = true;
            iTween.MoveTo( gameObject, iTween.Hash(
                "position", this.hidePos,
                "time", this.moveTime,
                "isLocal", true,
                "onComplete", (System.Action)(() =>
                {
                    isMoving = false;

                    if ( this.parentPanel != null )
                    {
                        this.parentPanel.depth = this.defaultDepth;
                    }
                })));
        }
    }


    public virtual void Init()
    {
        // A subclass that overrides Init must call base.Init, as StableSubMenu does, or the main
        // button is left unwired.
        this.btnMain.onClick = OnSwitch;
    }
}
