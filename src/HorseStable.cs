/*
 * Drives a stable horse's animation states through Animator triggers named after the AniState
 * values. FORWARD jumps the horse ahead by a fixed offset and walks it back linearly over
 * walk_time seconds, then triggers STOP_WALK. SLEEP triggers STAND_UP after ten seconds once the
 * Sleep state is playing.
 */
using UnityEngine;

public class HorseStable : HorseObjectBase
{
	public enum AniState
	{
		None = 0,
		SLEEP = 1,
		FORWARD = 2,
		STAND_UP = 3,
		NORMAL = 4,
		STOP_WALK = 5,
		MORPHER = 6
	};
	[SerializeField]
	private Material[] materials;
	private Animator animator;
	protected AniState aniState = AniState.None;
	private Vector3 originPos;
	private float timeCount = 0;
	private Vector3 distance = new Vector3(4.5f, 0, 2.5f);
	private float walk_time = 5f;

	public override void OnStart()
	{
		if (aniState == AniState.None)
		{
			StartAnimation(AniState.NORMAL);
		}
	}

	public void UseMaterialFur(int idx)
	{
		var horseMaterials = this.horse.materials;
		// Replaces material slot 2. The array is read, changed and assigned back because
		// Renderer.materials returns a copy, and idx must be within the materials array.
		horseMaterials[2] = this.materials[idx];
		this.horse.materials = horseMaterials;
	}

	public void StartAnimation(AniState stt)
	{
		timeCount = 0f;
		this.aniState = stt;
		this.animator = this.GetAnimator();
		if (this.animator == null)
		{
			return;
		}
		this.animator.SetTrigger(this.aniState.ToString());
		switch(stt)
		{
			case AniState.FORWARD :
			{
				originPos = this.transform.localPosition;
				this.transform.localPosition = this.transform.localPosition + distance;
				break;	
			}
		}
	}
	
	/// <summary>
	/// 現在getするAnimation状態 <br />
	/// </summary>
	/// <returns>
	/// The cur state.
	/// </returns>
	public AniState GetCurState()
	{
		return aniState;
	}

	void Update()
	{
		timeCount += Time.deltaTime;
		switch(this.aniState)
		{
			case AniState.FORWARD : {
				if (this.animator != null)
				{
					this.transform.localPosition -= distance * Time.deltaTime / walk_time;
					// With walk_time at 5, the walk stops between 4.75 and 5.25 seconds, after
					// moving back about the full offset.
					if (Mathf.Abs(walk_time - timeCount) <= 0.25f)
					{
						StartAnimation(AniState.STOP_WALK);
					}
				}
				break;
			}
			
			case AniState.SLEEP:
			{
				if (this.animator.GetCurrentAnimatorStateInfo(0).IsName("Sleep") && timeCount >= 10f)
				{
					StartAnimation(AniState.STAND_UP);
				}
				break;
			}
		}
	}
}
