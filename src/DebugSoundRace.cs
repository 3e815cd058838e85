/*
 * Fills a popup list with sound names fetched from a server at startup, and lets the user add rows
 * to a table for the chosen sound. Start calls GameManager.GetAllSound, and its callback adds each
 * "se" value with an "SE/" prefix. When allData is set, the callback also adds each "bgm" value
 * with a "BGM/" prefix, then selects the first item. AddSound puts an ItemSlider prefab under
 * lstSounds with the selected name. Show and Hide move the panel on or off screen.
 */
using UnityEngine;
using System.Collections;

public class DebugSoundRace : MonoBehaviour {
    
    private static DebugSoundRace instance;
    public static DebugSoundRace Instance
    {
        get
        {
            if (instance == null)
            {
                // Found in the scene on first access and cached; stays null if the scene holds
                // none.
                instance = FindObjectOfType<DebugSoundRace>();
            }
            return instance;
        }
    }

    public UIPopupList popupSound;
    public UITable lstSounds;

    public bool allData;
    private int number = 10;

	void Start () {
        GameManager.GetAllSound("http://dev-server.example/getListSounds.php", (obj) => {
            var se = (obj["data"] as IDictionary)["se"] as IDictionary;
            foreach (string fileName in se.Values)
            {	
                popupSound.items.Add("SE/"+ fileName);
            }

            if (allData)
            {
                var bgm = (obj["data"] as IDictionary)["bgm"] as IDictionary;
                foreach (string fileName in bgm.Values)
                {
                    popupSound.items.Add("BGM/" + fileName);
                }
            }

            // Throws if items is still empty, e.g. when "se" has no values and allData is false.
            popupSound.value = popupSound.items[0];
        });
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Show() { 
        gameObject.transform.localPosition = Vector3.zero;
    }

    public void Hide() { 
        // Hides the panel by moving it 2000 units right; the object stays active.
        gameObject.transform.localPosition = new Vector3(2000, 0, 0);
    }

    public void AddSound() { 
        GameObject row = Instantiate(ResourcesManager.Load("Prefabs/ItemSlider", true)) as GameObject;
        row.transform.parent = lstSounds.transform;
        row.transform.localScale = new Vector3(1, 1, 1);
        var script = row.GetComponent<ItemSlider>();
        script.SetInfo(popupSound.value, number);
        lstSounds.Reposition();
    }

    public void RemoveSound(string soundName)
    {   
        lstSounds.Reposition();
    }

    public void Close() { 
         Instance.Hide();
    }
}
