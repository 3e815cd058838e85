/*
 * A horse object that runs the base start-up first, then faces a random yaw between 80 and 100
 * degrees with a fixed 10-degree roll.
 */
using UnityEngine;

public class HorseAnimation : HorseObjectBase {

	[SerializeField]
	protected SkinnedMeshRenderer tail;
	[SerializeField]
	protected SkinnedMeshRenderer fur;

	public override void OnStart ()
	{
		Debug.Log("MATING                 __________________");
		base.OnStart();
		transform.localEulerAngles = new Vector3(0,Random.Range(80f, 100f),10);
	}
}
