/*
 * Plays a rank-up or level-up animation from an old rank and level to new ones. Initialize swaps
 * the old and new class, level, icon and background sprites, then fires one of two Animator
 * triggers. The hide button destroys the whole object.
 */
using UnityEngine;

public class RankUpAnimation : MonoBehaviour 
{
	[SerializeField] UISprite rankClass;
	[SerializeField] UISprite rankClassPrev;
	[SerializeField] UISprite rankLevelPrev;
	[SerializeField] UISprite rankLevel;
	[SerializeField] UISprite rankIcon;
	[SerializeField] UISprite rankIconPrev;
	[SerializeField] GameObject rankPrev;
	[SerializeField] GameObject rank;
	[SerializeField] UISprite backgroundRank;
	[SerializeField] UISprite backgroundRankPrev;
	[SerializeField] GUIButton hideBtn;

	void Awake ()
	{
		// The hide button destroys the object, so each instance plays once and a new one is needed
		// for the next rank-up.
		hideBtn.onClick = HideRankUpAnimation;
	}

	public void Initialize (int rank, int level, int nextRank, int nextLevel)
	{
		gameObject.SetActive (false);
		rankClass.spriteName = Define.PRE_RANK_CLASS_SPRITE_NAME + nextRank;
		rankClassPrev.spriteName = Define.PRE_RANK_CLASS_SPRITE_NAME + rank;
		
		rankLevelPrev.spriteName = Define.PRE_ORDER_SPRITE_NAME + level;
		rankLevel.spriteName = Define.PRE_ORDER_SPRITE_NAME + nextLevel;

		rankIconPrev.spriteName = Define.GetRankingIconSpriteName (rank);
		rankIcon.spriteName = Define.GetRankingIconSpriteName (nextRank);

		backgroundRankPrev.spriteName = Define.GetRankingBackgroundFullSpriteName (rank);
		backgroundRank.spriteName = Define.GetRankingBackgroundFullSpriteName (nextRank);

		gameObject.SetActive (true);

		// A change of rank class picks the rank-up trigger. With the same rank, for example rank 2
		// level 1 to rank 2 level 2, only the level trigger fires.
		ActiveAnimation (rank != nextRank);
	}

	void ActiveAnimation (bool isRankUp)
	{
		Animator animator = GetComponent<Animator> ();
		
		if (isRankUp) {
			animator.SetTrigger ("RankUpAnimationCotroller");
		} else {
			animator.SetTrigger ("RankUpLevelAnimationCotroller");
		}

		gameObject.SetActive (true);
	}

	public void HideRankUpAnimation ()
	{
		Object.Destroy (gameObject);
	}
}
