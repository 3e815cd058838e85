/*
 * Fills one gacha menu entry from a GachaEntity. DisplayData registers a naming component, loads
 * the background image through GachaManagerNew, shows the remaining-purchase counter, attaches a
 * countdown timer and wires the bonus (Omake) button. The timer it creates is kept in a field, so
 * SetPositionTimer only moves a timer after DisplayData has run. Pressing the bonus button calls
 * back into ShowPopupOmake with the same entity and object that were passed to DisplayData.
 */
using UnityEngine;

public class GachaMenuObjectManager : MonoBehaviour {
	[SerializeField]
	private UITexture background;
	[SerializeField]
	private UILabel lblNumber;
	[SerializeField]
	private UILabel lblPrefix;
	[SerializeField]
	private UILabel lblSubfix;
	[SerializeField]
	private GameObject buyTimeObj;
	[SerializeField]
	private GameObject bgObj;
	[SerializeField]
	private Animator displayAnim;

	[SerializeField]
	private GUIButton btnOmake;

	private GameObject timer;
	/// <summary>
	/// Local position passed to AddTimerGacha when the countdown is created under this transform.
	/// </summary>
	private Vector3 remainTimePosition = new Vector3(80f, 50f, 0f);

	void Start () {
	}

	public void DisplayData(GachaEntity gachaData, GameObject obj) {
		// ニックネーム登録
		ButtonNameCustom customButton = NGUITools.AddMissingComponent<ButtonNameCustom>(gameObject);
		customButton.SetNameWithIDItemList(TextDefine.EventItemNaming.gachaDrawItem + gachaData.gacha_id);

		LoadImageTexture(background, gachaData.img_gacha);

		// The counter is shown only when purchases remain and the tutorial has reached OPEN_GACHA.
		// Otherwise buyTimeObj keeps whatever active state it already had.
		if (gachaData.remain_buy_times > 0 && TutorialControl.currentState >= TutorialControl.TutorialState.OPEN_GACHA) {
			buyTimeObj.gameObject.SetActive(true);
			lblNumber.text = gachaData.remain_buy_times.ToString();
			lblPrefix.text = TextDefine.TEXT_REMAIN_GACHA;
			lblSubfix.text = TextDefine.TEXT_NUMBER;
			bgObj.transform.localEulerAngles = new Vector3(0, 0, 0);
			SetDisplayAnimation(ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_HOUR);
		}

		// AddTimerGacha can return null. In that case no timeout handler is attached, and
		// SetPositionTimer skips the timer.
		timer = ScriptTimerDisplayController.AddTimerGacha(transform, gachaData.remain_time, remainTimePosition, ScriptTimerDisplayController.StdLayout.COUNTDOWN);
		if (timer != null) {
			// On expiry the manager is notified if it still exists, and the purchase counter is
			// hidden.
			timer.GetComponent<ScriptTimerDisplayController>().OnTimeOut = () => {
				if (GachaManagerNew.Instance != null) {
					GachaManagerNew.Instance.OnGachaTimeOut(gachaData);
				}

				buyTimeObj.SetActive(false);
			};
		}

		// Omake
		btnOmake.gameObject.SetActive(gachaData.listOmake.Count > 0);

		// NGUI's EventDelegate binds to the method by name, so renaming ShowPopupOmake breaks this
		// link. Parameters 0 and 1 map to its gachaData and obj arguments.
		EventDelegate eventBtn = new EventDelegate(this, "ShowPopupOmake");
		eventBtn.parameters[0].value = gachaData;
		eventBtn.parameters[1].value = obj;

		// Clearing first keeps repeated DisplayData calls from stacking several handlers on the
		// same button.
		btnOmake.GetComponent<UIButton>().onClick.Clear();
		btnOmake.GetComponent<UIButton>().onClick.Add(eventBtn);
	}

	public void LoadImageTexture(UITexture img, string url) {
		GachaManagerNew.Instance.LoadImageTexture(null, img, url, null, true);
	}

	public UITexture GetBackground {
		get {
			return background;
		}
	}

	public void SetPositionTimer(float positionCountDown, float postionTimer) {
		buyTimeObj.transform.localPosition = new Vector3(buyTimeObj.transform.localPosition.x, positionCountDown, 0);

		if (timer != null) {
			timer.transform.localPosition = new Vector3(timer.transform.localPosition.x, postionTimer, 0);
		}
	}

	/// <summary>
	/// Fires the Animator trigger named after the given type. Any value other than the three listed
	/// falls back to SALE.
	/// </summary>
	private void SetDisplayAnimation(ScriptTimerDisplayController.AnimTriggerType anim_type) {
		switch (anim_type) {
		case ScriptTimerDisplayController.AnimTriggerType.SALE:
			displayAnim.SetTrigger("SALE");
			break;

		case ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_HOUR:
			displayAnim.SetTrigger("COUNTDOWN_HOUR");
			break;

		case ScriptTimerDisplayController.AnimTriggerType.COUNTDOWN_MIN:
			displayAnim.SetTrigger("COUNTDOWN_MIN");
			break;

		default:
			displayAnim.SetTrigger("SALE");
			break;
		}
	}

	/// <summary>
	/// Marks obj as the chosen item, opens the bonus popup with the entity's listOmake, then hides
	/// the button.
	/// </summary>
	public void ShowPopupOmake(GachaEntity gachaData, GameObject obj) {
		GachaManagerNew.Instance.OnChooseItem(obj);

		GachaManagerNew.Instance.ShowPopupOmake(gachaData.listOmake);

		btnOmake.gameObject.SetActive(false);
	}
}
