/*
 * Shows a small badge balloon whose content comes from a dictionary entry named by keyValue.
 * ShowCustomBalloon picks a number, timer or text prefab, parents and hides it, then requests the
 * given custom API, and OnRequestCustomAPI applies the response. If the response's keyType entry
 * names a different balloon type, CreateAnotherType builds that type from the same data and the
 * current balloon is destroyed. Position, callback type and widget depths also come from the data.
 * DoCallback and HasCallback act on the stored callback_type.
 */
using FENVELIX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BalloonCustomComponent : MonoBehaviour
{
	/// <summary>
	/// Numbers above this show as 999 followed by a plus sign.
	/// </summary>
	private const int MAX_BAGE_NUMBER_VALUE = 999;

	[SerializeField]
	private UILabel lblText;

	[SerializeField]
	private GameObject balloonObj;

	[SerializeField]
	private UILabel lblPrefix;

	[SerializeField]
	private UILabel lblSurfix;

	private int depth;

	private string recentCustomAPI = string.Empty;

	private string keyValue;

	private string keyType;

	private string balloon_type;

	private int numberValue;

	private float realValue;

	private string callback_type = string.Empty;

	private static BalloonCustomComponent GetInstance(string path)
	{
		// The balloon is first placed under UIRoot with its scale and position reset; callers then
		// move it under their own parent.
		GameObject gameObject = UnityEngine.Object.Instantiate (ResourcesManager.Load (path)) as GameObject;
		gameObject.name = "Balloon";
		gameObject.transform.parent = UIRoot.Instance.transform;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		return gameObject.GetComponent<BalloonCustomComponent> ();
	}

	public static void ShowCustomBalloon(string api, string keyValue, string keyType, string balloon_type, Transform parent, int depth)
	{
		string str;
		// Any balloon_type other than number or timer, including null, uses the text prefab.
		if (balloon_type == "number")
		{
			str = "Prefabs/BalloonCustomNumber";
		}
		else if (balloon_type == "timer")
		{
			str = "Prefabs/BalloonCustomTimer";
		}
		else
		{
			str = "Prefabs/BalloonCustomText";
		}
		BalloonCustomComponent instance = BalloonCustomComponent.GetInstance (str);
		instance.keyValue = keyValue;
		instance.keyType = keyType;
		instance.recentCustomAPI = api;
		instance.balloon_type = balloon_type;
		instance.depth = depth;
		instance.gameObject.transform.parent = parent;
		instance.gameObject.transform.localPosition = Vector3.zero;
		ModuleHandler.API.Resource.RequestCustomAPI (api, new DelegateHttpCallbackDictionary (instance.OnRequestCustomAPI));
		// The balloon stays hidden until the response arrives and OnRequestCustomAPI shows it.
		instance.balloonObj.SetActive (false);
		Animator component = instance.gameObject.GetComponent<Animator> ();
		if (component != null)
		{
			component.SetTrigger ("COUNTDOWN_MIN");
		}
	}

	public static void CreateAnotherType(string balloon_type, IDictionary data, string keyValue, string keyType, string api, Transform parent, int depth)
	{
		string str;
		if (balloon_type == "number")
		{
			str = "Prefabs/BalloonCustomNumber";
		}
		else if (balloon_type == "timer")
		{
			str = "Prefabs/BalloonCustomTimer";
		}
		else
		{
			str = "Prefabs/BalloonCustomText";
		}
		BalloonCustomComponent instance = BalloonCustomComponent.GetInstance (str);
		instance.keyValue = keyValue;
		instance.keyType = keyType;
		instance.recentCustomAPI = api;
		instance.balloon_type = balloon_type;
		instance.depth = depth;
		instance.gameObject.transform.parent = parent;
		instance.gameObject.transform.localPosition = Vector3.zero;
		instance.balloonObj.SetActive (false);
		Animator component = instance.gameObject.GetComponent<Animator> ();
		if (component != null)
		{
			component.SetTrigger ("COUNTDOWN_MIN");
		}
		// Reuses data that has already been received, with an empty error and message, instead of
		// making another request.
		instance.OnRequestCustomAPI (string.Empty, string.Empty, data);
	}

	private void OnRequestCustomAPI(string error, string message, IDictionary data)
	{
		// If data is null or keyValue is empty or missing from it, nothing is shown and the
		// balloon stays hidden.
		if (data != null && !string.IsNullOrEmpty(this.keyValue) && data.Contains (this.keyValue))
		{
			// The switch happens only for a string type that differs from the current one. The new
			// instance is given that type, so it does not switch again.
			if (!string.IsNullOrEmpty(this.keyType) && data.Contains(this.keyType) && data[this.keyType] is string && data[this.keyType].ToString() != this.balloon_type)
			{
				BalloonCustomComponent.CreateAnotherType (data [this.keyType].ToString(), data, this.keyValue, this.keyType, this.recentCustomAPI, base.transform.parent, this.depth);
				UnityEngine.Object.Destroy (base.gameObject);
			}
			else
			{
				this.balloonObj.gameObject.SetActive (true);
				string text = data [this.keyValue].ToString ();
				if (this.balloon_type == "number")
				{
					bool flag = int.TryParse (text, out this.numberValue);
					// E.g. "1500" shows 999+ and "42" shows 42. A failed parse leaves 0, and the
					// balloon hides unless parsing succeeded with a positive value.
					this.lblText.text = Mathf.Clamp (this.numberValue, 0, MAX_BAGE_NUMBER_VALUE) + ((numberValue <= MAX_BAGE_NUMBER_VALUE) ? string.Empty : "+");
					this.balloonObj.gameObject.SetActive (flag && this.numberValue > 0);
				}
				else
				{
					if (this.balloon_type == "timer")
					{
						// The value is treated as seconds, and CombinationTimer adds it to a base
						// time. When the timer runs out the balloon is destroyed. An unparsable
						// value leaves the timer unset.
						if (float.TryParse (text, out this.realValue))
						{
							CombinationTimer component = base.GetComponent<CombinationTimer> ();
							component.SetTimer (this.realValue);
							component.onTimeOut = delegate
							{
								UnityEngine.Object.Destroy (base.gameObject);
							};
						}
					}
					else
					{
						this.lblText.text = text;
						this.balloonObj.gameObject.SetActive (!string.IsNullOrEmpty (text));
					}
				}
				// If the position entry is missing or is not a list, the balloon stays at zero.
				if (data ["position"] is IList)
				{
					base.gameObject.transform.localPosition = ((IList)data ["position"]).ToVector3 ();
				}
				if (data ["callback_type"] is string)
				{
					this.callback_type = (data ["callback_type"] as string);
				}
				// The background sprite takes the given depth and each label sits one above it, so
				// the text draws over the sprite.
				base.GetComponent<UISprite> ().depth = this.depth;
				this.lblText.depth = this.depth + 1;
				if (this.lblPrefix != null)
				{
					this.lblPrefix.depth = this.depth + 1;
				}
				if (this.lblSurfix != null)
				{
					this.lblSurfix.depth = this.depth + 1;
				}
			}
		}
	}

	public void DoCallback()
	{
		if (!string.IsNullOrEmpty(this.callback_type))
		{
			// Recording the current version makes HasCallback return false for this type until the
			// version changes; the push-notification recommendation text is requested after that.
			if (this.callback_type == "push_once_version")
			{
				SaveGameSetting.RomVersionWonFirst = AppConfig.RomVersion;
				ModuleHandler.API.RecommendText.GetRecommendTextTurnOnPushNotification(null);
			}
			else
			{
				if (this.callback_type == "others")
				{
				}
			}
		}
	}

	public bool HasCallback()
	{
		if (!string.IsNullOrEmpty(this.callback_type))
		{
			if (this.callback_type == "push_once_version")
			{
				// Without push-setting support only the stored version is compared; with support,
				// notifications must also be off.
				if (!ModuleHandler.NativeAPI.IsSupportGetPushSetting())
				{
					return !SaveGameSetting.RomVersionWonFirst.Equals(AppConfig.RomVersion);
				}
				return ModuleHandler.NativeAPI.IsSupportGetPushSetting() && !ModuleHandler.NativeAPI.IsEnablePushNotification() && !SaveGameSetting.RomVersionWonFirst.Equals(AppConfig.RomVersion);
			}
			else
			{
				if (this.callback_type == "others")
				{
					return true;
				}
			}
		}
		return false;
	}
}
