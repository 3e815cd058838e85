/*
 * Start stage of a production: Begin activates the object and, when isUseAnimator is set, fires
 * the trigger named through SetAnimatorParamator, which must be called first.
 */
using UnityEngine;

namespace Production
{
	public class ProductionBegin : MonoBehaviour {
		[SerializeField] private bool isUseAnimator;
		[SerializeField] private Animator _animator;

		string param;

		public void SetAnimatorParamator(string param){
			this.param = param;
		}

		public void Begin(){
			if (!this.gameObject.activeSelf)
			{
				this.gameObject.SetActive (true);
			}
			if (isUseAnimator)
			{
				if (param == null) {
					Debug.LogWarning("Please Set Animator Param");
				}
				else {
					_animator.SetTrigger(param);
				}
			}
		}
	}
}
