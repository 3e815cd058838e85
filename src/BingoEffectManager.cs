/*
 * Shows a bingo sheet's flip animation for server data, then hands control back to the caller.
 * RequestBingo stores the caller's callback in a static field and asks the Bingo API for sheet
 * info. OnGetBingoInfo calls that callback at once on an error or an unchanged sheet; otherwise it
 * creates or reuses one shared panel, mutes popups and calls SetData. SetData builds BingoCell
 * views from the layout and starts IE_StartAnimationSheet, which flips each listed cell, fills the
 * message labels and checks for finished lines or a full sheet. Pressing the skip button is what
 * runs the completion callback, destroys the panel and clears the static state.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BingoEffectManager : MonoBehaviour
{
    /// <summary>
    /// The value is cast to int and sent as the mode argument of GetBingoInfo, so race_mode goes as
    /// 0 and stable_mode as 1; reordering the members changes what is sent.
    /// </summary>
    public enum BingoMode
    {
        race_mode,
        stable_mode,
    }

    private BingoSheetEntity _data = null;

    [SerializeField]
    UIGrid gridView = null;

    [SerializeField]
    GameObject completeLineTextObj = null;
    [SerializeField]
    GameObject completeSheetTextObj = null;
    [SerializeField]
    GameObject completeSheetBGObj = null;

    [SerializeField]
    GameObject sheetObj = null;
    [SerializeField]
    GameObject blackBGObj = null;
    [SerializeField]
    GameObject messagePanelObj = null;

    [SerializeField]
    UILabel ownerMessage = null;
    [SerializeField]
    UILabel cellMessage = null;
    [SerializeField]
    UILabel pointMessage = null;

    [SerializeField]
    UISprite messageLineBG = null;
    [SerializeField]
    UILabel messageLineLabel = null;

    [SerializeField]
    UISprite messageSheetBG = null;
    [SerializeField]
    UILabel messageSheetLabel = null;

    [SerializeField]
    GUIButton skipButton = null;

    [SerializeField]
    UISprite gradeMessageBG = null;
    [SerializeField]
    UILabel gradeMessageLb = null;

    /// <summary>
    /// Static so every request shares one panel; it is set back to null on skip so the next changed
    /// sheet instantiates a fresh one.
    /// </summary>
    private static GameObject bingoSheetObj = null;

    /// <summary>
    /// Holds the wrapper built in OnGetBingoInfo, which both unmutes popups and runs the caller's
    /// callback.
    /// </summary>
    private System.Action completedCallback = null;

    private List<BingoCell> bingoCellList = new List<BingoCell>();
    public List<BingoCell> BingoCellList
    {
        get { return bingoCellList; }
        set { bingoCellList = value; }
    }

    /// <summary>
    /// Read only when the API response arrives, so a second RequestBingo before the first response
    /// replaces the first caller's callback.
    /// </summary>
    private static Action _completedCallback = null;

    public static void RequestBingo(BingoMode bingoMode, Action _completedCallback)
    {
        // The type prefix is needed because the parameter has the same name as this static field.
        BingoEffectManager._completedCallback = _completedCallback;
        ModuleHandler.API.Bingo.GetBingoInfo((int)bingoMode, new DelegateHttpCallback(OnGetBingoInfo));
    }

    private static void OnGetBingoInfo(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            BingoSheetEntity bingoSheetEntity = (BingoSheetEntity)data;
            // An error, or a sheet the server marks as unchanged, skips the effect and falls
            // through to the immediate callback below.
            if (bingoSheetEntity.changed == true)
            {
                // Stays muted until the wrapper passed to SetData runs.
                PopupManager.ForceMute = true;

                if (bingoSheetObj == null)
                {
                    bingoSheetObj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Bingo/BingoEffectPanel", true) as GameObject) as GameObject;
                    NGUITools.AddMissingComponent<AttachToCameraPopupComponent>(bingoSheetObj);
                }

                bingoSheetObj.SetActive(true);

                BingoEffectManager bingoEffectManager = bingoSheetObj.GetComponent<BingoEffectManager>();
                bingoEffectManager.SetData(bingoSheetEntity, delegate() {
                    PopupManager.ForceMute = false;
                    if (_completedCallback != null)
                    {
                        _completedCallback();
                    }
                });

                return;
            }
        }

        if (_completedCallback != null)
        {
            _completedCallback();
        }

    }

    void Start()
    {
        // The skip button is the only shown way out of the effect.
        skipButton.onClick = OnClickSkipButton;
    }

    private void OnClickSkipButton()
    {
        // This also stops the cell animation, because it was started with this component's
        // StartCoroutine.
        StopAllCoroutines();

        messageLineBG.gameObject.SetActive(false);
        messageLineLabel.gameObject.SetActive(false);

        messageSheetBG.gameObject.SetActive(false);
        messageSheetLabel.gameObject.SetActive(false);

        gameObject.SetActive(false);

        if (completedCallback != null)
        {
            completedCallback();
        }

        Destroy(gameObject);
        // Destroy is deferred, but the static reference is dropped now so the next request cannot
        // reuse this panel.
        bingoSheetObj = null;

        _completedCallback = null;
    }

    /// <summary>
    /// Existing cells are reused in order and given layoutList entries by position, then new cells
    /// are created for whatever layout entries remain; with 9 cells and 25 entries, 9 are reused
    /// and 16 instantiated. BingoCellList must not hold more cells than layoutList has entries,
    /// since each existing cell indexes layoutList by its position.
    /// </summary>
    private void SetData(BingoSheetEntity _bingoSheet, Action _completedCallback)
    {
        _data = _bingoSheet;

        int countItem = 0;
        for (int i = 0; i < BingoCellList.Count; i++)
        {
            // The second argument is true when this layout cell's id appears in the flip list,
            // that is, when it will be flipped during this run.
            BingoCellList[i].SetData(_data.layoutList[countItem], _data.bingoCellFlipList.Find(a => a.id == _data.layoutList[countItem].id) != null);
            countItem++;
        }

        if (countItem < _data.layoutList.Count)
        {
            for (int i = countItem; i < _data.layoutList.Count; i++)
            {
                GameObject bingoCell = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Bingo/BingoCell", true) as GameObject) as GameObject;
                BingoCell bingoCellScript = bingoCell.GetComponent<BingoCell>();
                bingoCellScript.SetData(_data.layoutList[i], _data.bingoCellFlipList.Find(a => a.id == _data.layoutList[i].id) != null);
                AddBingoCellToGrid(bingoCellScript);
                BingoCellList.Add(bingoCellScript);
            }
        }

        // Runs after the new children are added so the grid lays out every cell.
        RepositionGrid();

        completedCallback = _completedCallback;

        // With an empty flip list no animation runs and the sheet is only shown.
        if (_data.bingoCellFlipList.Count > 0)
        {
            StartCoroutine(IE_StartAnimationSheet(_data.bingoCellFlipList));
        }

    }

    /// <summary>
    /// The intro keeps the skip button disabled while the black background fades in, then scales in
    /// the sheet and message panel after 0.25 s and enables the skip button 0.25 s later. After
    /// that, each flip entry is revealed in turn and checked for finished lines or a full sheet.
    /// </summary>
    private IEnumerator IE_StartAnimationSheet(List<BingoCellFlipEntity> flipList)
    {

        skipButton.SetEnable(false);

        messagePanelObj.SetActive(false);
        sheetObj.SetActive(false);

        StartTweenObj(blackBGObj.GetComponent<TweenAlpha>());

        yield return new WaitForSeconds(0.25f);

        messagePanelObj.SetActive(true);
        sheetObj.SetActive(true);

        StartTweenObj(messagePanelObj.GetComponent<TweenScale>());
        StartTweenObj(sheetObj.GetComponent<TweenScale>());

        yield return new WaitForSeconds(0.25f);

        StartTweenObj(skipButton.GetComponent<TweenAlpha>());

        skipButton.SetEnable(true);

        // A running total over all flips in this run, shown in the line message.
        int countCompletedLine = 0;

        foreach (BingoCellFlipEntity singleEntry in flipList)
        {

            BingoCell _bingoCellScript = GetBingoCellByID(singleEntry.id);

            // Flip entries whose id matches no cell are skipped without a message.
            if (_bingoCellScript != null)
            {

                _bingoCellScript.SetClearBG(singleEntry.is_myself_flip == 1);
                yield return new WaitForEndOfFrame();

                ownerMessage.text = singleEntry.name;
                // cell_info is split into the text before the grade, the grade itself and the text
                // after it; see GetMessageFromData.
                string cellMessageFirstPart = GetMessageFromData(singleEntry.cell_info, 1);
                string cellMessageEndPart = GetMessageFromData(singleEntry.cell_info, 3);
                cellMessage.text = cellMessageFirstPart + "      " + cellMessageEndPart;

                // The grade badge moves to x = -115 when the first part is shorter than 10
                // characters and to -100 otherwise.
                if (cellMessageFirstPart.Length < 10)
                {
                    gradeMessageBG.transform.localPosition = new Vector3(-115f, -88.5f, 0f);
                }
                else
                {
                    gradeMessageBG.transform.localPosition = new Vector3(-100f, -88.5f, 0f);
                }

                gradeMessageBG.spriteName = _bingoCellScript._Data.color_code;
                gradeMessageLb.text = GetMessageFromData(singleEntry.cell_info, 2);

                pointMessage.text = string.Format(TextDefine.TEXT_BINGO_EFFECT_POINT_CURRENT, singleEntry.point);
                // Waits for the cell's own clear animation to finish before the punch.
                yield return StartCoroutine(_bingoCellScript.IE_StartAnimationClearCell());

                iTween.PunchScale(sheetObj, iTween.Hash("amount", Vector3.one * 0.05f, "time", 0.2f, "looptype", iTween.LoopType.none));
                yield return new WaitForSeconds(0.4f);

                // Puts the sheet back at unit scale once the punch has had its 0.4 s.
                sheetObj.transform.localScale = Vector3.one;
                _bingoCellScript.HideSpriteForAnimation();

                #region CHECK COMPLETED LINE
                // The cell is marked cleared before the checks, because AllClearSheet and the line
                // checks look for status 0.
                _bingoCellScript._Data.status = 1;
                // A full sheet highlights every cell, shows the sheet text and leaves the loop, so
                // any flip entries after this one are not animated.
                if (AllClearSheet())
                {

                    messageLineBG.gameObject.SetActive(true);
                    // On a full sheet the line background stays visible but its label is hidden.
                    messageLineLabel.gameObject.SetActive(false);

                    messageSheetBG.gameObject.SetActive(true);
                    messageSheetLabel.gameObject.SetActive(true);

                    foreach (BingoCell singleBingoCell in BingoCellList)
                    {
                        singleBingoCell.StartHighlightForLine();
                    }

                    completeSheetTextObj.SetActive(true);
                    completeSheetTextObj.transform.localScale = Vector3.one * 1.5f;
                    iTween.ScaleTo(completeSheetTextObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));

                    // Grows the sheet background over 0.1 s, then fades it over 1 s.
                    completeSheetBGObj.GetComponent<ScaleAndUVsChange>().StartAnimation(0.1f, 1f);

                    yield return new WaitForSeconds(0.5f);

                    break;

                }

                int countLine = 0;
                // countLine can exceed 1 when one flip finishes several lines at once.
                List<BingoCell> binggLineList = GetLineClearedByID(_bingoCellScript._Data, out countLine);
                if (binggLineList.Count > 0)
                {

                    countCompletedLine += countLine;

                    messageLineBG.gameObject.SetActive(true);
                    messageLineLabel.gameObject.SetActive(true);

                    messageSheetBG.gameObject.SetActive(false);
                    messageSheetLabel.gameObject.SetActive(false);

                    foreach (BingoCell singleBingoCell in binggLineList)
                    {
                        singleBingoCell.StartHighlightForLine();
                    }

                    // The total carries over between flips: one line earlier and two now show 3.
                    messageLineLabel.text = string.Format(TextDefine.TEXT_BINGO_COMPLETE_LINE, countCompletedLine);
                    completeLineTextObj.SetActive(true);
                    completeLineTextObj.transform.localScale = Vector3.one * 1.5f;
                    iTween.ScaleTo(completeLineTextObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "looptype", "none", "easetype", iTween.EaseType.easeOutQuart));

                    yield return new WaitForSeconds(1f);

                    // The line text is hidden again, but the highlighted cells stay highlighted.
                    completeLineTextObj.SetActive(false);

                }
                #endregion

            }

        }

    }

    private void AddBingoCellToGrid(BingoCell bingoCellScript)
    {
        gridView.AddChild(bingoCellScript.transform);
        // Scale is reset after parenting to the grid.
        bingoCellScript.transform.localScale = Vector3.one;
    }

    private void RepositionGrid()
    {
        gridView.Reposition();
    }

    /// <summary>
    /// Returns the first cell with the id, or null.
    /// </summary>
    private BingoCell GetBingoCellByID(int _id)
    {

        BingoCell bingoCell = null;

        foreach (BingoCell singleBingoCell in BingoCellList)
        {
            if (singleBingoCell._Data.id == _id)
            {
                bingoCell = singleBingoCell;
                break;
            }
        }

        return bingoCell;

    }

    /// <summary>
    /// True when no cell still has status 0; an empty list also counts as cleared.
    /// </summary>
    private bool AllClearSheet()
    {
        return BingoCellList.FindAll(a => a._Data.status == 0).Count == 0;
    }

    /// <summary>
    /// Checks up to four lines through the cell just cleared: the two diagonals, only when
    /// BingoCell's static tests put the cell on them, then its column (same x) and its row (same
    /// y). Each finished line adds 1 to the count and merges its cells into the result without
    /// duplicates; clearing a cell that finishes both its row and a diagonal gives 2. An empty
    /// result means no line was finished.
    /// </summary>
    private List<BingoCell> GetLineClearedByID(BingoCellEntity _CellJustClear, out int _countLine)
    {

        _countLine = 0;

        bool haveCompletedLine = false;

        List<BingoCell> lineCellCleared = new List<BingoCell>();

        if (BingoCell.IsCrossLineIncrease(_CellJustClear.x, _CellJustClear.y))
        {
            List<BingoCell> list1 = BingoCellList.FindAll(a => a.IsCrossLineIncrease());
            AddRangeBingoCellDistint(lineCellCleared, list1, out haveCompletedLine);
            _countLine += haveCompletedLine ? 1 : 0;
        }

        if (BingoCell.ISCrossLineDescrease(_CellJustClear.x, _CellJustClear.y))
        {
            List<BingoCell> list2 = BingoCellList.FindAll(a => a.ISCrossLineDescrease());
            AddRangeBingoCellDistint(lineCellCleared, list2, out haveCompletedLine);
            _countLine += haveCompletedLine ? 1 : 0;
        }

        List<BingoCell> list3 = BingoCellList.FindAll(a => a._Data.x == _CellJustClear.x);
        AddRangeBingoCellDistint(lineCellCleared, list3, out haveCompletedLine);
        _countLine += haveCompletedLine ? 1 : 0;

        List<BingoCell> list4 = BingoCellList.FindAll(a => a._Data.y == _CellJustClear.y);
        AddRangeBingoCellDistint(lineCellCleared, list4, out haveCompletedLine);
        _countLine += haveCompletedLine ? 1 : 0;

        return lineCellCleared;

    }

    /// <summary>
    /// Returns result unchanged with the flag false if any cell in addedList still has status 0;
    /// otherwise appends the cells not already present and sets the flag true. An empty addedList
    /// counts as finished. The list passed in is changed in place and returned.
    /// </summary>
    private List<BingoCell> AddRangeBingoCellDistint(List<BingoCell> result, List<BingoCell> addedList, out bool haveCompletedLine)
    {

        haveCompletedLine = false;
        if (addedList.Find(a => a._Data.status == 0) != null)
        {
            return result;
        }

        foreach (BingoCell singleResultBingoCell in addedList)
        {
            if (!result.Contains(singleResultBingoCell))
            {
                result.Add(singleResultBingoCell);
            }
        }

        haveCompletedLine = true;

        return result;

    }       

    private void StartTweenObj(UITweener uiTweener)
    {
        // Resetting before enabling makes the tween replay from its start on every call.
        uiTweener.ResetToBeginning();
        uiTweener.enabled = true;
    }

    /// <summary>
    /// Splits on "[grade]", then splits the second piece on "[-]": "A[grade]B[-]C" gives "A" for
    /// part 1, "B" for part 2 and "C" for part 3, and any other partCode gives an empty string. The
    /// text must contain "[grade]" followed by text, and a non-empty part 3 after "[-]"; because
    /// empty entries are removed, otherwise the array index fails.
    /// </summary>
    private string GetMessageFromData(string messageFromSV,int partCode)
    {
        string returnString = string.Empty;

        string[] firstPart = messageFromSV.Split(new string[] { "[grade]" }, StringSplitOptions.RemoveEmptyEntries);
        string[] secondPart = firstPart[1].Split(new string[] { "[-]" }, StringSplitOptions.RemoveEmptyEntries);

        if(partCode == 1)
        {
            returnString = firstPart[0];
        }
        else if(partCode == 2)
        {
            returnString = secondPart[0];
        }
        else if (partCode == 3)
        {
            returnString = secondPart[1];
        }

        return returnString; 

    }
}
