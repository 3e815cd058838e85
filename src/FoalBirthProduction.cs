/*
 * Production that shows a foal birth: Play activates it and starts its begin stage, and
 * LoadFoalModel must run before SetFoalData or the skin update is skipped.
 */
using UnityEngine;
using Production;

public class FoalBirthProduction : AbstractProduction {
	[SerializeField] private Transform foalModelObj;

	HorseObjectBase foalObj;

	public override void Play ()
	{
		gameObject.SetActive (true);
		_productionBegin.Begin ();
	}

	public void LoadFoalModel(){
		foalObj = HorseLoader.LoadHorseFoal(foalModelObj);
	}

	public void SetFoalData(HorseEntity entity){
		if (foalObj != null){ 
			foalObj.UpdateSkin (entity);
		}
	}
}
