/*
 * Draws a row of page dots with a marker on the current page. SetMaxpage must run first: it
 * rebuilds the dots and the marker, and SetCurrentPage then moves the marker onto a dot.
 */
using System.Collections.Generic;
using UnityEngine;

public class Paging : MonoBehaviour {
    [SerializeField]
    private GameObject emptyObject;

    [SerializeField]
    private GameObject checkedObject;

    [SerializeField]
    private GameObject currentPageObject;

    [SerializeField]
    private UISprite pagingBgObj;

    int currentPage = 0;
	int maxPage = 0;

	GameObject obj;

    [SerializeField]
    List<GameObject> pageObjects = new List<GameObject>();

    void Start()
	{
	}

    public void SetMaxpage(int pMaxPage)
    {
        pageObjects.Clear();
        maxPage = pMaxPage;

        // This also removes the previous marker, which is parented here too.
        Utils.DestroyAllChilren(transform);

        for (int i = 0; i < maxPage; i++)
		{
			obj = Instantiate(emptyObject);
            obj.name = "Page" + i;
			
			obj.transform.parent = transform;
            obj.transform.localPosition = new Vector3(posX(i), 0f, 0f);
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
			pageObjects.Add (obj);
        }

        currentPageObject = Instantiate(checkedObject);
        currentPageObject.name = "CurrentPage";
        currentPageObject.transform.parent = transform;
        currentPageObject.transform.localScale = new Vector3(1f, 1f, 1f);
        // The marker starts on page 0, so at least one page is expected.
        currentPageObject.transform.localPosition = pageObjects[0].transform.localPosition;

        if (pagingBgObj != null)
        {
            // The background grows 60 units wide per page.
            pagingBgObj.SetDimensions(60 * maxPage, 12);
        }
    }

    private float posX(int index)
    {
        // Centers the dots 50 apart: with 3 pages, fixedWidth is 100 and the positions are -50, 0
        // and 50.
        float fixedWidth = (maxPage - 1) * 50;
        return -fixedWidth / 2 + index * 50;
    }

    public void SetCurrentPage(int page)
    {
        // page must be from 0 to maxPage - 1.
        currentPage = page;
        currentPageObject.transform.localPosition = pageObjects[currentPage].transform.localPosition;
    }

	// Update is called once per frame
	void Update () {
		
	}
}
