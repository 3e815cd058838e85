using System;
using System.Collections;
using UnityEngine;
using FENVELIX;

[Resource("LoadingRecommend", IsChildOfUIRoot = true)]
/// <summary>
/// Control All function of Loading Panel
/// </summary>
public class LoadingRecommend : Singleton<LoadingRecommend>
{
	/// <summary>
	/// change alpha param value when fade in anim
	/// </summary>
	private const int FADE_IN_ALPHA_CHANGE = 20;

	/// <summary>
	/// Time cannot change info loading
	/// </summary>
	private const float LIMIT_TIME_CHANGE = 1f;

	/// <summary>
	/// Support Card Loading or Not
	/// </summary>
	private bool isSupportCardLoading = true;
	/// <summary>
	/// Support Tip or not
	/// </summary>
	private bool isSupportTip = true;

	/// <summary>
	/// Info when loading Card
	/// </summary>
	[SerializeField]
	private GameObject panelCardLoading;

	/// <summary>
	/// Info when loading tip
	/// </summary>
	[SerializeField]
	private GameObject panelTipLoading;

    /// <summary>
    /// Loading info table desination
    /// </summary>
    [SerializeField]
    private ScriptSetOfItem InfoField;
    [SerializeField]
    private UITexture horseImage;
    [SerializeField]
    private UISprite horseTitlePlate;

    [SerializeField]
    private UILabel info1HorseDescription;
    [SerializeField]
    private UILabel info3MainRecord;
    [SerializeField]
    private UILabel info4RaceRecord;

    [SerializeField]
    private UILabel cardName;
    [SerializeField]
    private UILabel catchCopy;

    [SerializeField]
    private UISprite rarity;

	/// <summary>
	/// The indicate that you Loading Loading Panel is active or not
	/// </summary>
	public bool isActive = true;

	/// <summary>
	/// Title label of the tip
	/// </summary>
	[SerializeField]
	private UILabel lblTipTitle;

	/// <summary>
	/// Content label of the tip
	/// </summary>
	[SerializeField]
	private UILabel lblTipContent;

	/// <summary>
	/// The last change time.
	/// </summary>
	private float lastChangeTime;

	/// <summary>
	/// Variable stand for fade in method
	/// </summary>
	private IEnumerator fadeInMethod;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// Create the iterator up front so that StopCoroutine in OnDisable and ShowCardInfo always
		// gets a non-null value, even before any card has loaded.
		this.fadeInMethod = this.FaceInTexture();
	}

	/// <summary>
	/// Sets the card data.
	/// </summary>
	/// <param name="entity">Entity.</param>
	private void SetCardData(LoadingScreenEntity entity)
	{
        // Keep the image hidden until the new texture arrives, so the previous card's picture
        // never shows under the new name and text.
        this.horseImage.gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(entity.catchcopy))
        {
            this.catchCopy.text = entity.catchcopy;
            this.horseTitlePlate.gameObject.SetActive(true);
        }
        else
        {
            this.catchCopy.text = string.Empty;
            this.horseTitlePlate.gameObject.SetActive(false);
        }

        this.rarity.spriteName = HorseEntity.GetRankSprite(entity.base_rarity, entity.card_type);
        this.rarity.MakePixelPerfect();

        this.cardName.text = entity.card_name;

        this.info1HorseDescription.text = entity.description;
        bool isNeedFadeIn = false;
        // Only images that are not cached yet fade in. Cached images appear at once, so quick
        // switches don't flicker.
        if (!ModuleHandler.CacheImage.IsCacheURL(entity.img_url_s))
        {
            isNeedFadeIn = true;
        }
        ModuleHandler.CacheImage.Load(null, entity.img_url_s, (img, status, message) =>
        {
            if (status)
            {
                // The load callback can arrive after the panel has been hidden or destroyed. In
                // that case the texture is dropped and nothing is shown.
                if (this.gameObject == null || !this.gameObject.activeInHierarchy)
                {
                    return;
                }

                this.horseImage.mainTexture = img;
                if (isNeedFadeIn)
                {
                    // A finished iterator cannot be restarted, so each fade needs a fresh one. It
                    // is stored so it can be stopped later.
                    this.fadeInMethod = this.FaceInTexture();
                    this.StartCoroutine(this.fadeInMethod);
                }
                else
                {
                    this.horseImage.gameObject.SetActive(true);
                }
            }
        }, 0f);

        string info3 = string.Empty;
        // A year of "0" marks an empty record slot. Slots are listed from 7 down to 1, one line
        // each.
        if (entity.year7 != "0")
        {
            info3 += entity.year7 + " " + entity.race_name_7 + "\n";
        }
        if (entity.year6 != "0")
        {
            info3 += entity.year6 + " " + entity.race_name_6 + "\n";
        }
        if (entity.year5 != "0")
        {
            info3 += entity.year5 + " " + entity.race_name_5 + "\n";
        }
        if (entity.year4 != "0")
        {
            info3 += entity.year4 + " " + entity.race_name_4 + "\n";
        }
        if (entity.year3 != "0")
        {
            info3 += entity.year3 + " " + entity.race_name_3 + "\n";
        }
        if (entity.year2 != "0")
        {
            info3 += entity.year2 + " " + entity.race_name_2 + "\n";
        }
        if (entity.year1 != "0")
        {
            info3 += entity.year1 + " " + entity.race_name_1 + "\n";
        }

        this.info3MainRecord.text = info3;
        this.info4RaceRecord.text = entity.archivements;
    }

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		if (fadeInMethod != null)
			StopCoroutine(this.fadeInMethod);

		if (this.IsInvoking("ShowNextInfo"))
		{
			this.CancelInvoke("ShowNextInfo");
		}
	}

	/// <summary>
	/// Fade in info card horse
	/// </summary>
	/// <returns>Interator</returns>
	private IEnumerator FaceInTexture()
	{
        if (this.gameObject == null ||!this.gameObject.activeInHierarchy)
        {
            yield break;
        }

        Utils.ChangeWidgetColor(this.horseImage.transform, new Color(1, 1, 1, 0), false);
        this.horseImage.gameObject.SetActive(true);
		this.horseImage.color = new Color(1, 1, 1, 0);
		int i = 0;
		// Alpha rises by 20 each step: 0, 20, ..., 240, which is 13 steps. The loop ends at
		// 240/255, so the line after the loop forces full opacity.
		while (i <= 255)
		{
            if (!this.gameObject.activeInHierarchy)
            {
                yield break;
            }

            Utils.ChangeWidgetColor(this.horseImage.transform, new Color(1, 1, 1, i / 255f), false);
			// Waits about one frame between steps, so the fade length depends on the frame rate.
			yield return new WaitForSeconds(Time.deltaTime);
			i += FADE_IN_ALPHA_CHANGE;
		}
        Utils.ChangeWidgetColor(this.horseImage.transform, new Color(1, 1, 1, 1), false);
	}

	/// <summary>
	/// Shows the card info.
	/// </summary>
	private void ShowCardInfo()
	{
		// Stop any running fade before the image is hidden and reloaded, so an old fade cannot
		// re-show it.
		this.StopCoroutine(this.fadeInMethod);
		this.panelCardLoading.SetActive(true);
		this.panelTipLoading.SetActive(false);
		// The card info stays hidden when no card data exists, leaving the card panel empty.
		this.InfoField.gameObject.SetActive(false);
        this.horseImage.gameObject.SetActive(false);
        if (DataManager.LoadingAnimationList != null && DataManager.LoadingAnimationList.Count > 0)
		{
			int randomCard = UnityEngine.Random.Range(0, DataManager.LoadingAnimationList.Count);
			this.SetCardData(DataManager.LoadingAnimationList[randomCard]);
			this.InfoField.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the tip info.
	/// </summary>
	private void ShowTipInfo()
	{
		this.panelCardLoading.SetActive(false);
		this.panelTipLoading.SetActive(true);
		if (DataManager.listTips != null && DataManager.listTips.Count > 0)
		{
			int randomTips = UnityEngine.Random.Range(0, DataManager.listTips.Count);
			this.lblTipContent.text = DataManager.listTips[randomTips].content;
			this.lblTipTitle.text = DataManager.listTips[randomTips].title;
		}
	}

	/// <summary>
	/// Shows the next info.
	/// </summary>
	private void ShowNextInfo()
	{
        // When the panel is inactive, this cancels the repeating timer and the fade.
        if (!this.gameObject.activeInHierarchy)
        {
            this.OnDisable();
        }

        // If the passage of time since last switch less LIMIT_TIME_CHANGE and Loading is active thus nothing to do
        if (Time.time - this.lastChangeTime < LIMIT_TIME_CHANGE && this.isActive)
		{
			return;
		}

		if (this.isSupportCardLoading && !this.isSupportTip)
		{
			this.ShowCardInfo();
		}
		else if (!this.isSupportCardLoading && this.isSupportTip)
		{
			this.ShowTipInfo();
		}
		else
		{
			// Range(0, 2) on ints returns 0 or 1, giving a 50/50 pick. If the chosen list is
			// empty, the other kind is shown instead.
			int loadingType = UnityEngine.Random.Range(0, 2);
			if (loadingType % 2 == 0)
			{
				if (DataManager.LoadingAnimationList != null && DataManager.LoadingAnimationList.Count > 0)
				{
					this.ShowCardInfo();
				}
				else
				{
					this.ShowTipInfo();
				}
			}
			else
			{
				if (DataManager.listTips != null && DataManager.listTips.Count > 0)
				{
					this.ShowTipInfo();
				}
				else
				{
					this.ShowCardInfo();
				}
			}
		}

		this.lastChangeTime = Time.time;
	}

	/// <summary>
	/// Shows the loading data.
	/// </summary>
	/// <param name="trans">position attach.</param>
	/// <param name="timeAutoChange">Time of change data automatically</param>
	/// <param name="isSupportCardLoading">Bools true if support card loading.</param>
	/// <param name="isSupportTip">Bools true if support tip.</param>
	public void ShowLoadingData(Transform trans, float timeAutoChange = 0f, bool isSupportCardLoading = true, bool isSupportTip = true)
	{
        // Match the parent's layer so the camera that renders the parent also renders this panel.
        NGUITools.SetLayer(this.gameObject, trans.gameObject.layer);
		this.isSupportCardLoading = isSupportCardLoading;
		this.isSupportTip = isSupportTip;
		this.isActive = true;
		// Cancel any earlier timer so repeated calls don't stack several InvokeRepeating
		// schedules.
		if (this.IsInvoking("ShowNextInfo"))
		{
			this.CancelInvoke("ShowNextInfo");
		}
		this.gameObject.transform.parent = trans;
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localScale = Vector3.one;

		// Shows info at once. If this call comes within 1 second of the previous change, the
		// throttle skips it.
		this.ShowNextInfo();

		// A value of zero or less disables auto-change, so only touches switch the info.
		if (timeAutoChange > 0)
		{
			this.InvokeRepeating("ShowNextInfo", timeAutoChange, timeAutoChange);
		}
	}

    private void Update()
    {
        // Only the first touch counts, and only when it ends.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                ShowNextInfo();
            }
        }
    }
}
