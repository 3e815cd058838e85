/*
 * Creates productions from prefabs: each production type maps to a resource path, and
 * CreateProduction instantiates the matching prefab under a parent and returns its
 * AbstractProduction component. Unregistered types fall back to DummyProduction. Every creation
 * also starts a delayed recommend-text request for the Mating_New scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Production;

namespace Production
{
	public class ProductionManager : SingletonMonoBehaviour<ProductionManager> {

		private Dictionary<System.Type, string> _productionList;

		private void SetProductionList()
		{
			// The type-to-path table is built once, on first use.
			if (_productionList == null) 
			{
				_productionList = new Dictionary<System.Type, string> ();
				_productionList.Add (typeof(DummyProduction), "Prefabs/Production/DummyProduction");
				_productionList.Add (typeof(MatingProducation), "Prefabs/Production/MatingEffect/Effect_mating_production");
				_productionList.Add (typeof(FoalBirthProduction), "Prefabs/Production/Foal_birth_animation");
			}

			// Runs on every call, so each created production starts its own seven-second request.
			StartCoroutine(DelayShowRecommend());
		}


		/// <summary>
		/// Creates the production.
		/// </summary>
		/// <returns>The production.</returns>
		/// <param name="parent">Parent.</param>
		public AbstractProduction CreateProduction<T>(GameObject parent) where T:AbstractProduction
		{
			SetProductionList ();

			bool isExit = _productionList.ContainsKey (typeof(T));
			if (isExit) {
				string path = _productionList[typeof(T)];
				return LoadProduction(path, parent);
			} else {
				// Example: TestProduction has no entry, so a DummyProduction is loaded and its
				// label shows Production.TestProduction.
				string path = _productionList[typeof(DummyProduction)];
				DummyProduction dummy = LoadProduction(path, parent) as DummyProduction;
				dummy.message = typeof(T).ToString();
				return dummy;
			}
		}

		AbstractProduction LoadProduction(string prefabPath, GameObject parent)
		{
			GameObject inObj = ResourcesManager.Load(prefabPath, true) as GameObject;
			GameObject childObj = GameObject.Instantiate (inObj) as GameObject;
			childObj.transform.SetParent (parent.transform);
			// Scale is reset after parenting so the instance takes on the parent's scale instead
			// of keeping its world scale.
			childObj.transform.localScale = Vector3.one;
			// Null when the prefab root has no AbstractProduction component.
			AbstractProduction pro = childObj.GetComponent<AbstractProduction>();
			return pro;
		}


		/********************************************************/

		IEnumerator DelayShowRecommend()
		{
			//プロダクション表示が短いので、推薦を少し遅らせる
			yield return new WaitForSeconds(7);
			// fetch recommend text to display after effect
			if (Application.loadedLevelName == "Mating_New")
			{
				ModuleHandler.API.RecommendText.GetRecommendTextBreedAfter(MatingManagar_New.Instance.horseFoalEntity.id, OnGetRecommendTextBreedAfter);
			}
		}
		
		/// <summary>
		/// When the player has left Mating_New or a transition is running, all popups are
		/// dismissed; otherwise the reply is not used here.
		/// </summary>
		private void OnGetRecommendTextBreedAfter(string errorCode, string errorMessage, DataRow data)
		{
			// 現在見てるシーンじゃない場合はポップアップを表示しない
			if (Application.loadedLevelName != "Mating_New" || ScriptLongLoadingManager.Instance.inTransition)
			{
				//生成した全ポップアップを削除
				PopupManager.dispatchFinishAllPopup();
			}
		}



	}
}
