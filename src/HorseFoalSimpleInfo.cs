/*
 * A lazily created singleton of the foal simple info panel. The first access instantiates the foal
 * prefab, binds its buttons through Init and loads a foal model under horseTransform.
 */
using UnityEngine;

public class HorseFoalSimpleInfo : HorseInfoBase
{
	private static HorseFoalSimpleInfo instance = null;
	
	public static HorseFoalSimpleInfo Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject obj = Instantiate(ResourcesManager.Load("Prefabs/ListCarryHorse/HorseFoalInfo")) as GameObject;
				instance = obj.GetComponent<HorseFoalSimpleInfo>();
				instance.Init();
			}
			return instance;
		}
	}

	protected override void LoadHorse()
	{
		horseObject = HorseLoader.LoadHorseFoal(horseTransform);
	}
}
