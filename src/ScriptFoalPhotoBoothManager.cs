/*
 * Provides a lazily created foal photo booth built from a prefab, with a settable background
 * texture.
 */
using UnityEngine;


public class ScriptFoalPhotoBoothManager : ScriptHorsePhotoBoothManager {
	
	private static ScriptFoalPhotoBoothManager instance;
	
	public static ScriptFoalPhotoBoothManager Instance{
		get{
			if(instance == null) {
				// If the prefab fails to load, instance stays null and null is returned.
				GameObject temp = ResourcesManager.Load("Prefabs/FoalPhotoBooth" , true) as GameObject;
				if(temp != null)
				{
					temp = GameObject.Instantiate(temp) as GameObject;
					temp.name = "FoalPhotoBooth";
					// Placed at x = 10000, away from the regular scene.
					temp.transform.position = new Vector3(10000, 0, 0);
					instance = temp.GetComponent<ScriptFoalPhotoBoothManager>();
					instance.horseScript = HorseLoader.LoadHorseFoal(instance.horseTransform);
				}
			}

			// Ambient light is set to white on every access, not only on creation.
			RenderSettings.ambientLight = Color.white;
			return instance;
		}
	}

	void Start()
	{
		instance = this;
		Invoke("LateStart", 1);
	}

	void LateStart() {
		// Requests a photo of a new empty HorseEntity one second after Start.
		Instance.GetPhoto(new HorseEntity());
	}

	[SerializeField]
	private MeshRenderer background;

	public void SetBackground(Texture2D tex) 
	{
		if(background != null) {
			background.material.mainTexture = tex;
		}
	}
}
