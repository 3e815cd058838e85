/*
 * Shows recommended horses one at a time and pages through them with swipe gestures.
 * SetRecommendHorses activates the view, replaces the list and sets the page count. Each swipe
 * then steps currentHorseIndex with wraparound and starts OnLoadHorse. OnLoadHorse animates the
 * old horse and labels out, destroys that horse, then instantiates a new horse prefab and slides
 * it in. The swipe handler is subscribed only while the object is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GachaRecommend : MonoBehaviour {
	public static GachaRecommend Instance;
	/// <summary>
	/// Static flag set by SetRecommendHorses and SetShow.
	/// </summary>
	public static bool isShowing = false;

	public Transform topLabelPos;
	public Transform underLabelPos;
	public Transform starPos;
	public Transform horsePos;

	public GameObject topLabelObject;
	public GameObject underLabelObject;

	public UILabel topLabel;
	public UILabel underLabel;

	public Stars stars;
	public Paging paging;

	public ScrollingUVs scrollBackground;
	public ScrollingUVs scrollGround;

	public UIScrollView scrollView;


	private int currentHorseIndex = 0;
	private List<GachaRecommendEntity> recommendHorses = new List<GachaRecommendEntity>();

	private GameObject horseObject;

	/// <summary>
	/// True while OnLoadHorse runs, so swipes that arrive mid-animation are ignored instead of
	/// starting overlapping coroutines.
	/// </summary>
	private bool isDelaying = false;

	void Start () {
		Instance = this;
	}


	void OnEnable () {
		FingerGestures.OnSwipe += OnSwipe;
	}


	void OnDisable () {
		FingerGestures.OnSwipe -= OnSwipe;
	}


	public void SetRecommendHorses (List<GachaRecommendEntity> horses) {
		this.gameObject.SetActive(true);
		isShowing = true;

		recommendHorses.Clear();
		recommendHorses.AddRange(horses);

		// Only resets the index and loads no horse here; the first horse appears when a swipe
		// calls LoadHorse.
		currentHorseIndex = 0;

		paging.SetMaxpage(recommendHorses.Count);
	}


	private void LoadHorse (int index) {
		currentHorseIndex = index;
		StartCoroutine(OnLoadHorse(index));
	}


	/// <summary>
	/// When a horse exists, the code waits 0.25 s before destroying it, then waits another 0.25 s
	/// before creating the new one and 0.25 s more before clearing isDelaying. A full switch
	/// therefore takes about 0.75 s. On the first call horseObject is null and only the incoming
	/// part runs.
	/// </summary>
	private IEnumerator OnLoadHorse (int index) {
		isDelaying = true;

		if (horseObject) {
			iTween.MoveTo(horseObject, new Vector3(-400, 1, 2), 0.25f);

			iTween.MoveTo(topLabelObject, topLabelObject.transform.position + topLabelObject.transform.right * -2, 0.25f);
			iTween.MoveTo(underLabelObject, underLabelObject.transform.position + underLabelObject.transform.right * 2, 0.25f);

			iTween.MoveTo(stars.gameObject, starPos.position + starPos.right * 2, 0.35f);

			yield return new WaitForSeconds(0.25f);
			Destroy(horseObject);
		}

		paging.SetCurrentPage(index);


		iTween.MoveTo(topLabelObject, topLabelPos.position, 0.5f);
		iTween.MoveTo(underLabelObject, underLabelPos.position, 0.5f);

		iTween.MoveTo(stars.gameObject, starPos.position, 0.65f);


		yield return new WaitForSeconds(0.25f);
		// The same prefab is instantiated for every index; the index only moves the paging marker.
		horseObject = Instantiate(ResourcesManager.Load("Prefabs/Gacha/HorseGacha", true)) as GameObject;
		horseObject.transform.parent = transform;
		horseObject.transform.position = new Vector3(4, 0.172f, 2);
		horseObject.transform.localEulerAngles = new Vector3(2, -133, 0);
		horseObject.transform.localScale = new Vector3(110, 110, 110);

		iTween.MoveTo(horseObject, horsePos.position, 0.25f);

		yield return new WaitForSeconds(0.25f);
		isDelaying = false;
	}


	private void OnSwipe (Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity) {
		// Swipes are ignored while ListHorseInGachaManager reports that it is showing.
		if (ListHorseInGachaManager.isShowing) {
			return;
		}

		if (isDelaying) {
			return;
		}

		if (direction == FingerGestures.SwipeDirection.LEFT) {
			currentHorseIndex++;

			// Wraps around. With 3 horses, a left swipe at index 2 goes to 0, and a right swipe at
			// index 0 goes to 2.
			if (currentHorseIndex >= recommendHorses.Count) {
				currentHorseIndex = 0;
			}
			LoadHorse(currentHorseIndex);

		} else if (direction == FingerGestures.SwipeDirection.RIGHT) {
			currentHorseIndex--;

			if (currentHorseIndex < 0) {
				currentHorseIndex = recommendHorses.Count - 1;
			}
			LoadHorse(currentHorseIndex);
		}
	}


	public void SetScrollUV (Vector2 speed) {
		// The background scrolls at a fifth of the given speed and the ground at three times it.
		// For example, speed (1,0) gives (0.2,0) and (3,0).
		scrollBackground.uvAnimationRate = speed / 5;
		scrollGround.uvAnimationRate = speed * 3;
	}


	public void SetShow (bool isShow) {
		isShowing = isShow;
		this.gameObject.SetActive(isShow);
	}
}
