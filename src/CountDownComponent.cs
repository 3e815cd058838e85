/*
 * Shows a remaining time on NGUI labels, counting down in whole hours, then whole minutes, then
 * seconds, and refreshes a battle or tournament view when it runs out. SetSecond stores the total
 * in countdown, writes the first label text for the current mode and starts the coroutine for the
 * largest unit. Each coroutine waits out one unit, subtracts the wait from countdown, updates the
 * label and then starts itself again or hands over to the next smaller unit. CountdownSecond ends
 * the chain with an action chosen by onMode. Every running coroutine reads the shared fields
 * countdown, hourValue, minuteValue and onMode.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 
/// This class replace for Class HelpLimit
/// 
/// </summary>

public class CountDownComponent : MonoBehaviour
{
		
		/// <summary>
		/// Main value label. Every text update in this class writes here, and most branches do so
		/// only while its GameObject is active.
		/// </summary>
		[SerializeField]
		public UILabel lbCountdownRegister;

		[SerializeField]
		private UILabel lbCountdownView;
		/// <summary>
		/// Unit label shown next to the value. Only SetTimeTournamentViewRound checks it for null
		/// before writing.
		/// </summary>
		[SerializeField]
		private UILabel lblUnitCount;
		
		private System.Action callback;
		private long value;
	
		/// <summary>
		/// Remaining seconds as a float. SetSecond sets it, and every wait in the coroutines
		/// reduces it by the seconds waited.
		/// </summary>
		private float countdown;
		/// <summary>
		/// Whole minutes currently counted. SetSecond sets it, or CountdownHour sets it when it
		/// hands over, and each minute step lowers it by one.
		/// </summary>
		private float minuteValue;
		/// <summary>
		/// Whole hours currently counted. Only SetSecond sets it, and each hour step lowers it by
		/// one.
		/// </summary>
		private float hourValue;
		private enum CountdownType
		{
				None,
				Second,
				Minute,
				Realtime,
				Hour
		}
	
		/// <summary>
		/// Selects the label format the countdown writes and the action CountdownSecond takes at
		/// zero.
		/// </summary>
		public enum MODE_COUNTDOUNT
		{
				FREE_BATTLE,
				TOURNAMENT_TOP,
				TOURNAMENT_VIEW_INFO,
				TOURNAMENT_VIEW_MODE_TOP,
				OLD_TOURNAMENT_VIEW_MODE
		}

		/// <summary>
		/// Unit whose text SetTimeTournamentViewRound puts on the unit label.
		/// </summary>
		private enum ROUND_TIME_KIND
		{
				Day = 0,
				Hour = 1,
				Minute = 2
		}

		private MODE_COUNTDOUNT onMode;

		/// <summary>
		/// When true the countdown still runs and still fires its zero-time action, but no label is
		/// written. Only the three-argument SetSecond changes it, so the two-argument overload
		/// keeps the last value set.
		/// </summary>
		private bool isHiddenCountDown = false;
	
		/// <summary>
		/// The cooldown hour.
		/// </summary>
		/// <returns>The hour.</returns>
		IEnumerator CountdownHour ()
		{
				// The first wait covers only the part beyond a whole hour, so later waits land on
				// hour boundaries. Example: countdown 7500 gives hourValue 2 and 7500 % 3600 =
				// 300, so it waits 300 s, leaving 7200 and showing 1.
				float timeWait = 3600f;
				if (hourValue >= 1f && countdown % 3600 != 0) {
						timeWait = countdown % 3600;
				}
				yield return new WaitForSeconds (timeWait);
				countdown -= timeWait;
				// While more than one hour remains, the shown value drops by one and the coroutine
				// restarts. Continuing the example, the next wait is a full 3600 s, countdown
				// becomes 3600 and hourValue is 1, so the else branch sets minuteValue to 60.
				if (hourValue > 1) {
						hourValue--;
						if (!isHiddenCountDown) {
								if (onMode == MODE_COUNTDOUNT.OLD_TOURNAMENT_VIEW_MODE && lbCountdownRegister.gameObject.activeSelf) {
										lbCountdownRegister.text = "[c][F4F31C]" + hourValue.ToString () + "[-][/c]";
										
										lblUnitCount.text = TextDefine.CHARACTER_HOUR;
								} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_TOP && lbCountdownRegister.gameObject.activeSelf) {
										lbCountdownRegister.text = TextDefine.LABEL_IN_ENTRY_MODE_TOURNAMENT + " " + string.Format (TextDefine.REMAIN_TIME_HOUR, "[c][F4F31C]" + hourValue.ToString () + "[-][/c]");
								} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_MODE_TOP || onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO) {

										if (lbCountdownRegister.gameObject.activeSelf) {
												SetTimeTournamentViewRound (BattleRaceTopView.Instance.onTournamentRoundMode,
						                                           ROUND_TIME_KIND.Hour, hourValue);
										}
								}
						}
						StartCoroutine (CountdownHour ());
				} else {
						// minuteValue is set from the remaining countdown, so CountdownMinute
						// starts from the last hour in whole minutes.
						minuteValue = Mathf.Floor (countdown / 60f);
						StartCoroutine (CountdownMinute ());
				}
		}
		/// <summary>
		/// The cooldown minute.
		/// </summary>
		/// <returns>The minute.</returns>
		IEnumerator CountdownMinute ()
		{
				float timeWait = 60f;
				// Same alignment as the hour step. A countdown of 150 with minuteValue 2 waits 30
				// s first, leaving 120 and showing 1.
				if (minuteValue >= 1f && countdown % 60 != 0) {
						timeWait = countdown % 60;
				}
				yield return new WaitForSeconds (timeWait);
				countdown -= timeWait;
				// Once minuteValue is 1, the rest is counted second by second, and the label keeps
				// the last value written.
				if (minuteValue > 1) {
						minuteValue--;
						if (!isHiddenCountDown) {
								switch (onMode) {
										case MODE_COUNTDOUNT.FREE_BATTLE:
												// SetSecond and the hour steps write nothing for
												// FREE_BATTLE, so its label changes only here and
												// only while the top view is in register mode.
												if (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE) {												
														lbCountdownRegister.text = string.Format (TextDefine.REMAIN_TIME_MINUTE, minuteValue);
												}
												break;
										case MODE_COUNTDOUNT.OLD_TOURNAMENT_VIEW_MODE:
												if (lbCountdownRegister.gameObject.activeSelf) {
														if (minuteValue > 0) {
																lbCountdownRegister.text = "[c][F4F31C]" + minuteValue.ToString () + "[-][c]";
																lblUnitCount.text = TextDefine.CHARACTER_MINUTE;
														}
												}
												break;
										case MODE_COUNTDOUNT.TOURNAMENT_TOP:
												if (lbCountdownRegister.gameObject.activeSelf) {
														if (minuteValue > 0) {
																lbCountdownRegister.text = TextDefine.LABEL_IN_ENTRY_MODE_TOURNAMENT + " " + string.Format (TextDefine.REMAIN_TIME_MINUTE,
								                                                           "[c][F4F31C]" + minuteValue.ToString () + "[-][c]");
								                
														}
												}
												break;
										case MODE_COUNTDOUNT.TOURNAMENT_VIEW_MODE_TOP:
										case MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO:
												if (lbCountdownRegister.gameObject.activeSelf && minuteValue > 0) {																								
														SetTimeTournamentViewRound (BattleRaceTopView.Instance.onTournamentRoundMode, 
						                                           ROUND_TIME_KIND.Minute, minuteValue);
												}
												break;
								}
						}
						StartCoroutine (CountdownMinute ());
				} else {
						StartCoroutine (CountdownSecond ());
				}
		}

		/// <summary>
		/// Ticks once per second until countdown is zero or less, then runs the end action. Free
		/// battle shows the battle list, passing whether the top view is in register mode. Each
		/// tournament mode asks the top view to fetch tournament info.
		/// </summary>
		IEnumerator CountdownSecond ()
		{
				yield return new WaitForSeconds (1f);
				if (countdown > 0) {
						countdown--;
						StartCoroutine (CountdownSecond ());
				} else {
						if (onMode == MODE_COUNTDOUNT.FREE_BATTLE) {
								ListBattleRaceView.Instance.Show (BattleRaceTopView.Instance.OnChooseMode == BattleRaceTopView.ON_MODE.REGISTER_BATTLE_RACE);
						} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_TOP ||
								onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_MODE_TOP ||
								onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO ||
								onMode == MODE_COUNTDOUNT.OLD_TOURNAMENT_VIEW_MODE) {							
							BattleRaceTopView.Instance.GetTournamentTopInfo (); 							
						}
				}
		
		}
	
		/// <summary>
		/// Sets the hidden flag before the shared setup, so the first label write already respects
		/// it.
		/// </summary>
		public void SetSecond (MODE_COUNTDOUNT modeCountDown, long second, bool pIsHiddenCountDown)
		{
				isHiddenCountDown = pIsHiddenCountDown;
				SetSecond (modeCountDown, second);
		}

		/// <summary>
		/// Picks the starting unit by size. Above 3600 s it starts at whole hours, from 61 to 3600
		/// s at whole minutes, and at 60 s or less it shows 1 minute and counts seconds. Example:
		/// 3600 goes to minutes with minuteValue 60, while 3601 goes to hours with hourValue 1,
		/// waits 1 s, then switches to minutes. A total of zero or less still waits one second
		/// before the end action.
		/// </summary>
		public void SetSecond (MODE_COUNTDOUNT modeCountDown, long second)
		{
				onMode = modeCountDown;
				value = second;
				countdown = value;
				if (value > 3600) {
						hourValue = Mathf.Floor (value / 3600f);
						if (!isHiddenCountDown) {
								if (onMode == MODE_COUNTDOUNT.OLD_TOURNAMENT_VIEW_MODE && lbCountdownRegister.gameObject.activeSelf && lblUnitCount.gameObject.activeSelf) {
										lbCountdownRegister.text = "[c][F4F31C]" + hourValue.ToString () + "[-][/c]";										
										lblUnitCount.text = TextDefine.CHARACTER_HOUR;
								} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_TOP && lbCountdownRegister.gameObject.activeSelf) {
										lbCountdownRegister.text = TextDefine.LABEL_IN_ENTRY_MODE_TOURNAMENT + " " + string.Format (TextDefine.REMAIN_TIME_HOUR, "[c][F4F31C]" + hourValue.ToString () + "[-][/c]");
								} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_MODE_TOP ||
										onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO) {
										if (lbCountdownRegister.gameObject.activeSelf) {
												SetTimeTournamentViewRound (BattleRaceTopView.Instance.onTournamentRoundMode, ROUND_TIME_KIND.Hour, hourValue);
										}
								}
						}
						StartCoroutine (CountdownHour ());
				} else if (value > 60 && value <= 3600) {
						minuteValue = Mathf.Floor (value / 60f);
						if (!isHiddenCountDown) {
								if (onMode == MODE_COUNTDOUNT.OLD_TOURNAMENT_VIEW_MODE && lbCountdownRegister.gameObject.activeSelf && lblUnitCount.gameObject.activeSelf) {
										lbCountdownRegister.text = "[c][F4F31C]" + minuteValue.ToString () + "[-][/c]";										
										lblUnitCount.text = TextDefine.CHARACTER_MINUTE;
								} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_TOP && lbCountdownRegister.gameObject.activeSelf) {
										lbCountdownRegister.text = TextDefine.LABEL_IN_ENTRY_MODE_TOURNAMENT + " " + string.Format (TextDefine.REMAIN_TIME_MINUTE, "[c][F4F31C]" + minuteValue.ToString () + "[-][/c]");
								} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_MODE_TOP ||
										onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO) {


										if (lbCountdownRegister.gameObject.activeSelf) {
												SetTimeTournamentViewRound (BattleRaceTopView.Instance.onTournamentRoundMode,
					                                           ROUND_TIME_KIND.Minute, minuteValue);
										}
								}
						}
						StartCoroutine (CountdownMinute ());
				} else if (value <= 60) {
						if (!isHiddenCountDown) {
								if (onMode == MODE_COUNTDOUNT.OLD_TOURNAMENT_VIEW_MODE && lbCountdownRegister.gameObject.activeSelf && lblUnitCount.gameObject.activeSelf) {
										// Under a minute the label shows a fixed 1 rather than the
										// seconds left.
										lbCountdownRegister.text = "[c][F4F31C]1[-][/c]";										
										lblUnitCount.text = TextDefine.CHARACTER_MINUTE;
								} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_TOP && lbCountdownRegister.gameObject.activeSelf) {
										lbCountdownRegister.text = TextDefine.LABEL_IN_ENTRY_MODE_TOURNAMENT + " " + string.Format( TextDefine.REMAIN_TIME_MINUTE, "[c][F4F31C]1[-][/c]");																				
								} else if (onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_MODE_TOP ||
										onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO) {


										if (lbCountdownRegister.gameObject.activeSelf) {
												SetTimeTournamentViewRound (BattleRaceTopView.Instance.onTournamentRoundMode, ROUND_TIME_KIND.Minute, 1f);
										}
								}
						}
						StartCoroutine (CountdownSecond ());
				}
		}

		/// <summary>
		/// Sets the tournament view info text with the time range.
		/// </summary>
		/// <param name="pOnChooseMode">Mode count down.</param>
		/// <param name="timeFrom">Time from.</param>
		/// <param name="timeTo">Time to.</param>
		public void SetTournamentTopViewInfo (MODE_COUNTDOUNT pOnChooseMode, string timeFrom, string timeTo)
		{
				// Changing onMode here also changes how any running countdown formats its label
				// and what it does at zero.
				onMode = pOnChooseMode;
				if (onMode == MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO) {
						if (lbCountdownRegister.gameObject.activeSelf) {
								lbCountdownRegister.text = string.Format (TextDefine.REMAIN_TIME_TOURNAMENT_VIEW, timeFrom, timeTo);
						}
				}
		}
	
		/// <summary>
		/// Sets the time.
		/// </summary>
		/// <param name="tournamentRoundKind">Tournament round kind.</param>
		/// <param name="timeKind">Time unit kind.</param>
		/// <param name="valueShow">Value to show.</param>
		private void SetTimeTournamentViewRound (TournamentRoundEntity.TOURNAMENT_ROUND_TYPE tournamentRoundKind
	                                       , ROUND_TIME_KIND timeKind, float valueShow)
		{
				TournamentRoundEntity tournamentRoundData = BattleRaceTopView.Instance.tournamentRoundData;

				string content = string.Empty;
				switch (timeKind) {
				case ROUND_TIME_KIND.Day:
						content = TextDefine.TEXT_DAY;
						break;
				case ROUND_TIME_KIND.Hour:
						content = TextDefine.CHARACTER_HOUR;
						break;
				case ROUND_TIME_KIND.Minute:
						content = TextDefine.CHARACTER_MINUTE;
						break;
				}

				// Only this writer checks lblUnitCount for null. The value label is written
				// regardless.
				if (lblUnitCount != null)
						lblUnitCount.text = content;
				lbCountdownRegister.text = "[c][F4F31C]" + valueShow.ToString () + "[-][/c]";
			
				// TOURNAMENT_VIEW_INFO shows only the number. The other modes that reach here also
				// refresh the current round info on the top view.
				if (onMode != MODE_COUNTDOUNT.TOURNAMENT_VIEW_INFO) {
						BattleRaceTopView.Instance.ShowCurrentRoundViewInfo ();
				}																															
		}


		/// <summary>
		/// Clears the value label only. A running countdown keeps going and may write it again on
		/// its next step.
		/// </summary>
		public void SetEmptyCountDountTournamentView ()
		{
				lbCountdownRegister.text = string.Empty;
		}
}
