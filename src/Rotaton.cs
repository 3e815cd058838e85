/*
 * Rotates this object around y while a finger drags, then eases it over half a second to the
 * nearest angle of the form 60 + 120·n when the drag ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rotaton : MonoBehaviour {
	private bool _isRotating = false;
	private Vector3 _rotation = new Vector3(0, 60, 0);
	private Vector3 _nextRotation = Vector3.zero;
	private Vector3 _prevRotation = Vector3.zero;

	public float speed = 0.1f;

	float moveBackTime = 0.5f;

	public List<Object> listobject = new List<Object>();

	void Start(){
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnDragEnd += OnDragEnd;

		gameObject.transform.localEulerAngles = this._rotation;
	}

	void OnDestroy(){
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnDragEnd -= OnDragEnd;
	}

	private void OnDragMove(Vector2 fingerPos, Vector2 delta){ 
		// A 100-pixel drag in a 0.02 s frame at speed 0.1 turns 0.2 degrees; dragging right lowers
		// y.
		_rotation.y -= delta.x * speed * Time.deltaTime;
		gameObject.transform.localEulerAngles = this._rotation;
	}

	private void OnDragEnd(Vector2 fingerPos){
		// Snaps to the nearest 120-degree step offset by 60, for example a y of 130 gives step 1 and a target
		// of 180.
		int step = Mathf.RoundToInt((_rotation.y - 60) / 120);
		_nextRotation = _rotation;
		_nextRotation.y = step * 120 + 60;
		_prevRotation = _rotation;
		moveBackTime = 0.5f;
	}

	void Update () {

		if (moveBackTime > 0) {
			moveBackTime -= Time.deltaTime;
			// The rate is the whole distance divided by 0.5 per second, so 130 to 180 moves at 100
			// degrees per second; before any drag both targets are zero and nothing moves.
			_rotation.y = _rotation.y  + (_nextRotation.y - _prevRotation.y) / 0.5f * Time.deltaTime;
			gameObject.transform.localEulerAngles = this._rotation;
		}


	}

}
