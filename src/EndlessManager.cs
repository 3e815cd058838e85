using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FENVELIX.WelleVik;

/// <summary>
/// Endless manager
/// </summary>
public abstract class EndlessManager : MonoBehaviour
{
    #region Setting
    /// <summary>
    /// ScrollView will handle this list
    /// </summary>
    [Tooltip("ScrollView will handle this list")]
    [SerializeField]
    private UIScrollView scrollView;

    /// <summary>
    /// UIGrid or UITable will container all item
    /// </summary>
    [Tooltip("UIGrid or UITable will container all item")]
    [SerializeField]
    private UIWidgetContainer parentContainer;

    /// <summary>
    /// True: Scroll Horizontal - Flase: Scroll Vertical
    /// </summary>
    [SerializeField]
    [Tooltip("True: Scroll Horizontal - Flase: Scroll Vertical")]
    private bool isHorizontal;

    /// <summary>
    /// Number Item will Preload
    /// </summary>
    [SerializeField]
    [Range(1, 5)]
    [Tooltip("Number Item will Preload")]
    private int numberItemPreLoad = 3;
    
    /// <summary>
    /// Auto Set Pivot Drag
    /// </summary>
    [SerializeField]
    [Tooltip("Auto Set Pivot Drag")]
    private bool isAutoSetPivot = true;

    /// <summary>
    /// Is size of BoxConlider or Size of UIGrid
    /// </summary>
    [SerializeField]
    [Tooltip("Is size of BoxConlider or Size of UIGrid")]
    private float itemWidthOrHeight;

    /// <summary>
    /// Is Use Debug for Test
    /// </summary>
    [SerializeField]
    [Tooltip("Is Use Debug for Test")]
    private bool isUseDebugLog;
    
    /// <summary>
    /// When false, the end of a drag does not rebuild the container bounds.
    /// </summary>
    [SerializeField]
    private bool isCreateBoundList = true;
    #endregion
    
    #region Variable

    /// <summary>
    /// Rows of lead before the end of the data at which more data is asked for. See CaculatorIndex.
    /// </summary>
    private const int DEFINE_NUMBER_ITEM_ENDLESS = 3;
    
    /// <summary>
    /// Constant number Item will be created
    /// </summary>
    private const int NUMBER_ITEM_LOAD_MORE = 20;

    /// <summary>
    /// Scroll view size
    /// </summary>
    private float scrollSize;

    /// <summary>
    /// Minimun item will be created on Scroll View 
    /// </summary>
    private int minimunItem;
    
    /// <summary>
    /// Current index created
    /// </summary>
    private int createdIndex = -1;

    /// <summary>
    /// Scroll bar of scroll view
    /// </summary>
    private UIProgressBar scrollBar;
    
    /// <summary>
    /// Inclusive index range of rows kept alive, set by CaculatorIndex.
    /// </summary>
    private int indexDrawFrom;
    private int indexDrawTo;

    /// <summary>
    /// Lock load more with index
    /// </summary>
    private int createdIndexEndless;
    
    /// <summary>
    /// Zero means not saved yet, so a list whose start really is the origin is never moved back.
    /// </summary>
    private Vector3 startPosition = Vector3.zero;

    /// <summary>
    /// The rows currently spawned, and the prefabs that already have a pool.
    /// </summary>
    private List<EndlessItem> listItem = new List<EndlessItem>();
    private List<GameObject> listProviderObj = new List<GameObject>();

    /// <summary>
    /// Cache screen item was not destroy
    /// </summary>
    private Dictionary<string, EndlessItem> cacheItems = new Dictionary<string, EndlessItem>();
    #endregion
           
    /// <summary>
    /// After createn item done
    /// </summary>
    /// <param name="obj"></param>
    protected abstract void AfterCreatedItem(int index, GameObject obj);

    /// <summary>
    /// Called for rows spawned while scrolling. AfterCreatedItem is called for rows from the first
    /// build and from preloading.
    /// </summary>
    protected abstract void AfterGetPool(int index, GameObject obj);

    /// <summary>
    /// Get prefab all item
    /// </summary>    
    protected abstract GameObject ProviderItem(int index);
    
    /// <summary>
    /// Total data
    /// </summary>
    protected abstract int TotalItem { get; }

    protected virtual List<T> GetListComponent<T>() where T : Component
    {
        return listItem.Select(i => i.gameObject.GetComponent<T>()).ToList();
    }

    /// <summary>
    /// Get component PanelData
    /// </summary>
    public UIPanel Panel
    {
        get
        {
            return scrollView.GetComponent<UIPanel>();
        }
    }

    /// <summary>
    /// Resume all item to pool to reuse
    /// </summary>
    public void RemoveAllItem()
    {
        // Recycles every child of the container, including children not tracked in listItem.
        for (int i = parentContainer.transform.childCount - 1; i >= 0; i--)
        {
            GameObject run = parentContainer.transform.GetChild(i).gameObject;
            EndlessItem item = run.GetComponent<EndlessItem>();
            parentContainer.transform.GetChild(i).gameObject.Recycle();
        }

        listItem.Clear();

        //UnLock Point Move
        createdIndex = -1;

        // Both locks are reset to -1. CreateItem can then start again from row 0, and the next
        // scroll may ask for more data.
        createdIndexEndless = -1;
    }

    #region Support method
    /// <summary>
    /// Create or get pool Prefab
    /// </summary>
    /// <returns></returns>
    private GameObject CreateSpawnObject(int index)
    {
        // A pool is made once per distinct prefab, since ProviderItem may return a different
        // prefab per index.
        var provider = ProviderItem(index);
        if (!listProviderObj.Contains(provider))
        {
            provider.CreatePool();
            listProviderObj.Add(provider);
        }
        return provider.Spawn();
    }

    /// <summary>
    /// Get exists pool and spawn item or create new
    /// </summary>
    /// <returns></returns>
    private EndlessItem GetObjectPool(int index)
    {
        var obj = CreateSpawnObject(index);
        obj.transform.parent = parentContainer.transform;

        //Add DragScrollView for fix drag and complete emulater event scroll
        NGUITools.AddMissingComponent<UIDragScrollView>(obj);

        obj.transform.localScale = Vector3.one;      

        // For example, index 5 with itemWidthOrHeight 100 is placed at y = -500, or x = 500 when horizontal.
        obj.transform.localPosition = isHorizontal ? new Vector3(itemWidthOrHeight * index, 0, 0) : new Vector3(0, -itemWidthOrHeight * index, 0);

        var item = NGUITools.AddMissingComponent<EndlessItem>(obj);
        item.Index = index;

        // A coroutine cannot be started on an inactive object.
        if(gameObject.activeInHierarchy)
        {
            StartCoroutine(_AfterPoolItem(obj));
        }        

        return item;
    }

    private IEnumerator _AfterPoolItem(GameObject obj)
    {
        // Turning the object off and on once re-runs its enable logic, so the collider follows the
        // reused content.
        if (gameObject.activeSelf && obj != null)
        {
            //Update BoxColider after get item from Pool
            obj.gameObject.SetActive(false);
            obj.gameObject.SetActive(true);
        }

        yield return null;
    }

    /// <summary>
    /// Start method after get instance
    /// </summary>
    public void EndlessStart()
    {
        // Stops coroutines left from a previous start before the list is rebuilt.
        StopAllCoroutines();

        //Reset position when Item scrollview children it
        if (startPosition != Vector3.zero)
        {
            transform.localPosition = startPosition;
        }

        //Update position of scrollView
        scrollView.ResetPosition();

        //Before render item list
        BeforEndlessStart();

        //Avoid dulicate item 
        RemoveAllItem();

        //Check scroll bar
        if (scrollView.verticalScrollBar != null)
        {
            scrollBar = scrollView.verticalScrollBar;
        }
        else if (scrollView.horizontalScrollBar != null)
        {
            scrollBar = scrollView.horizontalScrollBar;
        }

        if (scrollBar != null)
        {
            scrollBar.value = 0;
            //Listen event scroll change
            EventDelegate scroll = new EventDelegate(OnScrollChange);
            // EventDelegate compares target and method. Calling EndlessStart again therefore does
            // not add a second handler.
            if (!scrollBar.onChange.Contains(scroll))
            {
                scrollBar.onChange.Add(new EventDelegate(OnScrollChange));
            }
            //Listen event scroll finish
            scrollBar.onDragFinished = OnScrollFinish;
        }
        else
        {
            //Listern scroll change when hand over hand have no scroll bar
            scrollView.onDragging = OnScrollChange;
            scrollView.onDragFinished = OnScrollFinish;
        }

        //Save start position
        startPosition = transform.localPosition;

        //Caculator size of scroll view and number item 
        scrollSize = isHorizontal ? Panel.GetViewSize().x : Panel.GetViewSize().y;        
        // Rows needed to fill the view, e.g. view 650 and rows 100 give 7. itemWidthOrHeight must
        // be above zero.
        minimunItem = Mathf.CeilToInt(scrollSize / itemWidthOrHeight);
        
        if (isAutoSetPivot)
        {
            //Set auto pivot and auto arrangement
            scrollView.movement = isHorizontal ? UIScrollView.Movement.Horizontal : UIScrollView.Movement.Vertical;
            scrollView.contentPivot = isHorizontal ? UIWidget.Pivot.Left : UIWidget.Pivot.Top;
            if (parentContainer is UIGrid)
            {
                ((UIGrid)parentContainer).pivot = isHorizontal ? UIWidget.Pivot.Left : UIWidget.Pivot.Top;
                ((UIGrid)parentContainer).arrangement = isHorizontal ? UIGrid.Arrangement.Horizontal : UIGrid.Arrangement.Vertical;
                if (isHorizontal)
                {
                    ((UIGrid)parentContainer).cellWidth = itemWidthOrHeight;
                }
                else
                {
                    ((UIGrid)parentContainer).cellHeight = itemWidthOrHeight;
                }
            }
            else if (parentContainer is UITable)
            {
                ((UITable)parentContainer).pivot = isHorizontal ? UIWidget.Pivot.Left : UIWidget.Pivot.Top;
            }
            // The container is disabled, so row positions come only from GetObjectPool.
            parentContainer.enabled = false;
        }

        var numberCreated = 0;
        if (TotalItem > 0)
        {
            //Only create item that need have in screen
            numberCreated = TotalItem > minimunItem ? minimunItem : TotalItem;
            // numberCreated is the smaller of TotalItem and minimunItem + numberItemPreLoad. For
            // example, 50 rows, 6 and 3 give 9, and 8 rows give 8.
            numberCreated = TotalItem > minimunItem + numberItemPreLoad ? minimunItem + numberItemPreLoad : numberCreated;

            for (int i = 0; i < numberCreated; i++)
            {
                CreateItem(i);
            }

            //Preload last item to scroll view up to <numberItemPreLoad>
            if (TotalItem > numberCreated)
            {
                // The last row is created too, so the bounds span the whole list. createdIndex
                // becomes TotalItem - 1, and CreateItem does nothing until TotalItem grows.
                CreateItem(TotalItem - 1);
            }
        }

        //Update number bound 
        if (gameObject.activeInHierarchy)
        {
            // Bounds are measured only after the first rows exist.
            StartCoroutine(OnEndlessStartFinish(numberCreated));
        }
    }

    /// <summary>
    /// Call after TotalItem grows: it builds the new last row and refreshes bounds. With TotalItem
    /// unchanged, CreateItem does nothing.
    /// </summary>
    public void EndlessUpdate()
    {
        //Preload last item to scroll view up to <numberItemPreLoad>
        CreateItem(TotalItem - 1);

        //Update data when items was change
        UpdateScrollBar();
    }

    /// <summary>
    /// Get/Set curent Scroll bar
    /// </summary>
    protected float ScrollBarValue
    {
        get
        {
            if (scrollBar != null)
            {
                return scrollBar.value;
            }
            else
            {
                return 0;
            }
        }
        set
        {
            if (scrollBar != null)
            {
                scrollBar.value = value;
            }
        }
    }

    /// <summary>
    /// Emulate drag on horizontal or vertical
    /// </summary>
    /// <param name="numberItem">number item</param>
    /// <param name="direction">Up or right: -1 - Else: 1</param>
    public void SetDragCount(int numberItem, int direction)
    {
        //Caculator direction     
        var numberItemValue = (numberItem * itemWidthOrHeight) * direction; ;
        var x = isHorizontal ? numberItemValue : 0;
        var y = isHorizontal ? 0 : numberItemValue;

        // For example, 2 rows of 100 with direction -1 move the view by -200.
        scrollView.MoveRelative(new Vector3(x, y, 0));

        //Special case
        //Total item is small item in panel
        //Scroll bar change to 100 when user drag scroll bar
        if (TotalItem <= minimunItem + numberItemPreLoad)
        {
            // A short list sets the bar back to 0 after the move.
            ScrollBarValue = 0;
        }
    }

    #endregion

    #region Event
    /// <summary>
    /// After endless start finish
    /// </summary>
    private IEnumerator OnEndlessStartFinish(int number)
    {
        //Wait to created finish
        while (listItem.Count < number)
        {
            // Waits frame by frame until the rows exist. With number 0 it goes on at once.
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        //Update position at first time
        UpdateScrollBar();

        //Notify after update
        AfterEndlessStart();
    }

    /// <summary>
    /// Update ScrollBar and ScrollView size when item added
    /// </summary>
    private void UpdateScrollBar()
    {
        Utils.CreateBoundList(parentContainer.gameObject);
        
        //Update final after create item
        if (scrollBar != null)
        {
            scrollBar.ForceUpdate();
        }

        scrollView.UpdateScrollbars(true);
    }

    /// <summary>
    /// If Container is UIGrid will create bound for BoxCollider
    /// </summary>
    protected virtual void BeforEndlessStart()
    {

    }

    protected virtual void AfterEndlessStart()
    {

    }

    private void OnScrollFinish()
    {
        if(isCreateBoundList == true && gameObject.activeInHierarchy)
        {
            StartCoroutine(_CreateBoundList());
        }        
    }

    /// <summary>
    /// Event when scroll mover
    /// 
    /// Caculator index item will be create & preload
    /// </summary>
    private void OnScrollChange()
    {
        //Update index show
        CaculatorIndex();

        // Redraws only when the range spans more than one row.
        if (indexDrawFrom < indexDrawTo)
        {
            //Redraw result with index
            ReDraw();
        }
    }

    /// <summary>
    /// Caculator range item will be drawed
    /// </summary>
    private void CaculatorIndex()
    {
        //Caculator number item will create
        var convertPostionPanel = isHorizontal ? Panel.transform.localPosition.x : Panel.transform.localPosition.y;
        // Distance scrolled from the saved start. The Abs below makes the direction irrelevant.
        var numberMove = convertPostionPanel - (isHorizontal ? startPosition.x : startPosition.y);
       
        // Example: moved 750, rows 100, preload 3, minimunItem 6 give beginIndex 7, indexDrawFrom
        // 4, and indexDrawTo of 16 or TotalItem - 1.
        var beginIndex = Mathf.FloorToInt((Mathf.Abs(numberMove)) / itemWidthOrHeight);
        indexDrawFrom = beginIndex - numberItemPreLoad > 0 ? beginIndex - numberItemPreLoad : 0;

        indexDrawTo = Mathf.Clamp((beginIndex + numberItemPreLoad + minimunItem), indexDrawFrom, TotalItem - 1);

        //Check load more endless
        var maximunItem = NumberItemEndless + minimunItem + numberItemPreLoad;

        //Create indicator for user
        if (beginIndex > createdIndexEndless)
        {
            //Check start index create endless
            if (beginIndex + maximunItem > TotalItem)
            {
                var newSize = TotalItem + NumberItemLoadMore;
                //Next lock create endless with index
                createdIndexEndless = newSize - maximunItem - 1;
                // This only signals. TotalItem grows when the subclass adds data, and
                // EndlessUpdate then builds the new last row.
                OnScrollToEndOfList(TotalItem - 1, newSize - 1);
            }
        }
    }

    /// <summary>
    /// Number item endless will preload
    /// </summary>
    protected virtual int NumberItemEndless
    {
        get
        {
            return DEFINE_NUMBER_ITEM_ENDLESS;
        }
    }

    /// <summary>
    /// Number load more item
    /// </summary>
    protected virtual int NumberItemLoadMore
    {
        get
        {
            return NUMBER_ITEM_LOAD_MORE;
        }
    }

    protected virtual void OnScrollToEndOfList(int from, int to)
    {

    }

    /// <summary>
    /// Update isshow after EventDragMove
    /// </summary>
    private void ReDraw()
    {
        //Remove all item not in list in this range
        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            var item = listItem[i];

            // Row 0 and the row at createdIndex are never recycled, so the first and last rows
            // stay and keep the bounds stretched.
            if (item.Index == 0 || item.Index == createdIndex)
            {
                continue;
            }
            
            var itemIsShow = item.Index >= indexDrawFrom && item.Index <= indexDrawTo;

            // Only active rows outside the range are recycled. The loop runs backwards because of
            // RemoveAt.
            if (item.gameObject.activeInHierarchy && !itemIsShow)
            {
                //Remove from list find item to redraw -> easy to caculator
                listItem.RemoveAt(i);
                item.gameObject.Recycle();

                //Update item to pool
            }
        }

        for (int i = indexDrawFrom; i <= indexDrawTo; i++)
        {
            CreateItemFromPool(i);
        }
    }

    /// <summary>
    /// Create new OR get from pool and add to list child
    /// </summary>
    private void CreateItemFromPool(int index)
    {
        // Matches exactly index, since both bounds equal it.
        var find = listItem.Find(p => p.Index >= index && p.Index <= index);

        //If not have item in list => add to list
        if (find == null)
        {
            find = GetObjectPool(index);

            //Update the last index when was get from pool
            if (createdIndex < index)
            {
                // createdIndex holds the highest index spawned, and ReDraw keeps that row alive.
                createdIndex = index;
            }
            
            AfterGetPool(index, find.gameObject);

            //Add item to list
            if (!listItem.Contains(find))
            {
                listItem.Add(find);
            }
        }
    }

    /// <summary>
    /// Not use pool => is use fiter load more, preload
    /// </summary>
    private void CreateItem(int index)
    {
        // Creates only rows past createdIndex that exist in the data. Index -1, from an empty
        // list, is ignored.
        if (createdIndex < index && TotalItem > index)
        {
            createdIndex = index;

            //Get item from pool
            var run = GetObjectPool(index);
            
            AfterCreatedItem(index, run.gameObject);

            //Add item to list
            if (!listItem.Contains(run))
            {
                listItem.Add(run);
            }
        }
    }

    /// <summary>
    /// Process create bound sup support update height scroll ver when is used UIgrid
    /// </summary>
    private IEnumerator _CreateBoundList()
    {
        // Waits to the end of the frame, so the drag's final positions are in place before
        // measuring.
        yield return new WaitForEndOfFrame();

        //Save child size
        if (parentContainer != null && gameObject.activeSelf)
        {
            Utils.CreateBoundList(parentContainer.gameObject);
        }
    }

    #endregion
}
