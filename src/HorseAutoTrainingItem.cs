/*
 * Builds one horse's row in the auto-training results and plays that row's staged reveal. SetData
 * fills the row with the horse's values from before training. StartAnimation then runs a chain of
 * coroutines: each step sets currentState, shows its part, and calls NextStep to start the next
 * one, and step 5 sets Finished and invokes onFinished. Each step's wait grows with the number of
 * rows in StableAutoTrainingManager.Instance.Items. A row with nothing to show in a step waits as
 * long as rows that do show something, or moves on at once if no row has anything. OnPress
 * shortens one wait through WaitOrFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorseAutoTrainingItem : MonoBehaviour
{
	private const string SPRITE_WEEKS_ONE = "bln_NextRace2";
	private const string SPRITE_WEEKS_OTHERS = "bln_NextRace1";
	private const string SPRITE_WEEKS_GRAZING = "bln_BackGrazing";
	private const string SPRITE_HORSE_STATUS_INJURY = "img_text_Injury";
	private const string SPRITE_HORSE_STATUS_GRAZING = "img_text_Grazing";
	private const string SPRITE_HORSE_STATUS_TRAINED = "img_text_TrainingFin";
	private const string SPRITE_HORSE_STATUS_RACED = "img_text_RaceFin";
	private const string SPRITE_TRAINING_RESULT_INFO = "img_trainingResult";
	private const string SPRITE_TRAINING_SKILL_INFO = "text_training_skillup";
	/// <summary>
	/// Times are in seconds. Each TIME_EXTRA_PER_HORSE value is multiplied by the row count, so
	/// with 4 rows the overview wait is 1 + 4 * 0.5 = 3 s.
	/// </summary>
	private const float TIME_OVERVIEW_FADE_IN = 0.5f;
	private const float TIME_OVERVIEW_FADE_OUT = 0.5f;
	private const float TIME_OVERVIEW_WAIT_FADE_OUT = 1f;
	private const float TIME_RESULT_AFTER_TRAININGBAR = 1f;
	private const float TIME_RESULT_CHANGE_VALUE = 0.75f;
	private const float TIME_RESULT_WAIT_TO_END = 1f;
	private const float TIME_INJURY_TO_SHOW = 2f;
	private const float TIME_FINAL_ROTATE_STATUS = 0.75f;
	private const float TIME_EXTRA_PER_HORSE_OVERVIEW = 0.5f;
	private const float TIME_EXTRA_PER_HORSE_RESULT = 0.5f;
	private const float TIME_EXTRA_PER_HORSE_SKILL = 0.5f;
	private const float TIME_EXTRA_PER_HORSE_INJURY = 1f;
	private const float TIME_EXTRA_PER_HORSE_FINAL = 1f;
	
	[SerializeField] 
	private UISprite spriteDisable;
	[SerializeField] 
	private StatsBarController trainingBar;
	[SerializeField]
	private UITexture horseAvatar;
	[SerializeField] 
	private UILabel lblHorseName;
	[SerializeField]
	private UISprite spriteWeeks;
	[SerializeField]
	private UILabel lblWeekCountdown;
	[SerializeField]
	private UISprite spriteStatusHorse;
	[SerializeField]
	private ColorNumber numberCondition;
	[SerializeField]
	private ColorNumber numberTired;
	[SerializeField]
	private GameObject levelObject;
	[SerializeField]
	private UILabel facilityLevel;
	[SerializeField]
	private UISprite facilityType;
	[SerializeField]
	private UISprite facilityName;
	[SerializeField]
	private Transform injuryTransform;
	[SerializeField]
	private GameObject trainingResultContainer;
	[SerializeField]
	private UIGrid tableResult;
	[SerializeField]
	private UISprite spriteResultTitle;
	[SerializeField]
	private UILabel[] lblResultTitle;
	/// <summary>
	/// Set at the start of each step coroutine. It becomes Finished right away when there is no
	/// training data, or else at the end of step 5.
	/// </summary>
	public State currentState = State.None;
	
	private HorseEntity horseInfo;
	private DoTrainingEntity trainingInfo;
	/// <summary>
	/// Invoked once, at the end of step 5.
	/// </summary>
	public Action onFinished;
	/// <summary>
	/// Stays set until a WaitOrFinish loop sees it, so a press made between waits cuts short the
	/// next wait immediately.
	/// </summary>
	private bool isPressed;
	
	public void SetData(HorseEntity horse, DoTrainingEntity training, int index)
	{
		// Resets the step state so the row can be filled again before a new StartAnimation.
		currentState = State.None;
		horseInfo = horse;
		trainingInfo = training;
		trainingResultContainer.gameObject.SetActive(false);
		lblHorseName.text = horseInfo.name;
		// Condition is shown divided by 100, the same scale Step2 uses when it tweens the value.
		numberCondition.setSimpleColor(Define.ColorHexValue.HEATH_AFTER).setNumber(horseInfo.condition / 100);
		numberTired.setSimpleColor(Define.ColorHexValue.TIRED_AFTER).setNumber(horseInfo.tired);
		// The resolution is stored on the shared photo manager instance, so it is set right before
		// each photo request.
		ScriptHorsePhotoBoothManager.Instance.SetTargetResolution(new Vector2(110,80));
		ScriptHorsePhotoBoothManager.Instance.GetPhoto(horseInfo,horseAvatar);
		SetExtraData();
		// Passing the same entity as both start and bonus makes every bar's target equal its
		// current value, so no gain shows yet.
		SetStatusBar(horseInfo, horseInfo);
		// A null training entry greys the row and hides the facility info, and StartAnimation then
		// marks the row Finished without animating.
		if (trainingInfo != null)
		{
			spriteDisable.gameObject.SetActive(false);
			levelObject.gameObject.SetActive(true);
			facilityType.gameObject.SetActive(true);
			facilityName.gameObject.SetActive(true);
			facilityLevel.text = trainingInfo.recommend_training.facility_level.ToString();
			facilityType.spriteName = trainingInfo.recommend_training.race_type.ToString();
			// The track sprite name is built from the race type, so a race type of X loads
			// "trackX".
			facilityName.spriteName = string.Format("track{0}", trainingInfo.recommend_training.race_type);
			facilityType.MakePixelPerfect();
			facilityName.MakePixelPerfect();
		}
		else
		{
			spriteDisable.gameObject.SetActive(true);
			levelObject.gameObject.SetActive(false);
			facilityType.gameObject.SetActive(false);
			facilityName.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Chooses one status badge by priority: grazing (or an injury from this training) first, then
	/// injury, raced, trained, and otherwise no badge. Step5 passes isAfterTraining, so a horse
	/// with horseStatus set is then marked as trained even when horseStatus.training is 0.
	/// </summary>
	private void SetExtraData(bool isAfterTraining = false)
	{
		spriteWeeks.gameObject.SetActive(horseInfo.raceRegistered != null);
		if (horseInfo.raceRegistered != null)
		{
			// A positive turn_left shows the countdown sprite with the number, and zero shows the
			// other sprite with an empty label.
			spriteWeeks.spriteName = horseInfo.raceRegistered.turn_left > 0 ? SPRITE_WEEKS_OTHERS : SPRITE_WEEKS_ONE;
			spriteWeeks.MakePixelPerfect();
			lblWeekCountdown.text = horseInfo.raceRegistered.turn_left > 0 ? horseInfo.raceRegistered.turn_left.ToString() : string.Empty;
		}
		spriteStatusHorse.gameObject.SetActive(true);
		// This branch turns spriteWeeks on even without a registered race and overwrites the race
		// countdown with the grazing weeks.
		if (horseInfo.pasturage_week > 0 || (isAfterTraining && trainingInfo != null && trainingInfo.injury_week > 0))
		{
			spriteWeeks.gameObject.SetActive(true);
			spriteStatusHorse.spriteName = SPRITE_HORSE_STATUS_GRAZING;
			spriteWeeks.spriteName = SPRITE_WEEKS_GRAZING;
			spriteWeeks.MakePixelPerfect();
			// The training's injury weeks take precedence over pasturage_week. For example,
			// pasturage_week 2 with training injury_week 3 shows "3".
			lblWeekCountdown.text = trainingInfo != null && trainingInfo.injury_week > 0 ? trainingInfo.injury_week.ToString() : horseInfo.pasturage_week.ToString();
		}
		else if (horseInfo.injury_week > 0)
		{
			spriteStatusHorse.spriteName = SPRITE_HORSE_STATUS_INJURY;
		}
		else if (horseInfo.horseStatus != null && horseInfo.horseStatus.raceview > 0)
		{
			spriteStatusHorse.spriteName = SPRITE_HORSE_STATUS_RACED;
		}
		else if (horseInfo.horseStatus != null && (horseInfo.horseStatus.training > 0 || isAfterTraining))
		{
			spriteStatusHorse.spriteName = SPRITE_HORSE_STATUS_TRAINED;
		}
		else
		{
			spriteStatusHorse.gameObject.SetActive(false);
		}
		spriteStatusHorse.MakePixelPerfect();
	}

	/// <summary>
	/// For each stat, a non-empty rank on bonusEntity makes the bar animate from fromValue's stat
	/// to bonusEntity's stat. Otherwise the bar shows only the start value and is disabled. Bar
	/// slots are 0 speed, 1 stamina, 2 guts, 3 power, 4 gate and 5 temper, whatever order the calls
	/// run in.
	/// </summary>
	private void SetStatusBar(HorseEntity fromValue, HorseEntity bonusEntity)
	{
        trainingBar.ResetAllBar();

		if (!string.IsNullOrEmpty(bonusEntity.speed_rank))
        {
			trainingBar.SetValue(0, bonusEntity.speed ,fromValue.speed);
        }
		else
        {
            trainingBar.SetValue(0, fromValue.speed);
            trainingBar.DisableBar(0);
        }

		if (!string.IsNullOrEmpty(bonusEntity.stamina_rank))
        {
			trainingBar.SetValue(1, bonusEntity.stamina, fromValue.stamina);
        }
		else
        {
            trainingBar.SetValue(1, fromValue.stamina);
            trainingBar.DisableBar(1);
        }

		if (!string.IsNullOrEmpty(bonusEntity.power_rank))
        {
			trainingBar.SetValue(3, bonusEntity.power, fromValue.power);
        }
		else
        {
            trainingBar.SetValue(3, fromValue.power);
            trainingBar.DisableBar(3);
        }

		if (!string.IsNullOrEmpty(bonusEntity.gate_rank))
        {
			trainingBar.SetValue(4, bonusEntity.gate, fromValue.gate);
        }
		else
        {
            trainingBar.SetValue(4, fromValue.gate);
            trainingBar.DisableBar(4);
        }

		if (!string.IsNullOrEmpty(bonusEntity.guts_rank))
        {
			trainingBar.SetValue(2, bonusEntity.guts, fromValue.guts);
        }
		else
        {
            trainingBar.SetValue(2, fromValue.guts);
            trainingBar.DisableBar(2);
        }

		if(!string.IsNullOrEmpty(bonusEntity.temper_rank))
        {
			trainingBar.SetValue(5, bonusEntity.temper, fromValue.temper);
        }
		else
        {
            trainingBar.SetValue(5, fromValue.temper);
            trainingBar.DisableBar(5);
        }
	}
	
	/// <summary>
	/// Every row in the manager. It is used to scale the waits and to check whether any row has
	/// content in a step.
	/// </summary>
	private List<HorseAutoTrainingItem> Items { get { return StableAutoTrainingManager.Instance.Items; } }

	public enum State {
		None,
		Step1_Overview,
		Step2_Result,
		Step3_Skill,
		Step4_Injury,
		Step5_Finish,
		Finished
	}

	/// <summary>
	/// Uses the same conditions Step1 uses to fill its labels: partners, used skills, a scenario
	/// script name, or a combo bonus above 100. Steps also call it on other rows.
	/// </summary>
	private bool CanOverview()		{ return trainingInfo != null && (trainingInfo.partners.Count > 0 || trainingInfo.used_skills.Count > 0 || !string.IsNullOrEmpty(trainingInfo.scenarios_info.script_name) || trainingInfo.bonus_list.combo_bonus.FindAll(p => p.bonus > 100).Count > 0); }
	private bool CanShowTrainingBar()	{ return trainingInfo != null; }
	private bool CanTrainingSkill()	{ return trainingInfo != null && ((trainingInfo.level_up_skill != null && trainingInfo.level_up_skill.Count > 0) || (trainingInfo.added_skills != null && trainingInfo.added_skills.Count > 0)); }
	private bool CanInjury()		{ return trainingInfo != null && trainingInfo.injury_week > 0; }

	public void StartAnimation()
	{
		if (trainingInfo != null)
			StartCoroutine(Step1TraningOverview());
		else
			currentState = State.Finished;
	}

	/// <summary>
	/// Each step starts the next one through here. None and Finished start nothing.
	/// </summary>
	public void NextStep(State targetState)
	{
		switch (targetState)
		{
			case State.Step1_Overview: StartCoroutine(Step1TraningOverview()); break;
			case State.Step2_Result: StartCoroutine(Step2TrainingResult()); break;
			case State.Step3_Skill: StartCoroutine(Step3TrainingSkill()); break;
			case State.Step4_Injury: StartCoroutine(Step4TrainingInject()); break;
			case State.Step5_Finish: StartCoroutine(Step5TrainingFinish()); break;
		} 
	}

	private IEnumerator Step1TraningOverview()
	{
		currentState = State.Step1_Overview;
		// Waits one fade-in before filling labels, so every row's content appears after the same
		// delay.
		yield return new WaitForSeconds(TIME_OVERVIEW_FADE_IN);

		// Counts the filled label slots. Each SetContentToLabel writes to lblResultTitle[index].
		var index = 0;
		if (trainingInfo.partners.Count > 0)
		{
			SetContentToLabel(index, TextDefine.LABEL_AUTO_TRAINING_PARTNER_TITLE, string.Format(TextDefine.LABEL_AUTO_TRAINING_PARTNER_CONTENT, trainingInfo.partners.Count));
			index++;
		}

		if (trainingInfo.used_skills.Count > 0)
		{
			SetContentToLabel(index, TextDefine.LABEL_AUTO_TRAINING_USE_SKILL_TITLE, string.Format(TextDefine.LABEL_AUTO_TRAINING_USE_SKILL_CONTENT, trainingInfo.used_skills.Count));
			index++;
		}

		var combo = trainingInfo.bonus_list.combo_bonus.FindAll(p => p.bonus > 100);
		if (combo.Count > 0)
		{
			for (var i = 0; i < combo.Count; i++)
			{
				// Only the first combo carries the title, and later combos get an empty title so
				// they read as continuation lines.
				SetContentToLabel(index, i == 0 ? TextDefine.LABEL_AUTO_TRAINING_COMBO_TITLE : string.Empty, combo[i].name);
				index++;
			}
		}

		if (!string.IsNullOrEmpty(trainingInfo.scenarios_info.script_name))
		{
			SetContentToLabel(index, TextDefine.LABEL_AUTO_TRAINING_SCENARIO_TITLE, trainingInfo.scenarios_info.script_name);
			index++;
		}
		
		// Hides the unused label slots, including any left over from an earlier fill.
		for (var i = 0; i < lblResultTitle.Length; i++)
			lblResultTitle[i].gameObject.SetActive(i < index);
		
		// Rows are packed to 30 units when exactly five lines are shown, and use 35 otherwise.
		tableResult.cellHeight = index == 5 ? 30 : 35;
		var timeWait = TIME_RESULT_WAIT_TO_END + Items.Count * TIME_EXTRA_PER_HORSE_OVERVIEW;

		if (CanOverview())
		{
			spriteResultTitle.spriteName = SPRITE_TRAINING_RESULT_INFO;
			// The callback runs only after the fade-out tween finishes, and it starts step 2.
			StartCoroutine(trainingResultAnimation(TIME_OVERVIEW_FADE_IN, timeWait, TIME_OVERVIEW_FADE_OUT, () => NextStep(State.Step2_Result)));
		}
		else
		{
			// When no row has an overview, this moves on at once. Otherwise it idles for fade-in,
			// wait and fade-out, the same span trainingResultAnimation takes.
			if(Items.TrueForAll( p=> !p.CanOverview()))
			{
				NextStep(State.Step2_Result);
			}
			else
			{
				yield return new WaitForSeconds(TIME_OVERVIEW_FADE_IN);
				yield return StartCoroutine(WaitOrFinish(timeWait));
				yield return new WaitForSeconds(TIME_OVERVIEW_FADE_OUT);
				NextStep(State.Step2_Result);
			}
		}
	}

	private IEnumerator Step2TrainingResult()
	{
		currentState = State.Step2_Result;

		if (CanShowTrainingBar())
		{
			// The trained values come from training_params. Passing them as the bonus entity makes
			// the bars grow from the current stats toward these values.
			var targetInfo = Utils.GetObject<HorseEntity>(trainingInfo.training_params);
			SetStatusBar(horseInfo, targetInfo);

			yield return StartCoroutine(WaitOrFinish(TIME_RESULT_AFTER_TRAININGBAR));

			// A tween is started only when the value changed. iTween calls the named handlers on
			// this object by their string names, so renaming those methods breaks the callbacks.
			if (horseInfo.condition != targetInfo.condition)
				iTween.ValueTo(numberCondition.gameObject,
					iTween.Hash("from", horseInfo.condition / 100,
						"to", targetInfo.condition / 100,
						"easetype", iTween.EaseType.linear,
						"onstart", "OnStartUpdateValue",
						"onstarttarget", gameObject,
						"onstartparams", numberCondition.gameObject,
						"onupdate", "OnChangeCondition", 
						"onupdatetarget", gameObject,
						"oncomplete", "OnCompleteUpdateValue",
						"oncompletetarget", gameObject,
						"ignoretimescale", true,
						"oncompleteparams",numberCondition.gameObject,
						"time", TIME_RESULT_CHANGE_VALUE));

			if (horseInfo.tired != targetInfo.tired)
				iTween.ValueTo(numberTired.gameObject,
					iTween.Hash("from", horseInfo.tired,
						"to", targetInfo.tired,
						"easetype", iTween.EaseType.linear,
						"onstart", "OnStartUpdateValue",
						"onstarttarget", gameObject,
						"onstartparams",numberTired.gameObject,
						"onupdate", "OnChangeTired", 
						"onupdatetarget", gameObject,
						"oncomplete", "OnCompleteUpdateValue",
						"oncompletetarget", gameObject,
						"ignoretimescale", true,
						"oncompleteparams",numberTired.gameObject,
						"time", TIME_RESULT_CHANGE_VALUE));
		}

		// Adds TIME_RESULT_CHANGE_VALUE so the value tweens can finish. With 2 rows the wait is 1
		// + 0.75 + 2 * 0.5 = 2.75 s.
		var timeWait = TIME_RESULT_WAIT_TO_END + TIME_RESULT_CHANGE_VALUE + Items.Count * TIME_EXTRA_PER_HORSE_RESULT;
		yield return StartCoroutine(WaitOrFinish(timeWait));
		NextStep(State.Step3_Skill);
	}

	private void OnChangeCondition(float value)
	{
		// iTween passes a float, so it is rounded before it is shown as a whole number.
		numberCondition.setNumber(Mathf.RoundToInt(value));
	}

	private void OnChangeTired(float value)
	{
		numberTired.setNumber(Mathf.RoundToInt(value));
	}
	
	/// <summary>
	/// Named as the onstart handler by the tweens in Step2, so it must exist even though it does
	/// nothing.
	/// </summary>
	private void OnStartUpdateValue(object param)
	{
	}
	
	/// <summary>
	/// Makes the label pop: it is enlarged 1.5 times and then scaled back to its earlier size over
	/// 0.4 s.
	/// </summary>
	private void OnCompleteUpdateValue(object param)
	{
		GameObject objLabel = param as GameObject;
		Vector3 current = objLabel.transform.localScale;
		objLabel.transform.localScale = current * 1.5f;
		iTween.ScaleTo(objLabel, current, 0.4f);
	}

	private IEnumerator Step3TrainingSkill()
	{
		currentState = State.Step3_Skill;
		var index = 0;
		
		// Only one skill is shown. The first level-up skill is preferred, and the first added
		// skill is used only when there is no level-up skill.
		if (trainingInfo.level_up_skill != null && trainingInfo.level_up_skill.Count > 0)
        {
			var skill = trainingInfo.all_skills.Find(p =>p.id == trainingInfo.level_up_skill[0]);
            // An id that is not found in all_skills leaves no label. CanTrainingSkill is still
            // true, so the panel then appears with every slot hidden.
            if(skill!=null)
            {
                SetContentToLabel(index, TextDefine.LABEL_AUTO_TRAINING_LEVELUP_SKILL_TITLE, string.Format("{0} Lv.{1}", skill.name, skill.level));
                index++;
            }
        }
		else if ((trainingInfo.added_skills != null && trainingInfo.added_skills.Count > 0))
		{
			var skill = trainingInfo.all_skills.Find(p => p.id == trainingInfo.added_skills[0]);

			if (skill != null)
			{
				SetContentToLabel(index, TextDefine.LABEL_AUTO_TRAINING_NEW_SKILL_TITLE, string.Format("{0} Lv.{1}", skill.name, skill.level));
				index++;
			}
		}
		
		for (var i = 0; i < lblResultTitle.Length; i++)
			lblResultTitle[i].gameObject.SetActive(i < index);

		var timeWait = TIME_RESULT_WAIT_TO_END + Items.Count * TIME_EXTRA_PER_HORSE_SKILL;

		if (CanTrainingSkill()) 
		{
			spriteResultTitle.spriteName = SPRITE_TRAINING_SKILL_INFO;
			StartCoroutine(trainingResultAnimation(TIME_OVERVIEW_FADE_IN, timeWait, TIME_OVERVIEW_FADE_OUT, () => NextStep(State.Step4_Injury)));
		}
		else
		{
			if(Items.TrueForAll( p=> !p.CanTrainingSkill()))
			{
				NextStep(State.Step4_Injury);
			}
			else
			{
				yield return new WaitForSeconds(TIME_OVERVIEW_FADE_IN);
				yield return StartCoroutine(WaitOrFinish(timeWait));
				yield return new WaitForSeconds(TIME_OVERVIEW_FADE_OUT);
				NextStep(State.Step4_Injury);
			}
		}
	}

	private IEnumerator Step4TrainingInject()
	{
		currentState = State.Step4_Injury;
		// With 3 rows the injury effect stays up to 2 + 3 * 1 = 5 s.
		var timeWait = TIME_INJURY_TO_SHOW + Items.Count * TIME_EXTRA_PER_HORSE_INJURY;
		if (CanInjury())
		{
			// The effect is attached under injuryTransform with its scale and position reset, so
			// it sits at that anchor's origin.
			var go = Instantiate(ResourcesManager.Load("Prefabs/InjuryAutoTraining", true) as GameObject) as GameObject;
			go.transform.parent = injuryTransform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			yield return StartCoroutine(WaitOrFinish(timeWait));
			Destroy(go);
			NextStep(State.Step5_Finish);
		}
		else
		{
			// Rows without an injury wait the same time as injured rows, unless no row has an
			// injury.
			if(Items.TrueForAll(p=> !p.CanInjury()))
			{
				NextStep(State.Step5_Finish);
			}
			else
			{
				yield return StartCoroutine(WaitOrFinish(timeWait));
				NextStep(State.Step5_Finish);
			}
		}
	}

	private IEnumerator Step5TrainingFinish()
	{
		currentState = State.Step5_Finish;

		if (trainingInfo != null)
		{
			SetExtraData(true);
			// The badge starts at 3.5 times its size and turned -180 degrees. It then scales to
			// normal over 0.75 s and rotates back over 0.5 s.
			spriteStatusHorse.transform.localScale = Vector3.one * 3.5f;
			iTween.ScaleTo(spriteStatusHorse.gameObject, iTween.Hash("scale", Vector3.one, "time", TIME_FINAL_ROTATE_STATUS, "islocal", true));
			spriteStatusHorse.transform.localRotation = Quaternion.Euler(0f, 0f, -180f);
			iTween.RotateTo(spriteStatusHorse.gameObject, Vector3.zero, 0.5f);
			var timeWait = TIME_FINAL_ROTATE_STATUS + Items.Count * TIME_EXTRA_PER_HORSE_FINAL;
			yield return StartCoroutine(WaitOrFinish(timeWait));
		}
		
		// Rows without training data skip the badge animation and finish at once.
		currentState = State.Finished;
		if (onFinished != null) onFinished();
	}

	private IEnumerator trainingResultAnimation(float timeShow, float timeWait, float timeHide, Action callback)
	{
		// Repositions the grid for the labels the current step just set.
		tableResult.repositionNow = true;
		trainingResultContainer.gameObject.SetActive(true);
		var tween = TweenAlpha.Begin(trainingResultContainer, timeShow, 1f);
		tween.method = UITweener.Method.EaseIn;
		tween.from = 0f;
		// The slide from y -70 takes two thirds of the fade-in, for example 0.33 s of a 0.5 s
		// fade, so the panel settles before it is fully opaque.
		var tweenPos = TweenPosition.Begin(trainingResultContainer, timeShow / 1.5f, Vector3.zero);
		tweenPos.method = UITweener.Method.EaseOut;
		tweenPos.from = new Vector3(0f, -70f);
		yield return new WaitForSeconds(timeShow);
		yield return StartCoroutine(WaitOrFinish(timeWait));
		// Both show tweens are removed first, so the fade-out is set up on a fresh TweenAlpha and
		// starts from a cleared onFinished list.
		DestroyImmediate(tweenPos);
		DestroyImmediate(tween);
		tween = TweenAlpha.Begin(trainingResultContainer, timeHide, 0f);
		tween.onFinished.Clear();
		tween.method = UITweener.Method.EaseOut;
		tween.onFinished.Add(new EventDelegate(() =>
		{
			trainingResultContainer.gameObject.SetActive(false); 
			if (callback != null) callback();
			DestroyImmediate(tween);
		}));
	}
	/// <summary>
	/// The title goes in the slot label, and the content goes in its child named "LabelValue".
	/// </summary>
	private void SetContentToLabel(int index, string title, string content)
	{
		lblResultTitle[index].text = title;
		lblResultTitle[index].transform.FindChild("LabelValue").GetComponent<UILabel>().text = content;
	}

    public void OnPress()
    {
        isPressed = true;
    }

	/// <summary>
	/// Measures real time since startup, not scaled game time. It checks once per frame, and a
	/// press ends the wait early and clears the flag.
	/// </summary>
	private IEnumerator WaitOrFinish(float time)
	{
        var start = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup < start + time)
        {
            if(isPressed)
            {
                isPressed = false;
                yield break;
            }

            yield return null;
        }
	}
}
