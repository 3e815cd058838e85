/*
 * Re-anchors a UIWidget to the popup blur camera. Awake records each side's relative and absolute
 * anchor offsets, clears the original anchor targets and zeroes the local position. Every OnEnable
 * then reapplies the saved offsets against the blur camera's transform and forces an anchor
 * update.
 */
using UnityEngine;

public class AnchorBlurCamera : MonoBehaviour
{
	UIWidget widget;

	Transform trans;

	/// <summary>
	/// Each array holds the relative value at index 0 and the absolute value at index 1 for one
	/// side; they are read once in Awake and reused on every enable.
	/// </summary>
	float[] topAnchor = new float[2];

	float[] bottomAnchor = new float[2];

	float[] leftAnchor = new float[2];

	float[] rightAnchor = new float[2];

	private void Awake()
	{
		this.widget = base.gameObject.GetComponent<UIWidget>();
		this.trans = ScriptCameraPopup.Instance.CameraBlur.transform;
		this.topAnchor[0] = this.widget.topAnchor.relative;
		this.topAnchor[1] = this.widget.topAnchor.absolute;
		this.bottomAnchor[0] = this.widget.bottomAnchor.relative;
		this.bottomAnchor[1] = this.widget.bottomAnchor.absolute;
		this.leftAnchor[0] = this.widget.leftAnchor.relative;
		this.leftAnchor[1] = this.widget.leftAnchor.absolute;
		this.rightAnchor[0] = this.widget.rightAnchor.relative;
		this.rightAnchor[1] = this.widget.rightAnchor.absolute;
		this.widget.rightAnchor.target = this.widget.leftAnchor.target = this.widget.bottomAnchor.target = (this.widget.topAnchor.target = null);
		base.transform.localPosition = Vector3.zero;
	}

	private void OnEnable()
	{
		widget.topAnchor.Set(trans, topAnchor[0], topAnchor[1]);
		widget.bottomAnchor.Set(trans, bottomAnchor[0], bottomAnchor[1]);
		widget.leftAnchor.Set(trans, leftAnchor[0], leftAnchor[1]);
		widget.rightAnchor.Set(trans, rightAnchor[0], rightAnchor[1]);
		widget.UpdateAnchors();
	}
}
