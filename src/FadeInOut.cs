/*
 * Fades a set of objects back and forth between two colors with NGUI TweenColor. Awake builds one
 * DoEffect enumerator, OnEnable starts it and OnDisable stops it. Re-enabling continues that same
 * enumerator after its last yield rather than restarting it at the initial delay.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

public class FadeInOut : MonoBehaviour
{
		[SerializeField]
		private GameObject[] objects;
		[SerializeField]
		private Color colorStart;
		[SerializeField]
		private Color colorEnd;
		[Range(0, 600)]
		[SerializeField]
		private float timeDelayToStart;
		[Range(0, 600)]
		[SerializeField]
		private float timeFromToEnd;
		[Range(0, 600)]
		[SerializeField]
		private float timeDelayAtEnd;
		[Range(0, 600)]
		[SerializeField]
		private float timeEndToFrom;
		[Range(0, 600)]
		[SerializeField]
		private float timeDelayAtFrom;

		IEnumerator effect;

		void Awake() {
				effect = DoEffect();
		}

		void OnEnable() {
				StartCoroutine(effect);
		}

		void OnDisable() {
				StopCoroutine(effect);
		}

		IEnumerator DoEffect() {
				yield return new WaitForSeconds(timeDelayToStart);
				TweenColor tween = null;

				while (true) {
						foreach (GameObject obj in objects) {
								tween = TweenColor.Begin(obj, timeFromToEnd, colorEnd);
								tween.from = colorStart;
						}
						// The wait covers the fade plus the hold, so a 2-second fade with a
						// 1-second hold waits 3 seconds before fading back.
						yield return new WaitForSeconds(timeFromToEnd + timeDelayAtEnd);
						foreach (GameObject obj in objects) {
								tween = TweenColor.Begin(obj, timeEndToFrom, colorStart);
								tween.from = colorEnd;
						}
						yield return new WaitForSeconds(timeEndToFrom + timeDelayAtFrom);
				}
		}
}
