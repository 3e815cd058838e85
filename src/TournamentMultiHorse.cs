/*
 * Serves as the base behaviour for a horizontally paged list of horses. GenHorseSave rebuilds one
 * HorseSaveInfoItem per horse, resets paging to page 0 and queues a reposition. At the end of the
 * frame, items are placed one screen width apart. With more than one horse, a UICenterOnChild is
 * added whose onCenter keeps curPage, the pager and the arrows in step. The arrow buttons move
 * curPage by one and centre the matching item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TournamentMultiHorse : MonoBehaviour {

    [SerializeField] protected Transform horseList;
    [SerializeField] private Paging pageObj;
    [SerializeField] private GUIButton btLeft;
    [SerializeField] private GUIButton btRight;

    public List<HorseSaveInfoItem> horses = new List<HorseSaveInfoItem>();

    private int curPage = 0;

    protected virtual void Start()
    {
        btLeft.onClick = MovePrevious;
        btRight.onClick = MoveNext;
    }
	
	private void Update() {
	}

    //Gen Horse From List

    protected void GenHorseSave(List<HorseEntity> registeredHorses)
    {
        // Old items are destroyed and the list cleared first, so horses matches registeredHorses
        // index for index. OnCenter and GotoPage rely on this when they treat an item's index as
        // its page.
        Utils.DestroyAllChilren(horseList);
        horses.Clear();
        for (int i = 0; i < registeredHorses.Count; i++)
        {
            GameObject horseSave = Instantiate(ResourcesManager.Load("Models/ListHorse/HorseSaveInfoItem", true)) as GameObject;
            horseSave.transform.parent = horseList;
            horseSave.transform.localScale = Vector3.one;
            horseSave.AddComponent<UICenterOnClick>();
            HorseSaveInfoItem _horse = horseSave.GetComponent<HorseSaveInfoItem>();
            _horse.SetHorseSaveData(registeredHorses[i]);
            _horse.SwitchInfoByPage(0);
            horses.Add(_horse);
            // Only the registration subclass forwards drags on items to its main scroll view.
            if (this is ScriptTournamentRegistrationManager)
            {
                NGUITools.AddMissingComponent<UIDragScrollView>(horseSave).scrollView = (this as ScriptTournamentRegistrationManager).MainPanelScrollview;
            }
        }

        // The pager's parent is hidden when there are no horses.
        pageObj.transform.parent.gameObject.SetActive(horses.Count > 0);
        pageObj.SetMaxpage(horses.Count);

        curPage = 0;
        pageObj.SetCurrentPage(curPage);
        // Paging starts at page 0, so the left arrow is hidden, and the right arrow shows only
        // with two or more horses.
        btLeft.gameObject.SetActive(false);
        btRight.gameObject.SetActive(horses.Count > 1);

        RepositionHorse();
    }

    protected virtual void OnSelectToChange(HorseSaveInfoItem horse) { }

    protected virtual void RepositionHorse()
    {
        // StartCoroutine cannot run on an inactive object, so no layout happens while the object
        // is inactive.
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(_RepositionHorse());
        }
    }

    private IEnumerator _RepositionHorse()
    {
        yield return new WaitForEndOfFrame();
        Vector2 size = Utils.GetSizeOfScreen(NGUITools.FindInParents<Camera>(gameObject));
        int i = 0;
        while (i < this.horses.Count)
        {
            Transform tr = this.horses[i].transform;
            tr.gameObject.SetActive(false);
            // Item i sits at x = i × screen width. For example, a width of 1280 puts the third
            // horse (i 2) at x 2560.
            tr.localPosition = new Vector3(i * size.x, 0, 0);
            tr.gameObject.SetActive(true);
            i++;
        }
        // Set to Start and Drag Left , Right
        UIScrollView scroll = horseList.GetComponentInParent<UIScrollView>();
        if (scroll != null)
        {
            // The scroll view is reset so that it starts at the first item.
            scroll.panel.clipOffset = Vector2.zero;
            scroll.transform.localPosition = Vector3.zero;
            // The centring component is added once, and only with more than one horse. Without it,
            // GotoPage does nothing.
            if (horseList.GetComponent<UICenterOnChild>() == null && horses.Count > 1)
            {
                horseList.gameObject.AddComponent<UICenterOnChild>();
                horseList.GetComponent<UICenterOnChild>().onCenter = OnCenter;
            }
        }
    }

    private void OnCenter(GameObject target)
    {
        int on = this.horses.FindIndex(o => o.gameObject.Equals(target));
        // FindIndex returns -1 when the target is not a listed item, and that case is ignored.
        if (on >= 0 && on <= this.horses.Count)
        {
            this.curPage = on;
            pageObj.SetCurrentPage(on);
            btLeft.gameObject.SetActive(on > 0);
            btRight.gameObject.SetActive(on < horses.Count - 1);
        }
    }

    private void MoveNext()
    {
        if (curPage < (horses.Count - 1))
        {
            // curPage advances here, and OnCenter later sets it again to whichever item ends up
            // centred.
            GotoPage(++curPage);
        }
    }

    private void MovePrevious()
    {
        if (curPage > 0)
        {
            GotoPage(--curPage);
        }
    }

    private void GotoPage(int page)
    {
        UICenterOnChild centerOnChild = horseList.GetComponent<UICenterOnChild>();
        // The pager is updated only when a UICenterOnChild exists.
        if (centerOnChild != null)
        {
            centerOnChild.CenterOn(this.horses[page].transform);
            pageObj.SetCurrentPage(page);
        }
    }
}
