/*
 * Shows one bingo cell and plays its clear and highlight effects. SetData stores the entity, fills
 * the label and background, and decides whether the cleared overlay is visible.
 * IE_StartAnimationClearCell is returned as an IEnumerator that the caller must run as a
 * coroutine, and it ends with the cleared overlay shown. The row, column and diagonal tests read
 * the stored entity's x and y, so SetData must run before they are used. The second diagonal is
 * the set of cells where x + y equals 6.
 */
using UnityEngine;
using System.Collections;

public class BingoCell : MonoBehaviour
{
    /// <summary>
    /// Entity stored by SetData; it is null until then, so _Data and the position tests depend on
    /// SetData having run.
    /// </summary>
    BingoCellEntity _data;

    [SerializeField] UILabel descriptionLb;
    [SerializeField] UISprite bgSprite;
    [SerializeField] UISprite clearSprite;
    [SerializeField] UISprite topTextSprite;
    [SerializeField] UISprite bottonTextSprite;
    [SerializeField] UISprite circusSprite;
    [SerializeField] UISprite holyCircusSprite;
    [SerializeField] UITexture holySprite;
    [SerializeField] UISprite clearHighlightSprite;
    [SerializeField] UISprite cellHighlightSprite;

    public BingoCellEntity _Data
    {
        get
        {
            return _data;
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// With isFlipping true, status is reset to IsNotFlip on the stored entity and the overlay is
    /// hidden, so a clear animation can reveal it later. With isFlipping false, the overlay sprite
    /// is chosen from is_myself_flip == 1 and shown only when status equals IsFlip.
    /// </summary>
    public void SetData(BingoCellEntity _bingoCell, bool isFlipping)
    {
        _data = _bingoCell;
        descriptionLb.text = _data.race_info;
        bgSprite.spriteName = _data.color_code;

        // The overlay background is chosen only when not flipping, because a flipping cell keeps
        // its overlay hidden until the animation shows it.
        if (isFlipping)
        {
            _data.status = (int)Define.BingoStatus.IsNotFlip;
        }
        else
        {
            SetClearBG(_data.is_myself_flip == 1);
        }
        //描画担当
        clearSprite.gameObject.SetActive(_data.status == (int)Define.BingoStatus.IsFlip && isFlipping == false);
    }

    /// <summary>
    /// Timeline in seconds: the ring shrinks from 1.5 to 1 and turns from yellow to white (0 to
    /// 0.3). The top text enters at 0.3 and the bottom text at 0.4. The holy ring and texture grow
    /// from 0.5, and the overlay pops in at 0.7. The ring hides at 1.0 and the texture at 1.3, each
    /// just as its own tween ends (0.5 + 0.5 and 0.5 + 0.8). The text sprites stay active
    /// afterwards.
    /// </summary>
    public IEnumerator IE_StartAnimationClearCell()
    {
        // Hidden first so that the later pop-in is visible even when SetData had already shown the
        // overlay.
        clearSprite.gameObject.SetActive(false);

        circusSprite.gameObject.SetActive(true);
        circusSprite.transform.localScale = Vector3.one * 1.5f;
        circusSprite.color = new Color(1f, 1f, 0f, 1f);
        iTween.ScaleTo(circusSprite.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f,
                                                            "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));
        iTween.ColorTo(circusSprite.gameObject, iTween.Hash("color", Color.white, "time", 0.3f,
            "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(0.3f);
        circusSprite.gameObject.SetActive(false);

        topTextSprite.gameObject.SetActive(true);
        // Alpha starts at 0, and the TweenAlpha component enabled below then animates it while the
        // scale tween runs.
        topTextSprite.alpha = 0f;
        topTextSprite.transform.localScale = Vector3.one * 1.5f;
        iTween.ScaleTo(topTextSprite.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f,
                                                            "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));
        topTextSprite.gameObject.GetComponent<TweenAlpha>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        bottonTextSprite.gameObject.SetActive(true);
        bottonTextSprite.alpha = 0f;
        bottonTextSprite.transform.localScale = Vector3.one * 1.5f;
        iTween.ScaleTo(bottonTextSprite.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f,
                                                    "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));
        bottonTextSprite.gameObject.GetComponent<TweenAlpha>().enabled = true;
        yield return new WaitForSeconds(0.1f);

        holyCircusSprite.gameObject.SetActive(true);
        holyCircusSprite.transform.localScale = Vector3.one;
        holySprite.gameObject.SetActive(true);
        holySprite.transform.localScale = Vector3.one;
        iTween.ScaleTo(holyCircusSprite.gameObject, iTween.Hash("scale", Vector3.one * 6f, "time", 0.5f,
            "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));
        iTween.ScaleTo(holySprite.gameObject, iTween.Hash("scale", Vector3.one * 2f, "time", 0.8f,
            "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(0.2f);

        clearSprite.gameObject.SetActive(true);
        clearSprite.transform.localScale = Vector3.one * 1.5f;
        iTween.ScaleTo(clearSprite.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f,
                                                            "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));
        yield return new WaitForSeconds(0.3f);

        // The 6x ring tween has finished at this point, so hiding it cuts no motion short.
        holyCircusSprite.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        holySprite.gameObject.SetActive(false);
    }

    public void StartHighlightForLine()
    {
        // The coroutine runs on this component, so it stops if this GameObject is deactivated
        // before the 0.3 s wait ends.
        StartCoroutine(IE_StartHightlightForLine());
    }

    IEnumerator IE_StartHightlightForLine()
    {
        cellHighlightSprite.gameObject.SetActive(true);
        // Starts at 10/17, about 0.59 alpha. The sprite is hidden after 0.3 s whether or not its
        // TweenAlpha has finished.
        cellHighlightSprite.alpha = (10f / 17f);
        cellHighlightSprite.gameObject.GetComponent<TweenAlpha>().enabled = true;
        yield return new WaitForSeconds(0.3f);
        cellHighlightSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the text and holy sprites that the clear animation switches on, so the cell can be
    /// reset before the effect is shown or replayed.
    /// </summary>
    public void HideSpriteForAnimation()
    {
        topTextSprite.gameObject.SetActive(false);
        bottonTextSprite.gameObject.SetActive(false);
        holyCircusSprite.gameObject.SetActive(false);
        holySprite.gameObject.SetActive(false);
    }

    public bool IsColumnByParam(int _column)
    {
        if(_Data.x == _column)
        {
            return true;
        }
        return false;
    }

    public bool IsRowByParam(int _row)
    {
        if (_Data.y == _row)
        {
            return true;
        }
        return false;
    }

    public bool IsCrossLineIncrease()
    {
        return IsCrossLineIncrease(_Data.x, _Data.y);
    }

    public bool ISCrossLineDescrease()
    {
        return ISCrossLineDescrease(_Data.x, _Data.y);
    }

    /// <summary>
    /// Main diagonal test: (3,3) gives true and (2,4) gives false.
    /// </summary>
    public static bool IsCrossLineIncrease(int x,int y)
    {
        if (x == y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Other diagonal test: (2,4) and (0,6) give true because x equals 6 - y; (3,4) gives false.
    /// </summary>
    public static bool ISCrossLineDescrease(int x, int y)
    {
        if ( x == (6 - y) )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Changes only the overlay's sprite name; its visibility is left as it is.
    /// </summary>
    public void SetClearBG(bool isMyselfFlip)
    {
        if (isMyselfFlip)
        {
            clearSprite.spriteName = Define.BINGO_CELL_FLIPED_BY_MYSELF_BG;
        }
        else
        {
            clearSprite.spriteName = Define.BINGO_CELL_FLIPED_BY_NOT_MYSELF_BG;
        }
    }
}
