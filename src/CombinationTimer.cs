/*
 * Counts down to a target time and updates its labels once a second through InvokeRepeating. More
 * than a day shows whole days with the day suffix and more than an hour shows whole hours with the
 * hour suffix. Anything shorter shows mm:ss in a colour that reflects how little time is left. At
 * or past the target it stops repeating, shows 00:00 and calls onTimeOut.
 */
using System;
using UnityEngine;

public class CombinationTimer : MonoBehaviour
{
	private const string sufDay = "日";

	private const string sufHour = "時間";

	[SerializeField]
	private UILabel lblPrefix;

	[SerializeField]
	private UILabel lblNumber;

	[SerializeField]
	private UILabel lblSuffix;

	public Action onTimeOut;

	private DateTime targetTime;

	private TimeSpan timeSpan;

	public void SetTimer(float time)
	{
		// The target is a stored base time plus the given seconds, converted to a whole number of
		// seconds first.
		this.targetTime = DataManager.timeRequestRaceCampaign.AddSeconds((double)Convert.ToInt64(time));
		// The first tick comes after a delay of up to two seconds, taken from the running clock.
		base.InvokeRepeating("PerSecond", Time.realtimeSinceStartup % 2f, 1f);
	}

	private void PerSecond()
	{
		// While the object is inactive, ticks are skipped, but the countdown keeps running because
		// each tick compares against the clock.
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		this.timeSpan = this.targetTime - System.DateTime.Now;
		if (this.timeSpan.TotalSeconds > 0.0)
		{
			if (this.timeSpan.TotalDays > 1.0)
			{
				this.lblNumber.color = Color.white;
				this.lblNumber.text = Mathf.FloorToInt((float)this.timeSpan.TotalDays).ToString();
				this.lblSuffix.text = "日";
				return;
			}
			if (this.timeSpan.TotalHours > 1.0)
			{
				this.lblNumber.color = Color.white;
				this.lblNumber.text = Mathf.FloorToInt((float)this.timeSpan.TotalHours).ToString();
				this.lblSuffix.text = "時間";
				return;
			}
			if (this.timeSpan.TotalMinutes > 0.0)
			{
				Color color = new Color(170f / 255f, 237f / 255f, 99f / 255f);
				// E.g. 3 minutes left is red, 12 minutes is yellow and 30 minutes is green.
				if (this.timeSpan.TotalMinutes < 5.0)
				{
					color = new Color(254f / 255f, 68f / 255f, 49f / 255f);
				}
				else
				{
					if (this.timeSpan.TotalMinutes < 20.0)
					{
						color = new Color(255f / 255f, 204f / 255f, 0f / 255f);
					}
				}
				this.lblNumber.color = color;
				this.lblNumber.text = string.Format("{0:00}:{1:00}", this.timeSpan.Minutes, this.timeSpan.Seconds);
				this.lblSuffix.text = " ";
			}
		}
		else
		{
			base.CancelInvoke("PerSecond");
			this.lblNumber.text = "00:00";
			this.lblSuffix.text = string.Empty;
			if (this.onTimeOut != null)
			{
				this.onTimeOut();
			}
		}
	}
}
