/*
 * Loads news in pages of limit entries, adds one row prefab per entry to the grid, and requests
 * the next page when the scroll view is dragged far enough. ShowDetail and HideDetail slide the
 * list out to x -1000 and back while NewsDetail slides the other way. The state field decides what
 * the top bar's back button does. isLoading allows one page request at a time, and isMoving
 * ignores detail toggles until the list's 1.5 s tween completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsManager : MonoBehaviour {
    public static NewsManager Instance;
    public GameObject newsList;
    public UIScrollView scrollView;
    public GameObject grid;
    public NewsState state;
    public List<NewsEntity> news = new List<NewsEntity>();
    public int limit = 10;
    private int currentPage = 1;
    private bool isLoading = false;
    private bool isMoving = false;

    void Start()
    {
        Instance = this;
        scrollView.onDragging = OnDrag;
        GotoPage(currentPage);
        TopBarManager.Instance.onBackButtonPress = OnBackButtonPress;
    }

    void GotoPage(int page)
    {
        isLoading = true;
        currentPage = page;
        ModuleHandler.API.News.GetNewsList(currentPage, limit, OnGetNews);
    }

    void OnGetNews(string errCode, string errMessage, List<NewsEntity> newsList)
    {
        if (string.IsNullOrEmpty(errCode))
        {
            LoadNews(newsList);
            MainMenuManager.Instance.UpdateBadgeNumber();
        }
        else
        {
            // Rolls back the page number, so the next GotoPage(currentPage + 1) retries the same
            // page.
            currentPage--;
        }
        // Cleared on error too, so a later drag asks for the failed page again.
        isLoading = false;
    }

    void LoadNews(List<NewsEntity> newsList)
    {
        for (int i = 0; i < newsList.Count; i++)
        {
            GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/News/NewsItem", true)) as GameObject;
            obj.name = "News" + i;
            obj.transform.parent = grid.transform;
            // Rows are 150 units apart and continue below the rows already loaded. With 10 loaded,
            // the new page's first row sits at y -1500. news.Count still holds the old total here,
            // because AddRange runs after the loop.
            obj.transform.localPosition = new Vector3(0, -150 * (i + news.Count), 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.GetComponent<NewsItem>().Display(newsList[i]);
        }
        news.AddRange(newsList);
    }

    void OnDrag()
    {
        // The threshold grows with the loaded count. With 10 rows, the scroll view must pass local
        // y 1200.
        if (scrollView.transform.localPosition.y > -300 + (150 * news.Count) && !isLoading)
        {
            GotoPage(currentPage + 1);
        }
    }

    public void ShowDetail(NewsEntity data)
    {
        if (!isMoving)
        {
            state = NewsState.NewsDetail;
            // Cleared only in the list tween's onComplete, so a second call during the 1.5 s slide
            // does nothing.
            isMoving = true;
            Vector3 tPos = newsList.transform.localPosition;
            tPos.x = -1000;
            iTween.MoveTo(newsList.gameObject, iTween.Hash("position", tPos, "time", 1.5f, "islocal", true, "looptype", "none",
                "onComplete", (System.Action)(() =>
                {
                    isMoving = false;
                })));

            NewsDetail.Instance.Display(data);
        }
    }

    public void HideDetail()
    {
        if (!isMoving)
        {
            state = NewsState.NewsList;
            isMoving = true;
            Vector3 tPos = newsList.transform.localPosition;
            tPos.x = 0;
            iTween.MoveTo(newsList.gameObject, iTween.Hash("position", tPos, "time", 1.5f, "islocal", true, "looptype", "none",
                "onComplete", (System.Action)(() =>
                {
                    isMoving = false;
                })));

            NewsDetail.Instance.Hide();
        }
    }

    public void OnBackButtonPress()
    {
        // From the list, back loads the previous scene. From the detail view, back slides the list
        // back in.
        if (state == NewsState.NewsList)
        {
            AutoFade.LoadLevel(SceneManager.Instance.GetLastScene());
        }
        else
        {
            HideDetail();
        }
    }

}
