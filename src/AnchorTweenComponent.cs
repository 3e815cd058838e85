/*
 * Anchors the widget to a transform once sizes are known, then records the settled position as the
 * tween's start. Start picks the anchor, and the Calculator coroutine does the work over two
 * frames.
 */
using UnityEngine;
using System.Collections;

public class AnchorTweenComponent : MonoBehaviour {

    [SerializeField]
    private UIWidget widget;

    [SerializeField]
    private Transform anchorTransform;

    [SerializeField]
    private TweenPosition tweenObject;
	// Use this for initialization
	void Start () {

        if(anchorTransform == null){
            // With no anchor set in the inspector, the camera that renders this object's layer is
            // used.
            anchorTransform = NGUITools.FindCameraForLayer(gameObject.layer).transform;
        }

        StartCoroutine(Calculator());
	}

    // 解像度毎の位置ずれを修正するためにアンカーを動的取得しないといけない仕様によるコルーチン
    private IEnumerator Calculator()
    {
        widget.enabled = false;

        widget.SetAnchor(anchorTransform);

        yield return new WaitForEndOfFrame ();

        widget.enabled = true;

        // The anchors are recomputed on the next update, and after one more frame they are set to
        // recompute only on enable.
        widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;

        yield return new WaitForEndOfFrame ();

        widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;

        // The tween starts from the position the anchors produced, not from the position saved in
        // the prefab.
        tweenObject.from = transform.localPosition;
    }
}
