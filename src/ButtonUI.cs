/*
 * Empty component whose only effect is forcing a UIButton onto the same GameObject.
 */
using UnityEngine;

[RequireComponent (typeof (UIButton))]
public class ButtonUI : MonoBehaviour {
}
