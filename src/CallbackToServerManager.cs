/*
 * Drives the lunch gacha flow between the server and scenes. A server check stores the lunch gacha
 * entity and starts a countdown in seconds. When the countdown ends, gacha timers are fetched, the
 * check is repeated and the gacha top is shown. On entering Farm, Stables or GachaFinal, a
 * coroutine waits for forced muting to end. If the animation has not yet played, lunch gacha is on
 * and the tutorial is complete, it plays the opening animation. Closing it sends a confirmation to
 * the server, which marks the animation played and opens the gacha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System;
using FENVELIX;

public class CallbackToServerManager : Singleton<CallbackToServerManager>
{
	private float lunchGachaCountdown;

	private void Update()
	{
		// Zero or less means no countdown. E.g. a value of 3 reaches zero after about three
		// seconds of frames, fires the request once and is reset to 0 so it does not fire again.
		if (this.lunchGachaCountdown > 0f)
		{
			this.lunchGachaCountdown -= Time.deltaTime;
			if (this.lunchGachaCountdown <= 0f)
			{
				ModuleHandler.API.Gacha.GetAllGachaBaseTimer(new DelegateHttpCallback<GachaEntity>(this.OnGetAllGachaBaseTimer));
				this.lunchGachaCountdown = 0f;
			}
		}
	}

	public void SetTimerCallLunchGacha(int _lunchGachaCountdown)
	{
		this.lunchGachaCountdown = (float)_lunchGachaCountdown;
	}

	public void StartCheckTimeCallBackToServer()
	{
		ModuleHandler.API.Resource.CheckTimeCallBackToServer(new DelegateHttpCallbackDictionary(this.OnCheckTimeCallBackToServer));
	}

	private void OnGetAllGachaBaseTimer(string errorCode, string errorMessage, List<GachaEntity> data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			// The server check runs only when the timer fetch succeeds, and the gacha top is shown
			// only if a gacha manager instance exists.
			ModuleHandler.API.Resource.CheckTimeCallBackToServer(new DelegateHttpCallbackDictionary(this.OnCheckTimeCallBackToServer));
			if (GachaManagerNew.Instance != null)
			{
				GachaManagerNew.Instance.ShowGachaTopFromDrawGacha();
			}
		}
	}

	private void OnCheckTimeCallBackToServer(string errorCode, string errorMessage, IDictionary data)
	{
		if (string.IsNullOrEmpty(errorCode))
		{
			LunchGachaAnimEntity data2 = new LunchGachaAnimEntity();
			// Only a lunch_gacha entry that is present replaces the stored entity and restarts the
			// countdown; otherwise the stored entity is left as it is.
			if (data["lunch_gacha"] != null)
			{
				data2 = (data["lunch_gacha"] as IDictionary).GetObject<LunchGachaAnimEntity>();
				DataManager.lunchGachaEntity = data2;
				Singleton<CallbackToServerManager>.Instance.SetTimerCallLunchGacha(data2.counttime);
			}
		}
	}

	private void Awake()
	{
		// The handler is subscribed for the component's lifetime; OnDestroy removes it using an
		// equal delegate built from the same method.
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged += new UnityAction<Scene, Scene>(this.SceneManager_activeSceneChanged);
	}

	private void OnDestroy()
	{
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= new UnityAction<Scene, Scene>(this.SceneManager_activeSceneChanged);
	}

	private void SceneManager_activeSceneChanged(Scene fromScene, Scene toScene)
	{
		if (toScene.name == "Farm" || toScene.name == "Stables")
		{
			base.StartCoroutine(this.DelayPlayLunchGachaAnimInFarmOrStables());
			return;
		}
		if (toScene.name == "GachaFinal")
		{
			base.StartCoroutine(this.DelayPlayLunchGachaAnimInGacha());
		}
	}

	private IEnumerator DelayPlayLunchGachaAnimInGacha()
	{
		// Waits one frame so the new scene's objects start, then checks at the end of each frame
		// until popups are no longer force-muted.
		yield return null;
		while (PopupManager.ForceMute)
		{
			yield return new WaitForEndOfFrame();
		}
		if (!PopupManager.ForceMute && DataManager.lunchGachaEntity != null && !DataManager.lunchGachaEntity.animation && DataManager.isLuchGacha && TutorialControl.currentState == TutorialPharse.COMPLETE)
		{
			LunchGachaAnim.Instance.PlayOpenLunchGachaAnim(TextDefine.TEXT_LUNCH_GACHA_ANIM_OPEN_IN_FARM_OR_STABLE, new Action(this._OnHideInGachaScene), null, null);
		}
		yield break;
	}

	private IEnumerator DelayPlayLunchGachaAnimInFarmOrStables()
	{
		yield return null;
		while (PopupManager.ForceMute)
		{
			yield return new WaitForEndOfFrame();
		}
		this.CheckToShowLunchGachaAnimInFarmOrStables();
		yield break;
	}

	private void CheckToShowLunchGachaAnimInFarmOrStables()
	{
		// The active scene is checked again because the wait may outlast a further scene change.
		string name = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		if (name == "Farm" || name == "Stables")
		{
			if (!PopupManager.ForceMute && DataManager.lunchGachaEntity != null && !DataManager.lunchGachaEntity.animation && DataManager.isLuchGacha && TutorialControl.currentState == TutorialPharse.COMPLETE)
			{
				// Mutes other popups while the animation plays. The confirm response clears
				// this, and a successful one also loads GachaFinal.
				PopupManager.ForceMute = true;
				LunchGachaAnim.Instance.PlayOpenLunchGachaAnim(TextDefine.TEXT_LUNCH_GACHA_ANIM_OPEN_IN_FARM_OR_STABLE, this._OnHide, null, null);
			}
		}
	}

	private void _OnHide()
	{
		ModuleHandler.API.Resource.OpenLunchGachaAnimConfirmCallBackToServer(new DelegateHttpCallbackDictionary(this.OnOpenLunchGachaAnimConfirmCallBackToServer));
	}

	private void _OnHideInGachaScene()
	{
		ModuleHandler.API.Resource.OpenLunchGachaAnimConfirmCallBackToServer(new DelegateHttpCallbackDictionary(this.OnOpenLunchGachaAnimConfirmCallBackToServerInGachaScene));
	}

	private void OnOpenLunchGachaAnimConfirmCallBackToServer(string errorCode, string errorMessage, IDictionary data)
	{
		// The mute set before the animation is released on both paths; only success marks the
		// animation played, selects the lunch gacha banner id and loads GachaFinal.
		if (string.IsNullOrEmpty(errorCode))
		{
			DataManager.gachaIDForBannerParam = TextDefine.GACHA_ID_FOR_LUNCH_GACHA;
			DataManager.lunchGachaEntity.animation = true;
			PopupManager.ForceMute = false;
			AutoFade.LoadLevelQuick("GachaFinal");
		}
		else
		{
			PopupManager.ForceMute = false;
		}
	}

	private void OnOpenLunchGachaAnimConfirmCallBackToServerInGachaScene(string errorCode, string errorMessage, IDictionary data)
	{
		// No mute is set on this path, so only success is handled: the animation is marked played
		// and the gacha is shown without loading a scene.
		if (string.IsNullOrEmpty(errorCode))
		{
			DataManager.gachaIDForBannerParam = TextDefine.GACHA_ID_FOR_LUNCH_GACHA;
			DataManager.lunchGachaEntity.animation = true;
			GachaManagerNew.Instance.ShowGacha(true);
		}
	}
}
