/*
 * Adds a position tween to each listed transform at start, shifting it by a fixed amount along the
 * chosen axes, and lets callers play every tween forward or back together.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptMoveStuffUpInStable : MonoBehaviour {
	
	[SerializeField]
	[Range(-1,1)]
	int horizontal;
	[SerializeField]
	[Range(-1,1)]
	int vertical = 1;
	[SerializeField]
	[Range(0f,5f)]
	float duration = 1;
	[SerializeField]
	List<Transform> targetObjects;
	[SerializeField]
	float movePixelAmount = 125;

	// Use this for initialization
	void Start () {
		Init();
	}

	public void Init(){
		foreach(Transform target in targetObjects){
			if(target != null)
			{
				TweenPosition down = target.gameObject.AddComponent<TweenPosition>();
				down.from = target.localPosition;
				// The offset is movePixelAmount times each axis sign, so with horizontal 0,
				// vertical 1 and 125, a target at (0,0) tweens to (0,125).
				down.to = target.localPosition + new Vector3(movePixelAmount * horizontal, movePixelAmount * vertical, 0);
				// Left disabled so nothing moves until PlayForward or PlayReverse enables it.
				down.enabled = false;
				down.duration = duration;
			}
		}
	}

	public void PlayForward(){

		foreach(Transform target in targetObjects){
			if(target != null)
			{
				// Relies on Init having already added this tween; null targets are skipped.
				TweenPosition tween = target.gameObject.GetComponent<TweenPosition>();
				tween.PlayForward();
				tween.ResetToBeginning();
				tween.enabled = true;
			}
		}
	}

	public void PlayReverse(){
		foreach(Transform target in targetObjects){
			if(target != null)
			{
				TweenPosition tween = target.gameObject.GetComponent<TweenPosition>();
				tween.PlayReverse();
				tween.ResetToBeginning();
				tween.enabled = true;
			}
		}
	}
}
