/*
 * Shows timed race commentary at the bottom of the screen. Each frame, Update finds the commentary
 * whose time equals the whole second of race time and shows the previous entry on line2. It types
 * the current entry into line3 one character at a time through an iTween value tween, so curIndex,
 * preIdx and strLastText carry state between frames and the tween callback. ConvertCommentText
 * swaps a position keyword for a label based on the horse's place among nearby horses. The layout
 * methods place the panel at the bottom centre and set font size and label anchors per
 * orientation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class CommentaryManager : MonoBehaviour {
	/// <summary>
	/// Placeholder in commentary text; ConvertCommentText replaces it with a position label.
	/// </summary>
	private static string KEYWORD_REPLACED = "##POSITION##";
	public static CommentaryManager Instance;	
	[SerializeField]
	private UILabel line1;
	[SerializeField]
	private UILabel line2;
	[SerializeField]
	private UILabel line3;
	[SerializeField]
	private UISprite backGround;

	/// <summary>
	/// Replaced in Start by the background's height; UsePortraitLayout moves the panel up or down
	/// by half of it.
	/// </summary>
	private float heightSize = 200.0f;	
	/// <summary>
	/// Recomputed in UsePortraitLayout from the UI camera; AdjustPosition uses 45% of it in
	/// landscape.
	/// </summary>
	private int screenWidth = 800;	
	/// <summary>
	/// Keeps its value on seconds where no entry matches, so the last matched commentary stays on
	/// screen.
	/// </summary>
	int curIndex = 0;
	/// <summary>
	/// Compared with curIndex so a typing tween starts only once per new entry.
	/// </summary>
	int preIdx = -1;
	/// <summary>
	/// Built up by the tween callback and copied to line3 every frame.
	/// </summary>
	string strLastText;
    private GameModel gameModel = GameModel.Instance;
	
	void Awake() {
		Instance = this;
	}
	
	void Start() {
		heightSize = backGround.height;
		
		UsePortraitLayout(true, MenuGamePlayManager.Instance.ShowCommentaries);
	}

	// Update is called once per frame
	void Update () {
		if (GameManager.isPausing)
			return;

		if (GamePlay.Instance.CurrentState == GameState.WaitForStart)
			return;

		if (MenuGamePlayManager.Instance.ShowCommentaries) {
			if (gameModel.listHorse.Count == 0)
				return;
			
			if (gameModel.commentaries == null || gameModel.commentaries.Count == 0)	
				return ;

			// Returns -1 on seconds with no entry, and then curIndex is left unchanged.
			int tmpId = this.GetCurIndexByRealTime();
			
			if (tmpId >= 0)
				curIndex = tmpId;
			
			if (curIndex >= gameModel.commentaries.Count)
				return;
				
			if (curIndex >= 1)
				line2.text = gameModel.commentaries[curIndex-1].text;
			
			if (curIndex >= 0) {
				if (curIndex != preIdx){
					// The converted text is written back into the shared model, so the keyword is
					// replaced once and later calls find none and return the text as it is.
					gameModel.commentaries[curIndex].text = ConvertCommentText(gameModel.commentaries[curIndex].text, gameModel.commentaries[curIndex].gate_no);
					int cur = 0;
					strLastText = string.Empty;
					
					// Each tween update after the value reaches 0.4 appends one character. Typing
					// speed therefore follows the frame rate, and it stops at the end of the text
					// or when the 1.5 s tween ends.
					iTween.ValueTo(gameObject, iTween.Hash("from",0.0f, "to", 1.5f,"time", 1.5f,"onUpdate", (Action<object>)((newX) => {
						if ((float)newX >= 0.4f) {
							if (cur < gameModel.commentaries[curIndex].text.Length)													
								strLastText += gameModel.commentaries[curIndex].text[cur];
							cur++;
						}
					})));
				}
				
				// Set every frame because strLastText grows inside the tween callback, not here.
				line3.text = strLastText;
			}
			// Stored after the check so later frames with the same index do not restart the tween.
			preIdx = curIndex;
		}
	}
	
	public int GetCurIndexByRealTime() {
		// Truncation groups the race time by whole seconds: 12.9 s gives 12, and FindIndex returns
		// the first entry whose time is 12.
		int timeComment = (int)Math.Truncate(GamePlay.Instance.TimeRunInPlay);
		return  gameModel.commentaries.FindIndex(o=> o.time == timeComment);
	}
	
	private string ConvertCommentText(string text, int gate_no) {
		if (text.IndexOf(KEYWORD_REPLACED) < 0)
			return text;
		
		HorseBase curHorse =  GameBase.Instance.GetHorseByNumber(gate_no);
		// Takes horses within 3 distance units of the named horse, the horse itself included, in
		// the order of GameBase.Horses.
		List<HorseBase> tmpHorses = GameBase.Instance.Horses.FindAll(o=>Mathf.Abs(o.horseMovingDistance - curHorse.horseMovingDistance) < 3.0f);
		if (tmpHorses != null) {
			int idx = tmpHorses.FindIndex(p=>p.horseNumber == gate_no);
			// Middle only for odd counts: with 5 nearby horses, index 2 gives 5 - 1 == 2 * 2.
			if (tmpHorses.Count - 1 == idx * 2)
                return text.Replace(KEYWORD_REPLACED, " 真ん中 ");
			else if(tmpHorses.Count /2 >= idx)
                return text.Replace(KEYWORD_REPLACED, " 内 ");
			else return text.Replace(KEYWORD_REPLACED, " 外 ");
		}
        // Fallback label, the same one the branch above uses for the first half.
        return text.Replace(KEYWORD_REPLACED, " 内 ");
	}
	
	/// <summary>
	/// Saves the flag, clears the text when hiding, and lays out again for the current orientation
	/// (portrait when width &lt; height). The race info background is always turned on.
	/// </summary>
	public void Show(bool show) {
		MenuGamePlayManager.Instance.ShowCommentaries = show;
		if (!show) {		
			line1.text = string.Empty;
			line2.text = string.Empty;
			line3.text = string.Empty;
		}
		
        UsePortraitLayout(Screen.width < Screen.height, show);		
        ShowBackGround(show);
		RaceInfoInGamePlayManager.Instance.ShowBackGround(true);
	}
	
	/// <summary>
	/// In landscape with adjust set, all three labels anchor at 45% of screenWidth (800 gives 360).
	/// In every other case they anchor at 20.
	/// </summary>
	public void AdjustPosition(bool adjust) {
        int padding = 20;
        if (Screen.width > Screen.height) {
			if (adjust) {
				AjustPosElements(Mathf.FloorToInt(screenWidth * 0.45f));
			}
			else {		
				AjustPosElements(padding);
			}
		}
		else {
			AjustPosElements(padding);
		}
		
	}
	
	private void AjustPosElements(int leftAnchor) {
		line1.leftAnchor.absolute = leftAnchor;
        line2.leftAnchor.absolute = leftAnchor;
        line3.leftAnchor.absolute = leftAnchor;
	
	}
	
	/// <summary>
	/// When commentary is hidden in landscape, the background stays on if race info is shown,
	/// because the two panels share it.
	/// </summary>
	public void ShowBackGround(bool show) {
		if (show) {
			backGround.gameObject.SetActive(true);
		}		
		else {
			if (Screen.width > Screen.height && MenuGamePlayManager.Instance.ShowRaceInfo)
				backGround.gameObject.SetActive(true);
			else 
				backGround.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Updates fonts and size, then moves the panel to the bottom centre. It is lifted half its
	/// height when shown and dropped half its height when hidden. The background is made 10 wider
	/// than the screen. In landscape while hidden, the label anchors are left as they are.
	/// </summary>
	public void UsePortraitLayout(bool portrait, bool show) {
        SetFontSize(portrait);
        AdjustSize(portrait);
        Camera uiCam = transform.root.GetComponentInChildren<Camera>();
	    screenWidth = (int)(Utils.GetSizeOfScreen(uiCam).x);

        // Screen point (width/2, 0) is the bottom centre of the screen.
        Vector3 pos = uiCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));
        transform.position = pos;
        transform.localPosition += new Vector3(0, show ? heightSize / 2 : -heightSize / 2, 0);
        backGround.width = screenWidth + 10;
        if (!portrait) {           
			if (show)
				AdjustPosition(MenuGamePlayManager.Instance.ShowRaceInfo);				
		}
		else 
			AdjustPosition(false);
			
	}
	
	/// <summary>
	/// Labels use size 32 in portrait and 42 in landscape.
	/// </summary>
	private void SetFontSize(bool portrait) {
		int size = 32;
		if (!portrait)
			size = 42;
		line1.fontSize = size; 
		line2.fontSize = size; 
		line3.fontSize = size; 
	}
	
	public void AdjustSize(bool portrait) {
		if (portrait) {
			backGround.height = (int)heightSize;
		}
		else {
			backGround.height = (int)heightSize;
		}
	}
	
	public void ResetAllCommentaryText() {
		line1.text = string.Empty;
		line2.text = string.Empty;
		line3.text = string.Empty;
	}
}
