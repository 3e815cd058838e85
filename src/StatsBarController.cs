/*
 * Drives a row of stat bars, one ScriptImpromentBarManager per index, that compare a target value
 * with a current value. Raw stat numbers are divided by maxPercentage to get bar fractions.
 * SetValueBase draws the two overlaid fills, picks their colours and lights up to three up or down
 * arrows from the difference. The SetValue overloads update the grade sprite, then either draw at
 * once or go through SetValueWithAnimation, which keeps one running Increase or Decrease coroutine
 * per bar. The StatsEntity overload also sets the cap, queues rank-badge handlers for the end of a
 * level-up, and schedules a check that shows or hides the max icon.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatsBarController : MonoBehaviour
{
	/// <summary>
	/// Bar order callers use for the index argument; DelayAddEffect gives indices 0 and 1 (SPEED
	/// and STAMINA) a larger effect scale.
	/// </summary>
	public enum BarIndex
	{
		SPEED = 0,
		STAMINA = 1,
		HEART = 2,
		POWER = 3,
		GATE = 4,
		TEMPERAMENT = 5
	}

	private const float arrowThresholdLow = 0f;

	private const float arrowThresholdNormal = 0.15f;

	private const float arrowThresholdHight = 0.3f;

	/// <summary>
	/// Base colour of the front fill: EnableBar applies it, and SetValueBase gives it to the second
	/// layer whenever the two values differ.
	/// </summary>
	[SerializeField]
	private Color color1;

	/// <summary>
	/// First-layer colour when the current value is above the target, that is when SetValueBase's
	/// second argument is the larger.
	/// </summary>
	[SerializeField]
	private Color color2;

	/// <summary>
	/// First-layer colour when the target is above the current value; also the start colour of the
	/// back-fill ping-pong tween in EnableFlashyEffect.
	/// </summary>
	[SerializeField]
	private Color color3;

	/// <summary>
	/// Instantiated once per bar at the end of a level-up animation, named LevelUpEffect and reused
	/// afterwards; it only appears when isShowLevelUpEffect is set.
	/// </summary>
	[SerializeField]
	private Transform levelUpPrefab;

	[SerializeField]
	private Transform levelDownPrefab;

	/// <summary>
	/// Gates both the level-up and the level-down effect.
	/// </summary>
	[SerializeField]
	private bool isShowLevelUpEffect;

	/// <summary>
	/// Local position of both level effects under their bar.
	/// </summary>
	[SerializeField]
	private Vector3 levelUpEffectPos;

	[SerializeField]
	private ScriptImpromentBarManager[] bars;

	/// <summary>
	/// Raw stat value that fills a whole bar: every value and cap is divided by it, so with 10000 a
	/// stat of 6500 draws as 0.65.
	/// </summary>
	[SerializeField]
	private float maxPercentage = 10000f;

	/// <summary>
	/// Seconds of unscaled time each animation takes on the SetValue path, and the pause
	/// CheckMaxedStats makes before showing the max icon.
	/// </summary>
	public float duration = 1f;

	/// <summary>
	/// One animation enumerator per bar, kept so a new animation can stop the one still running on
	/// that bar; the 9 slots limit animated indices to below 9.
	/// </summary>
	private IEnumerator[] ListCoroutineAnimation;

	/// <summary>
	/// Per-bar max-icon check coroutine, replaced on each StatsEntity SetValue; this array and
	/// nextRankValue limit that overload to indices below 8.
	/// </summary>
	private Coroutine[] CheckMax = new Coroutine[8];

	/// <summary>
	/// Rank level the queued level-up handler shows; it is read when the handler fires, so a later
	/// call for the same bar changes what an earlier handler displays.
	/// </summary>
	private int[] nextRankValue = new int[8];

	/// <summary>
	/// Number of direct children of this controller's own transform, not of any bar.
	/// </summary>
	public int childCount
	{
		get
		{
			return base.transform.childCount;
		}
	}

	/// <summary>
	/// Allocates the animation slots; SetValueWithAnimation repeats this check in case it runs
	/// before Awake.
	/// </summary>
	private void Awake()
	{
		if (this.ListCoroutineAnimation == null)
		{
			this.ListCoroutineAnimation = new IEnumerator[9];
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Uses one entity as both target and current, so the fills match and the animated path that
	/// follows moves nothing.
	/// </summary>
	public void SetValue(int index, StatsEntity entity)
	{
		this.SetValue(index, entity, entity);
	}

	/// <summary>
	/// A cap of 1 leaves the whole bar reachable.
	/// </summary>
	public void SetCapMax(int index)
	{
		this.bars[index].SetCap(1f);
	}

	/// <summary>
	/// Cap in raw units: 8000 with the default maxPercentage gives 0.8 of the bar.
	/// </summary>
	public void SetCap(int index, int cap)
	{
		this.bars[index].SetCap((float)cap / this.maxPercentage);
	}

	public void SetCap(int index, StatsEntity entity)
	{
		this.bars[index].SetCap((float)entity.capValue / this.maxPercentage);
	}

	/// <summary>
	/// Sets the grade sprite from a rank string through Utils.GetStatsRank and resizes it with
	/// MakePixelPerfect; unlike SetValue it does not put the previous scale back.
	/// </summary>
	public void SetRank(int index, string rank, int height)
	{
		ScriptImpromentBarManager scriptImpromentBarManager = this.bars[index];
		scriptImpromentBarManager.GradeSprite.spriteName = Utils.GetStatsRank(rank).ToString();
		scriptImpromentBarManager.GradeSprite.MakePixelPerfect();
	}

	/// <summary>
	/// Draws one value and rank without animation, with target and current equal.
	/// </summary>
	public void SetValue(int index, float value, string rank)
	{
		this.SetValue(index, value, value, rank, rank, false);
	}

	/// <summary>
	/// Draws two fractions: the first argument (the target on every path in this class) and the
	/// second (the current or start value). The larger goes to layer 1 and the smaller to layer 2
	/// in color1. Layer 1 is color3 when the target is larger and color2 when the current is; equal
	/// values give both layers the same value.
	/// </summary>
	public void SetValueBase(int index, float value2, float value1)
	{
		ScriptImpromentBarManager scriptImpromentBarManager = this.bars[index];
		if (value1 > value2)
		{
			scriptImpromentBarManager.SetValue1(value1);
			scriptImpromentBarManager.SetValue2(value2);
			scriptImpromentBarManager.SetColor1(this.color2);
			scriptImpromentBarManager.SetColor2(this.color1);
		}
		if (value1 < value2)
		{
			scriptImpromentBarManager.SetValue1(value2);
			scriptImpromentBarManager.SetValue2(value1);
			scriptImpromentBarManager.SetColor1(this.color3);
			scriptImpromentBarManager.SetColor2(this.color1);
		}
		if (value1 == value2)
		{
			scriptImpromentBarManager.SetValue1(value2);
			scriptImpromentBarManager.SetValue2(value1);
			scriptImpromentBarManager.Arrow.gameObject.SetActive(false);
		}
		// The arrow root is made active on every call, and each arrow child is hidden first so
		// only the ones lit below show.
		scriptImpromentBarManager.Arrow.gameObject.SetActive(true);
		foreach (Transform transform in scriptImpromentBarManager.Arrow)
		{
			((Component)transform).gameObject.SetActive(false);
		}
		// Needs an arrow root whose slots each hold a sprite child; a gap over 0.15 needs a second
		// slot and over 0.3 a third. The gap is first argument minus second: positive lights
		// UpArrow slots, negative DownArrow. E.g. 0.5 and 0.3 give 0.2, lighting slots 0 and 1 up;
		// a gap of -0.4 lights all three down.
		if (scriptImpromentBarManager.Arrow.childCount > 0 && scriptImpromentBarManager.Arrow.GetChild(0).childCount > 0)
		{
			if (value2 - value1 > 0f)
			{
				((Component)scriptImpromentBarManager.Arrow.GetChild(0).GetChild(0)).GetComponent<UISprite>().spriteName = "UpArrow";
				((Component)scriptImpromentBarManager.Arrow.GetChild(0)).gameObject.SetActive(true);
			}
			if (value2 - value1 > 0.15f)
			{
				((Component)scriptImpromentBarManager.Arrow.GetChild(1).GetChild(0)).GetComponent<UISprite>().spriteName = "UpArrow";
				((Component)scriptImpromentBarManager.Arrow.GetChild(1)).gameObject.SetActive(true);
			}
			if (value2 - value1 > 0.3f)
			{
				((Component)scriptImpromentBarManager.Arrow.GetChild(2).GetChild(0)).GetComponent<UISprite>().spriteName = "UpArrow";
				((Component)scriptImpromentBarManager.Arrow.GetChild(2)).gameObject.SetActive(true);
			}
			if (value2 - value1 < 0f)
			{
				((Component)scriptImpromentBarManager.Arrow.GetChild(0).GetChild(0)).GetComponent<UISprite>().spriteName = "DownArrow";
				((Component)scriptImpromentBarManager.Arrow.GetChild(0)).gameObject.SetActive(true);
			}
			if (value2 - value1 < -0.15f)
			{
				((Component)scriptImpromentBarManager.Arrow.GetChild(1).GetChild(0)).GetComponent<UISprite>().spriteName = "DownArrow";
				((Component)scriptImpromentBarManager.Arrow.GetChild(1)).gameObject.SetActive(true);
			}
			if (value2 - value1 < -0.3f)
			{
				((Component)scriptImpromentBarManager.Arrow.GetChild(2).GetChild(0)).GetComponent<UISprite>().spriteName = "DownArrow";
				((Component)scriptImpromentBarManager.Arrow.GetChild(2)).gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Ignores a null prefab; otherwise attaches it half a second later through DelayAddEffect.
	/// </summary>
	public void AddEffect(int index, Transform transform)
	{
		if (transform != null)
		{
			base.StartCoroutine(this.DelayAddEffect(index, transform, 0.5f));
		}
	}

	/// <summary>
	/// Creates the bar's specialEffect from the prefab only on first use; later calls ignore the
	/// passed prefab and toggle the existing copy off and on so its enable logic runs again. The
	/// copy sits 120 units right of the bar's origin, and the bar's arrow is hidden afterwards.
	/// </summary>
	private IEnumerator DelayAddEffect(int index, Transform tranform, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (this.bars[index].specialEffect == null)
		{
			this.bars[index].specialEffect = (Transform)UnityEngine.Object.Instantiate(tranform);
			this.bars[index].specialEffect.parent = this.bars[index].transform;
			if (index == 1 || index == 0)
			{
				this.bars[index].specialEffect.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			}
			else
			{
				this.bars[index].specialEffect.localScale = Vector3.one;
			}
			this.bars[index].specialEffect.localPosition = new Vector3(120f, 0f, 0f);
		}
		else
		{
			((Component)this.bars[index].specialEffect).gameObject.SetActive(false);
			((Component)this.bars[index].specialEffect).gameObject.SetActive(true);
		}
		((Component)this.bars[index].Arrow).gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs only on bars with more than six children whose _FlashEffect has a UIPanel. It starts a
	/// 0.5 s ping-pong tween on the back fill from color3 to white, then clips the flash panel to
	/// the part of the front fill covered by value2.
	/// </summary>
	private void EnableFlashyEffect(int index, float value1, float value2, Color color1, Color color2)
	{
		if (((Component)this.bars[index]).transform.childCount > 6 && ((Component)this.bars[index]._FlashEffect).GetComponent<UIPanel>() != null)
		{
			int num = 1;
			float num2 = this.bars[index].GroundFront.localSize.x;
			Transform transform = this.bars[index]._FlashEffect;
			transform.localPosition = Vector3.zero;
			// (num / 2) is integer division and yields 0, so the clip width is the fill width
			// times value2: a width of 300 at 0.4 gives 120.
			float num3 = num2 * value2 - (float)(num / 2);
			TweenColor tweenColor = ((Component)this.bars[index].GroundBack).GetComponent<TweenColor>();
			if (tweenColor == null)
			{
				tweenColor = ((Component)this.bars[index].GroundBack).gameObject.AddComponent<TweenColor>();
			}
			tweenColor.from = this.color3;
			tweenColor.to = Color.white;
			tweenColor.duration = 0.5f;
			tweenColor.style = UITweener.Style.PingPong;
			((Behaviour)tweenColor).enabled = true;
			// A width of 0.01 or less hides the flash and stops here; the back-fill tween started
			// above stays enabled.
			if (num3 <= 0.01f)
			{
				if (((Component)this.bars[index]).transform.childCount > 6 && ((Component)this.bars[index]._FlashEffect).GetComponent<UIPanel>() != null)
				{
					((Component)this.bars[index]._FlashEffect).gameObject.SetActive(false);
				}
				return;
			}
			// Places a num3-wide window at the fill's left edge, taking the fill as centred: width
			// 300 with num3 120 gives -90, plus the MaxIcon parent's x and the 1-unit offset.
			float num4 = transform.localPosition.x - (num2 - num3) / 2f + this.bars[index].MaxIcon.parent.localPosition.x + (float)num;
			Vector4 baseClipRegion = ((Component)transform).GetComponent<UIPanel>().baseClipRegion;
			// Clip width num3 with a horizontal softness of a tenth of it; the vertical softness
			// is kept.
			baseClipRegion.z = num3;
			transform.localPosition = new Vector3(num4, transform.localPosition.y, transform.localPosition.z);
			((Component)transform).GetComponent<UIPanel>().baseClipRegion = baseClipRegion;
			((Component)transform).GetComponent<UIPanel>().clipSoftness = new Vector2(num3 * 0.1f, ((Component)transform).GetComponent<UIPanel>().clipSoftness.y);
			((Component)transform).gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Same guard as EnableFlashyEffect; hides the flash and disables the back-fill tween if there
	/// is one.
	/// </summary>
	private void DisableFlashyEffect(int index)
	{
		if (((Component)this.bars[index]).transform.childCount > 6 && ((Component)this.bars[index]._FlashEffect).GetComponent<UIPanel>() != null)
		{
			((Component)this.bars[index]._FlashEffect).gameObject.SetActive(false);
			TweenColor tweenColor = ((Component)this.bars[index].GroundBack).GetComponent<TweenColor>();
			if (tweenColor != null)
			{
				((Behaviour)tweenColor).enabled = false;
			}
		}
	}

	/// <summary>
	/// Adds to the bar's multicast OnLevelUP; handlers build up until IncreaseAnimation invokes
	/// them at the end of a level-up run and clears the field.
	/// </summary>
	public void SetLevelUpAction(int index, ScriptImpromentBarManager.DoAction dele)
	{
		this.bars[index].OnLevelUP += dele;
	}

	/// <summary>
	/// Compares ranks through Utils.GetStatsRank: rank1 (target) above rank2 (current) is a level
	/// up, and below is a level down. Either change sends the animation down its grade-change path.
	/// </summary>
	public void SetValue(int index, float value1, float value2, string rank1, string rank2, bool animate)
	{
		int statsRank = Utils.GetStatsRank(rank1);
		int statsRank2 = Utils.GetStatsRank(rank2);
		ScriptImpromentBarManager scriptImpromentBarManager = this.bars[index];
		bool flag = false;
		bool flag2 = false;
		if (statsRank > statsRank2)
		{
			flag = true;
		}
		if (statsRank < statsRank2)
		{
			flag2 = true;
		}
		if (scriptImpromentBarManager.GradeSprite != null)
		{
			((Component)scriptImpromentBarManager.GradeSprite).gameObject.SetActive(true);
			// When the ranks differ the sprite shows rank2, the starting rank; the animation later
			// moves it to the new rank.
			if (flag)
			{
				scriptImpromentBarManager.GradeSprite.spriteName = Utils.GetStatsRank(rank2).ToString();
				// MakePixelPerfect resizes to the new sprite; the saved scale is written back so
				// only the size changes.
				Vector3 localScale = ((Component)scriptImpromentBarManager.GradeSprite).transform.localScale;
				scriptImpromentBarManager.GradeSprite.MakePixelPerfect();
				((Component)scriptImpromentBarManager.GradeSprite).transform.localScale = localScale;
			}
			else if (flag2)
			{
				scriptImpromentBarManager.GradeSprite.spriteName = Utils.GetStatsRank(rank2).ToString();
				Vector3 localScale2 = ((Component)scriptImpromentBarManager.GradeSprite).transform.localScale;
				scriptImpromentBarManager.GradeSprite.MakePixelPerfect();
				((Component)scriptImpromentBarManager.GradeSprite).transform.localScale = localScale2;
			}
			else
			{
				scriptImpromentBarManager.GradeSprite.spriteName = Utils.GetStatsRank(rank1).ToString();
				Vector3 localScale3 = ((Component)scriptImpromentBarManager.GradeSprite).transform.localScale;
				scriptImpromentBarManager.GradeSprite.MakePixelPerfect();
				((Component)scriptImpromentBarManager.GradeSprite).transform.localScale = localScale3;
			}
			this.TurnOn(index);
		}
		// Raw values become bar fractions here: 6500 / 10000 = 0.65.
		value1 /= this.maxPercentage;
		value2 /= this.maxPercentage;
		if (!animate)
		{
			this.SetValueBase(index, value1, value2);
		}
		else
		{
			// flag picks the level-up animation over the level-down one when the grade changes.
			this.SetValueWithAnimation(index, this.duration, value1, value2, flag || flag2, false, true, flag);
		}
	}

	/// <summary>
	/// Hides the next-grade badge that SetNextRank or a level-text change may have shown.
	/// </summary>
	public void ResetBar(int index)
	{
		((Component)this.bars[index].NextGradeObject).gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns every bar to its idle look: the badge, extra icon and the named level effects made
	/// by the animations are hidden, and no values change.
	/// </summary>
	public void ResetAllBar()
	{
		for (int i = 0; i < this.bars.Length; i++)
		{
			((Component)this.bars[i].NextGradeObject).gameObject.SetActive(false);
			this.bars[i].HideExtraIcon();
			if (((Component)this.bars[i]).transform.FindChild("LevelDownEffect") != null)
			{
				((Component)((Component)this.bars[i]).transform.FindChild("LevelDownEffect")).gameObject.SetActive(false);
			}
			if (((Component)this.bars[i]).transform.FindChild("LevelUpEffect") != null)
			{
				((Component)((Component)this.bars[i]).transform.FindChild("LevelUpEffect")).gameObject.SetActive(false);
			}
		}
	}

	public void SetValue(int index, float percent1, float percent2, string rank1, string rank2)
	{
		this.SetValue(index, percent1, percent2, rank1, rank2, true);
	}

	/// <summary>
	/// Entry point for a target/current StatsEntity pair. The cap uses the lower capRank and the
	/// higher capValue of the two, and the max check uses the same pair. E.g. capRanks 4 and 3 with
	/// capValues 7000 and 8000 give capRank 3 and capValue 8000.
	/// </summary>
	public void SetValue(int index, StatsEntity horseStatsTarget, StatsEntity horseStatsCurrent)
	{
		int num = Mathf.Min(horseStatsTarget.capRank, horseStatsCurrent.capRank);
		int num2 = Mathf.Max(horseStatsTarget.capValue, horseStatsCurrent.capValue);
		this.SetValue(index, horseStatsTarget.percentage, horseStatsCurrent.percentage, horseStatsTarget.rankText, horseStatsCurrent.rankText, true);
		this.SetCapBarStyle1(index, horseStatsTarget, horseStatsCurrent, num, num2);
		if (horseStatsTarget.rankLevel != horseStatsCurrent.rankLevel)
		{
			this.nextRankValue[index] = horseStatsTarget.rankLevel;
			// The handler reads nextRankValue when it fires, not the value at registration.
			this.SetLevelUpAction(index, delegate()
			{
				this.SetNextRank(index, this.nextRankValue[index]);
			});
		}
		// Stopping the old check keeps an earlier delayed ShowExtraIcon from firing after newer
		// stats.
		if (this.CheckMax[index] != null)
		{
			base.StopCoroutine(this.CheckMax[index]);
		}
		this.CheckMax[index] = base.StartCoroutine(this.CheckMaxedStats(index, horseStatsCurrent, horseStatsTarget, num, num2));
	}

	/// <summary>
	/// Shows the max icon once after reaches the cap: a rank above capRank, or at least capRank
	/// with raw percentage at or above capPercentage; otherwise hides it. If before was still under
	/// the cap, it first waits out the bar animation. E.g. capRank 3, cap 8000, before rank 3 at
	/// 7000, after rank 3 at 8000: newly maxed, so it waits, then shows.
	/// </summary>
	private IEnumerator CheckMaxedStats(int index, StatsEntity before, StatsEntity after, int capRank, int capPercentage)
	{
		// Unity's overloaded equality makes this false once the component is destroyed.
		if (this != null)
		{
			if ((after.rankLevel >= capRank && after.percentage >= capPercentage) || after.rankLevel > capRank)
			{
				if (before.rankLevel < capRank || (after.rankLevel == capRank && after.percentage >= capPercentage && before.percentage < capPercentage))
				{
					// WaitForSeconds counts scaled time, so multiplying by timeScale makes the
					// pause last duration real seconds, matching animations that divide deltaTime
					// by timeScale.
					yield return new WaitForSeconds(this.duration * Time.timeScale);
				}
				this.ShowExtraIcon(index);
				yield break;
			}
		}
		this.HideExtraIcon(index);
		yield break;
	}

	public void ShowExtraIcon(int index)
	{
		this.bars[index].ShowExtraIcon();
	}

	public void HideExtraIcon(int index)
	{
		this.bars[index].HideExtraIcon();
	}

	/// <summary>
	/// Hides the front fill and the arrow and disables the UISprite on the bar object itself.
	/// </summary>
	public void TurnOff(int index)
	{
		((Component)this.bars[index].GroundFront).gameObject.SetActive(false);
		((Component)this.bars[index].GroundFront).gameObject.SetActive(false);
		((Behaviour)((Component)this.bars[index]).GetComponent<UISprite>()).enabled = false;
		((Component)this.bars[index].Arrow).gameObject.SetActive(false);
	}

	/// <summary>
	/// Restores the active colours, then shows the front fill and the arrow.
	/// </summary>
	public void TurnOn(int index)
	{
		this.EnableBar(index);
		((Component)this.bars[index].GroundFront).gameObject.SetActive(true);
		((Component)this.bars[index].GroundFront).gameObject.SetActive(true);
		((Component)this.bars[index].Arrow).gameObject.SetActive(true);
	}

	/// <summary>
	/// If neither side changes rank and current sits at its own capRank, the cap is capValue at
	/// once. Otherwise the target rank against capRank decides: above gives 0, below the full bar,
	/// and equal leaves capValue and the rank badge to the level-up handlers. E.g. capRank 3 and
	/// 8000 with target rank 3 and current rank 2: the cap becomes 0.8 after the fill reaches the
	/// top.
	/// </summary>
	private void SetCapBarStyle1(int index, StatsEntity horseStatsTarget, StatsEntity horseStatsCurrent, int capRank, int capValue)
	{
		if (horseStatsTarget.rankLevel == horseStatsCurrent.rankLevel && horseStatsCurrent.rankLevel == horseStatsCurrent.capRank)
		{
			this.SetCap(index, capValue);
		}
		else
		{
			if (horseStatsTarget.rankLevel > capRank)
			{
				this.SetCap(index, 0);
			}
			if (horseStatsTarget.rankLevel < capRank)
			{
				this.SetCapMax(index);
			}
			if (horseStatsTarget.rankLevel == capRank)
			{
				this.SetLevelUpAction(index, delegate()
				{
					this.SetCap(index, capValue);
					this.SetNextRank(index, horseStatsTarget.rankLevel);
				});
			}
		}
	}

	/// <summary>
	/// Makes the same decisions as SetCapBarStyle1, but each capValue case uses maxPercentage, so
	/// the cap becomes the full bar.
	/// </summary>
	private void SetCapBarStyle2(int index, StatsEntity horseStatsTarget, StatsEntity horseStatsCurrent, int capRank, int capValue)
	{
		if (horseStatsTarget.rankLevel == horseStatsCurrent.rankLevel && horseStatsCurrent.rankLevel == horseStatsCurrent.capRank)
		{
			this.SetCap(index, (int)this.maxPercentage);
		}
		else
		{
			if (horseStatsTarget.rankLevel > capRank)
			{
				this.SetCap(index, 0);
			}
			if (horseStatsTarget.rankLevel < capRank)
			{
				this.SetCapMax(index);
			}
			if (horseStatsTarget.rankLevel == capRank)
			{
				this.SetLevelUpAction(index, delegate()
				{
					this.SetCap(index, (int)this.maxPercentage);
					this.SetNextRank(index, horseStatsTarget.rankLevel);
				});
			}
		}
	}

	/// <summary>
	/// Hides only the front fill; colours and arrow stay as they are.
	/// </summary>
	public void TurnOffBar(int index)
	{
		((Component)this.bars[index].GroundFront).gameObject.SetActive(false);
		((Component)this.bars[index].GroundFront).gameObject.SetActive(false);
	}

	/// <summary>
	/// Active look: front fill in color1, white label and grade sprite, arrow shown and a fixed
	/// background colour from ColorCalculator.
	/// </summary>
	public void EnableBar(int index)
	{
		((Component)this.bars[index].GroundFront).GetComponent<UISprite>().color = this.color1;
		((Component)this.bars[index].GroundFront).GetComponent<UISprite>().color = this.color1;
		if (this.bars[index].BarName != null)
		{
			((Component)this.bars[index].BarName).GetComponent<UILabel>().color = Color.white;
		}
		((Component)this.bars[index].Arrow).gameObject.SetActive(true);
		this.bars[index].BackGround.color = ColorCalculator.getColorInt(70, 60, 47);
		this.bars[index].GradeSprite.color = Color.white;
	}

	/// <summary>
	/// Greyed look: stops the flash, turns both fills half-transparent grey, hides the arrow and
	/// darkens the background and label; the grade sprite gets the same grey at full alpha.
	/// </summary>
	public void DisableBar(int index)
	{
		this.DisableFlashyEffect(index);
		Color white = Color.grey;
		white.a = 0.5f;
		this.bars[index].GroundFront.color = white;
		this.bars[index].GroundBack.color = white;
		((Component)this.bars[index].Arrow).gameObject.SetActive(false);
		this.bars[index].BackGround.color = new Color(0.2f, 0.2f, 0.2f, 1f);
		if (this.bars[index].BarName != null)
		{
			this.bars[index].BarName.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		white.a = 1f;
		this.bars[index].GradeSprite.color = white;
	}

	/// <summary>
	/// Sets the grade sprite name straight from the number, without resizing.
	/// </summary>
	public void SetClass(int index, int grade)
	{
		this.bars[index].GradeSprite.spriteName = grade.ToString();
	}

	/// <summary>
	/// Defaults: starts from the current value, allows the flash, and treats a grade change as a
	/// level down.
	/// </summary>
	public void SetValueWithAnimation(int index, float fullDuration, float value1, float value2, bool isChangeGrade)
	{
		this.SetValueWithAnimation(index, fullDuration, value1, value2, isChangeGrade, false, true);
	}

	public void SetValueWithAnimation(int index, float fullDuration, float value1, float value2, bool isChangeGrade, bool notFromCurrent, bool useFlashy)
	{
		this.SetValueWithAnimation(index, fullDuration, value1, value2, isChangeGrade, notFromCurrent, useFlashy, false);
	}

	/// <summary>
	/// Starts the one animation a bar may run, stopping the previous one first so two coroutines
	/// never write the same bar. A grade change goes to IncreaseAnimation when levelUp is set and
	/// to DecreaseAnimation otherwise. Without one, value1 (target) above value2 (start) rises;
	/// anything else, equal values included, goes to DecreaseAnimation, where equal values move
	/// nothing.
	/// </summary>
	public void SetValueWithAnimation(int index, float fullDuration, float value1, float value2, bool isChangeGrade, bool notFromCurrent, bool useFlashy, bool levelUp)
	{
		if (this.ListCoroutineAnimation == null)
		{
			this.ListCoroutineAnimation = new IEnumerator[9];
		}
		if (this.ListCoroutineAnimation[index] != null)
		{
			base.StopCoroutine(this.ListCoroutineAnimation[index]);
		}
		if (isChangeGrade)
		{
			if (levelUp)
			{
				this.ListCoroutineAnimation[index] = this.IncreaseAnimation(index, fullDuration, value1, value2, isChangeGrade, notFromCurrent, useFlashy);
			}
			else
			{
				this.ListCoroutineAnimation[index] = this.DecreaseAnimation(index, fullDuration, value1, value2, isChangeGrade, notFromCurrent, useFlashy);
			}
		}
		else if (value1 > value2)
		{
			this.ListCoroutineAnimation[index] = this.IncreaseAnimation(index, fullDuration, value1, value2, isChangeGrade, notFromCurrent, useFlashy);
		}
		else
		{
			this.ListCoroutineAnimation[index] = this.DecreaseAnimation(index, fullDuration, value1, value2, isChangeGrade, notFromCurrent, useFlashy);
		}
		base.StartCoroutine(this.ListCoroutineAnimation[index]);
	}

	/// <summary>
	/// Moves the target fill up toward value1, redrawing through SetValueBase each frame. With
	/// fromZero both fills start at 0 and rise at rate 1; otherwise both start at value2 and only
	/// the target moves, by value1 - value2. On a level up it fills to 1, runs the level-up
	/// handlers, replays up to the new fraction and plays the level-up effect.
	/// </summary>
	private IEnumerator IncreaseAnimation(int index, float fullDuration, float value1, float value2, bool isLevelUP, bool fromZero, bool useFlashy)
	{
		this.DisableFlashyEffect(index);
		// A zero duration would divide by zero in the step below.
		if (fullDuration == 0f)
		{
			fullDuration = 0.01f;
		}
		// Keeps the real target fraction for the replay after a level up.
		float extraPercent = value1;
		if (isLevelUP)
		{
			value1 = 1f;
		}
		((Component)this.bars[index]._FlashEffect).gameObject.SetActive(false);
		float timeLeft = fullDuration;
		float tempValue = 0f;
		float tempValue2 = 0f;
		float increaseRatio = 1f;
		if (!fromZero)
		{
			tempValue = value2;
			tempValue2 = value2;
			increaseRatio = value1 - value2;
		}
		this.SetValueBase(index, tempValue, tempValue2);
		yield return new WaitForEndOfFrame();
		while (timeLeft > 0f)
		{
			if (tempValue < value1)
			{
				// deltaTime / timeScale is the unscaled frame time, so the fill covers
				// increaseRatio in fullDuration real seconds: 0.4 to 0.7 over 1 s at 60 fps adds
				// 0.005 a frame.
				tempValue += Time.deltaTime * increaseRatio / Time.timeScale / fullDuration;
			}
			// Clamped so the last frame cannot pass the target.
			if (tempValue > value1)
			{
				tempValue = value1;
			}
			if (tempValue2 < value2)
			{
				tempValue2 += Time.deltaTime * increaseRatio / Time.timeScale / fullDuration;
			}
			if (tempValue2 > value2)
			{
				tempValue2 = value2;
			}
			this.SetValueBase(index, tempValue, tempValue2);
			timeLeft -= Time.deltaTime / Time.timeScale;
			yield return new WaitForEndOfFrame();
		}
		if (isLevelUP)
		{
			// Handlers run once and are then cleared, so the ones queued by SetValue and
			// SetCapBarStyle1 fire on this level up only.
			if (this.bars[index].OnLevelUP != null)
			{
				this.bars[index].OnLevelUP();
				this.bars[index].OnLevelUP = null;
			}
			// Replays from 0.001 up to the saved fraction within the new rank.
			this.AfterAnimationFinish(index, extraPercent);
			if (this.isShowLevelUpEffect && this.levelUpPrefab != null)
			{
				Transform transform = ((Component)this.bars[index]).transform.FindChild("LevelUpEffect");
				if (transform == null)
				{
					transform = UnityEngine.Object.Instantiate(this.levelUpPrefab);
					transform.SetParent(((Component)this.bars[index]).transform);
					// Cancels the bar's scale and halves it: a bar scale of 2 gives 0.25 locally,
					// 0.5 relative to the bar's parent.
					transform.localScale = new Vector3(1f / transform.parent.localScale.x / 2f, 1f / transform.parent.localScale.y / 2f, 1f);
					transform.localPosition = this.levelUpEffectPos;
					// The name lets later runs and ResetAllBar find this instance again.
					transform.name = "LevelUpEffect";
				}
				((Component)transform).gameObject.SetActive(false);
				((Component)transform).gameObject.SetActive(true);
			}
		}
		else if (value1 > value2 && useFlashy)
		{
			// Without a rank change, a rise flashes the part of the fill covered by value2.
			this.EnableFlashyEffect(index, value1, value2, this.color3, Color.white);
		}
	}

	/// <summary>
	/// Moves the target fill down toward value1 over fullDuration unscaled seconds. Both fills
	/// start at value2, or at 1 with fromMax, and the rate is value1 minus that start. The second
	/// fill moves only while above value2, so from value2 it holds. On a level down the target
	/// drains toward zero, the grade drops by one, a one-second replay runs from a full bar down to
	/// the saved fraction, and the level-down effect plays.
	/// </summary>
	private IEnumerator DecreaseAnimation(int index, float fullDuration, float value1, float value2, bool isLevelDown, bool fromMax, bool useFlashy)
	{
		this.DisableFlashyEffect(index);
		if (fullDuration == 0f)
		{
			fullDuration = 0.01f;
		}
		float extraPercent = value1;
		((Component)this.bars[index]._FlashEffect).gameObject.SetActive(false);
		float timeLeft = fullDuration;
		float tempValue = 1f;
		float tempValue2 = 1f;
		float decreaseRatio = -1f;
		if (!fromMax)
		{
			tempValue = value2;
			tempValue2 = value2;
			decreaseRatio = value1 - value2;
		}
		else
		{
			tempValue = 1f;
			tempValue2 = 1f;
			decreaseRatio = value1 - 1f;
		}
		if (isLevelDown)
		{
			// Drains value2 to zero in fullDuration regardless of value1; the clamps below are
			// skipped so the fill can pass value1.
			decreaseRatio = 0f - value2;
		}
		this.SetValueBase(index, tempValue, tempValue2);
		yield return new WaitForEndOfFrame();
		while (timeLeft > 0f)
		{
			if (tempValue > value1 || (isLevelDown && tempValue > 0f))
			{
				tempValue += Time.deltaTime * decreaseRatio / Time.timeScale / fullDuration;
			}
			if (tempValue < value1 && !isLevelDown)
			{
				tempValue = value1;
			}
			if (tempValue2 > value2)
			{
				tempValue2 += Time.deltaTime * decreaseRatio / Time.timeScale / fullDuration;
			}
			if (tempValue2 < value2 && !isLevelDown)
			{
				tempValue2 = value2;
			}
			this.SetValueBase(index, tempValue, tempValue2);
			timeLeft -= Time.deltaTime / Time.timeScale;
			yield return new WaitForEndOfFrame();
		}
		if (isLevelDown)
		{
			this.DecreaseLevelText(index);
			this.SetValueWithAnimation(index, 1f, extraPercent, 1f, false, false, true);
			if (this.isShowLevelUpEffect && this.levelDownPrefab != null)
			{
				Transform transform = ((Component)this.bars[index]).transform.FindChild("LevelDownEffect");
				if (transform == null)
				{
					transform = UnityEngine.Object.Instantiate(this.levelDownPrefab);
					transform.SetParent(((Component)this.bars[index]).transform);
					transform.localScale = new Vector3(1f / transform.parent.localScale.x / 2f, 1f / transform.parent.localScale.y / 2f, 1f);
					// Uses the same position field as the level-up effect.
					transform.localPosition = this.levelUpEffectPos;
					transform.name = "LevelDownEffect";
				}
				((Component)transform).gameObject.SetActive(false);
				((Component)transform).gameObject.SetActive(true);
			}
		}
		else if (value1 > value2 && useFlashy)
		{
			Debug.Log(index);
			this.EnableFlashyEffect(index, value1, value2, this.color2, Color.white);
		}
	}

	/// <summary>
	/// Replays a one-second rise from 0.001 to extraPercent; starting just above 0 makes any
	/// extraPercent over 0.001 take the increase path.
	/// </summary>
	private void AfterAnimationFinish(int index, float extraPercent)
	{
		this.SetValueWithAnimation(index, 1f, extraPercent, 0.001f, false, false, true);
	}

	/// <summary>
	/// Shows the rank on the next-grade badge when the bar has one, otherwise on the grade sprite
	/// itself; the scale is kept across MakePixelPerfect.
	/// </summary>
	private void SetNextRank(int index, int level)
	{
		if (this.bars[index].NextGradeObject == null)
		{
			this.bars[index].GradeSprite.spriteName = level.ToString();
			Vector3 localScale = ((Component)this.bars[index].GradeSprite).transform.localScale;
			this.bars[index].GradeSprite.MakePixelPerfect();
			((Component)this.bars[index].GradeSprite).transform.localScale = localScale;
		}
		else
		{
			((Component)this.bars[index].NextGradeObject).gameObject.SetActive(true);
			UISprite componentInChildren = ((Component)this.bars[index].NextGradeObject).GetComponentInChildren<UISprite>();
			componentInChildren.spriteName = level.ToString();
			Vector3 localScale2 = ((Component)componentInChildren).transform.localScale;
			componentInChildren.MakePixelPerfect();
			((Component)componentInChildren).transform.localScale = localScale2;
		}
	}

	/// <summary>
	/// Shows the grade after the one named on GradeSprite, which must parse as an integer; uses the
	/// badge when there is one, otherwise overwrites GradeSprite.
	/// </summary>
	private void IncreaseLevelText(int index)
	{
		if (this.bars[index].NextGradeObject == null)
		{
			this.bars[index].GradeSprite.spriteName = (int.Parse(this.bars[index].GradeSprite.spriteName) + 1).ToString();
			Vector3 localScale = ((Component)this.bars[index].GradeSprite).transform.localScale;
			this.bars[index].GradeSprite.MakePixelPerfect();
			((Component)this.bars[index].GradeSprite).transform.localScale = localScale;
		}
		else
		{
			((Component)this.bars[index].NextGradeObject).gameObject.SetActive(true);
			UISprite componentInChildren = ((Component)this.bars[index].NextGradeObject).GetComponentInChildren<UISprite>();
			componentInChildren.spriteName = (int.Parse(this.bars[index].GradeSprite.spriteName) + 1).ToString();
			Vector3 localScale2 = ((Component)componentInChildren).transform.localScale;
			componentInChildren.MakePixelPerfect();
			((Component)componentInChildren).transform.localScale = localScale2;
		}
	}

	/// <summary>
	/// Does what IncreaseLevelText does with one grade lower; DecreaseAnimation calls it after a
	/// level-down drain. E.g. a GradeSprite named 5 with no badge becomes 4.
	/// </summary>
	private void DecreaseLevelText(int index)
	{
		if (this.bars[index].NextGradeObject == null)
		{
			this.bars[index].GradeSprite.spriteName = (int.Parse(this.bars[index].GradeSprite.spriteName) - 1).ToString();
			Vector3 localScale = ((Component)this.bars[index].GradeSprite).transform.localScale;
			this.bars[index].GradeSprite.MakePixelPerfect();
			((Component)this.bars[index].GradeSprite).transform.localScale = localScale;
		}
		else
		{
			((Component)this.bars[index].NextGradeObject).gameObject.SetActive(true);
			UISprite componentInChildren = ((Component)this.bars[index].NextGradeObject).GetComponentInChildren<UISprite>();
			componentInChildren.spriteName = (int.Parse(this.bars[index].GradeSprite.spriteName) - 1).ToString();
			Vector3 localScale2 = ((Component)componentInChildren).transform.localScale;
			componentInChildren.MakePixelPerfect();
			((Component)componentInChildren).transform.localScale = localScale2;
		}
	}
}
