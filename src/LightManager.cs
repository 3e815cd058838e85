using UnityEngine;

public class LightManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Light stays on only for night races.
        gameObject.SetActive(DataManager.selectedRace.night_race > 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
