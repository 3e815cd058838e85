/*
 * Pages through a history list. The next and previous methods keep CurrentPage within 1 to
 * TotalPage, request that page from the present API with PresentBoxManager_New's handler, and
 * refresh the buttons and labels.
 */
using UnityEngine;

public class HistoryPanel : MonoBehaviour {
	
	[SerializeField] UIButton bntNext;
	[SerializeField] UIButton btnPrevious;
	[SerializeField] UILabel lblCurrentPage;
	[SerializeField] UILabel lblTotalPage;

    /// <summary>
    /// Set in Start, so it stays null until this panel's Start has run.
    /// </summary>
    public static HistoryPanel Instance;

	private int currentPage = 1;
	
	public int CurrentPage 
	{
		get { return currentPage; }
		set { currentPage = value; }
	}
	
	private int totalPage = 10;
	
	public int TotalPage
	{
		get{ return totalPage ; }
		set { totalPage = value ; }
	}
	
	// Use this for initialization
	void Start () {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public UILabel getLabelCurrentPage{
		get{ return lblCurrentPage;}
	}
	
	public UILabel getLabelTotalPage{
		get{ return lblTotalPage ; }
	}

	
	public void NextPage()
	{
		// At the last page the count stays the same, but the page is still requested again.
		if (CurrentPage < TotalPage) {
			CurrentPage ++;
		}

        ModuleHandler.API.Present.GetUserListPresents(1, CurrentPage, null, PresentBoxManager_New.Instance.OnReceiveListHistory);
		
		ShowPaging ();
	}
	
	public void PreviousPage()
	{
		if (CurrentPage > 1) {
			CurrentPage --;
		}

        ModuleHandler.API.Present.GetUserListPresents(1, CurrentPage, null, PresentBoxManager_New.Instance.OnReceiveListHistory);
		
		ShowPaging ();
	}
	
	public void ShowPaging(){	
		// A total of 0 or 1 disables both buttons. Otherwise, with TotalPage 3, page 1 enables
		// only next, page 3 only previous, and page 2 both.
		if (TotalPage == 1 || TotalPage == 0) {
			bntNext.isEnabled = false;
			btnPrevious.isEnabled = false;
		} else {
			
			if(CurrentPage == 1){
				btnPrevious.isEnabled = false;
			}else{
				btnPrevious.isEnabled = true;
			}
			
			if(TotalPage == CurrentPage){
				bntNext.isEnabled = false;
			}else{
				bntNext.isEnabled = true;
			}
		}

		lblCurrentPage.text = CurrentPage.ToString ();
		lblTotalPage.text = TotalPage.ToString ();
	}
}
