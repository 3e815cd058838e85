/*
 * Shows one icon per horse in a row across a scroll bar, with each icon's name holding its current
 * rank. Start waits for the menu manager to activate, then sizes the bar and builds the icons.
 * During play with icons shown, Update starts a pass every 0.5 s. Each pass compares every icon's
 * name with its horse's current ranking and swaps it with the icon holding that rank. isSwapping
 * blocks new passes while swaps animate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HorseIconManager: MonoBehaviour {
	public static HorseIconManager Instance;	
	[SerializeField]
	private UIScrollBar scrollBar;
	private float timeCount = 0;
	private bool isSwapping = false;
	private GameModel gameModel = GameModel.Instance;
    
	void Awake() {
		Instance = this;
	}	
	
	IEnumerator Start() {
		// Waits for MenuGamePlayManager to exist and for its Activated flag, which is set 5.5 s
		// after that manager starts.
		while (MenuGamePlayManager.Instance == null || !MenuGamePlayManager.Instance.Activated)
			yield return new WaitForEndOfFrame();
			
		isSwapping = false;	
        Camera uiCam = transform.root.GetComponentInChildren<Camera>();        
        // The bar is made 20 narrower than the screen width.
        scrollBar.GetComponent<UIWidget>().width = (int)(Utils.GetSizeOfScreen(uiCam).x) - 20;
		                          
		UsePortraitLayout(Screen.width < Screen.height);
		InitHorseIcon();
	}
	
	void Update () {		
		if (GamePlay.Instance.CurrentState == GameState.WaitForStart)
			return;
		
		if (isSwapping)
			return;
		if (RaceSettingManager.Instance.CanRotate() == false || GamePlay.Instance.CurrentState != GameState.Playing)
			return;
		
		if (MenuGamePlayManager.Instance.ShowIconHorse) {
			timeCount += Time.deltaTime;
			if (timeCount >= 0.5f) {
				// isSwapping is set only when a swap occurs, so a pass with nothing to swap does
				// not block the next one.
				StartCoroutine(this.ProcessSawp());
				timeCount = 0;
			}
		}		
	}
	
	private IEnumerator ProcessSawp() {		
		for (int i = 0; i < transform.childCount; i++) {
			Transform child1 = transform.GetChild(i);
			// The child's name must be its rank as an integer; the icons are named that way in
			// InitHorseIcon.
			int curRank = int.Parse(child1.name);
			int horseId = child1.GetComponent<HorseIconObject>().GetData().horse_id;
			HorseBase horse = GamePlay.Instance.GetHorseById(horseId);
			if (horse != null) {
				if (horse.currentRanking != curRank) {
					isSwapping = true;						
					// The icon currently named with the horse's new rank trades both position and
					// name with this one, so the names stay one rank each.
					Transform child2 = transform.FindChild(horse.currentRanking.ToString());
					Vector3 postTmp = child1.localPosition;
					
					iTween.MoveTo(child1.gameObject, iTween.Hash("position", child2.localPosition, "time", 0.5f * Time.timeScale, "islocal", true));
					
					iTween.MoveTo(child2.gameObject, iTween.Hash("position", postTmp, "time", 0.5f *  Time.timeScale, "islocal", true));			
					
					child1.name = horse.currentRanking.ToString(); 
					child2.name = curRank.ToString();							
					
					// Allows one swap per half second, scaled with timeScale to match the tween
					// time.
					yield return new WaitForSeconds(0.5f * Time.timeScale);
					
				}			
			}
			
		}
		
		isSwapping = false;
		
		yield return 0;
		
	}
	
	public void ShowIcon(bool show) {
		// In landscape the icons are laid out again before the object is shown.
		if (show) {
			if (Screen.width > Screen.height) {
				UpdatePosition(false);
			}				
		}
		MenuGamePlayManager.Instance.ShowIconHorse = show;
		gameObject.SetActive(show);		
	}
    
	public void UsePortraitLayout(bool portrait) {
		UpdatePosition(portrait);
	}
	
	/// <summary>
	/// Bar length in local units: x scale times the sprite width.
	/// </summary>
	private float ScrollBarWidth {
		get {
			return scrollBar.transform.localScale.x * scrollBar.GetComponent<UISprite>().width;	
		}
	}
	
	private void UpdatePosition(bool portrait) {		
		Vector3 posMin = new Vector3(-ScrollBarWidth / 2, 0f, 0f);
		Vector3 posMax = new Vector3(ScrollBarWidth / 2, 0f, 0f);
		for (int i = 0; i < transform.childCount; i++) {
			// Finds each child by its name, starting from the highest rank. With 8 horses and
			// width W, slot i is centred at -W/2 + W*(i+0.5)/8, so rank 8 is at -7W/16 and rank 1
			// at +7W/16, on the right.
			Transform temp = transform.FindChild((transform.childCount - i ).ToString());			
			temp.transform.localPosition = posMin + ((posMax - posMin) * (i + 0.5f) / gameModel.listHorse.Count);
		}
	}
	
	
	/// <summary>
	/// listHorse[k] gets name k+1, so the first rank is the list order. Creation runs backwards, so
	/// the highest number takes the leftmost slot, the same layout UpdatePosition uses.
	/// </summary>
	private void InitHorseIcon() {
		Vector3 posMin = new Vector3(-ScrollBarWidth / 2, 0f, 0f);
		Vector3 posMax = new Vector3(ScrollBarWidth / 2, 0f, 0f);
		for (int i = 0; i < gameModel.listHorse.Count; i++) {
			HorseResultData data = gameModel.listHorse[gameModel.listHorse.Count - 1 - i];
			GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/IconHorse", true)) as GameObject;
			obj.GetComponent<HorseIconObject>().SetData(data);
			obj.transform.parent = transform;
			obj.transform.localScale = new Vector3(1,1,1);
			obj.name = (gameModel.listHorse.Count - i).ToString();
			obj.transform.localPosition = posMin + ((posMax - posMin) * (i + 0.5f) / gameModel.listHorse.Count);
		}				
	}
}
