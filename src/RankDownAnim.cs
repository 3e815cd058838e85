/*
 * Plays a rank-demotion animation from the previous rank and level to the new ones. Initialize
 * sets every "previous" and "current" sprite from Define's naming helpers while the object is
 * inactive. It then reactivates the object and fires one Animator trigger. The hide button
 * destroys the whole object, so each instance shows a single demotion.
 */
using UnityEngine;

/// <summary>
/// 类级降级动画
/// </summary>
public class RankDownAnim : MonoBehaviour
{
	[SerializeField]
	private UISprite rankClass;
	
	[SerializeField]
	private UISprite rankClassPrev;
	
	[SerializeField]
	private UISprite rankLevelPrev;
	
	[SerializeField]
	private UISprite rankLevel;

	[SerializeField]
	private UISprite rankIcon;

	[SerializeField]
	private UISprite rankIconPrev;

	[SerializeField]
	private GameObject rankPrev;
	
	[SerializeField]
	private GameObject rank;
	
	[SerializeField]
	private UISprite backgroundRank;

	[SerializeField]
	private UISprite backgroundRankPrev;
	
	[SerializeField]
	private GUIButton hideBtn;
	
	
	void Awake()
	{
		// Bound in Awake so the button works before Initialize runs. A click destroys the object
		// rather than hiding it.
		hideBtn.onClick = HideRankUpAnimation;
	}

	public void Initialize(int beforeRank, int beforeLevel, int rank, int level)
	{
		// The object is kept inactive while all eight sprites change and is reactivated only once
		// they are set. The trigger is then fired on the enabled object.
		gameObject.SetActive(false);
		rankClass.spriteName = string.Concat(Define.PRE_RANK_CLASS_SPRITE_NAME, rank);
		rankClassPrev.spriteName = string.Concat(Define.PRE_RANK_CLASS_SPRITE_NAME, beforeRank);
		rankLevelPrev.spriteName = string.Concat(Define.PRE_ORDER_SPRITE_NAME, beforeLevel);
		rankLevel.spriteName = string.Concat(Define.PRE_ORDER_SPRITE_NAME, level);
		rankIconPrev.spriteName = Define.GetRankingIconSpriteName(beforeRank);
		rankIcon.spriteName = Define.GetRankingIconSpriteName(rank);
		backgroundRankPrev.spriteName = Define.GetRankingBackgroundFullSpriteName(beforeRank);
		backgroundRank.spriteName = Define.GetRankingBackgroundFullSpriteName(rank);
		
		gameObject.SetActive(true);
		// A class change picks "ClassDown", otherwise "LevelDown". For example, Initialize(3, 2,
		// 3, 1) keeps class 3 and plays LevelDown.
		ActiveAnimation(beforeRank != rank);
	}
	
	private void ActiveAnimation(bool isClassDown)
	{
		Animator anim = GetComponent<Animator>();
		if (isClassDown)
		{
			anim.SetTrigger("ClassDown");
		}
		else
		{
			anim.SetTrigger("LevelDown");
		}
		
		gameObject.SetActive(true);
	}

	public void HideRankUpAnimation()
	{
		Destroy(gameObject);
	}
}
