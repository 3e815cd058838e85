/*
 * Shows one weather effect chosen from the selected race: heavy rain, light rain or snow, and none
 * for other weather. The effect is parented to the main camera and kept in front of it each frame.
 * Other objects can receive clones of it through AttachTo and be cleared through Detach.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    public static WeatherManager Instance;

    [SerializeField]
    private GameObject heavyRain, lightRain, snow;

    private bool callEffect;

    private GameObject selectWeather;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (DataManager.selectedRace.Weather == RaceEntity.WEATHER_KIND.heavyrain)
            selectWeather = heavyRain;
        else if (DataManager.selectedRace.Weather == RaceEntity.WEATHER_KIND.rain)
            selectWeather = lightRain;
        else if (DataManager.selectedRace.Weather == RaceEntity.WEATHER_KIND.snow)
            selectWeather = snow;

        if (selectWeather != null)
        {
            selectWeather.SetActive(true);
            selectWeather.transform.parent = Camera.main.transform;
        }
    }

    void Update()
    {
        if (selectWeather != null)
        {
            // The distance ahead shrinks as the field of view widens: fov 60 gives 40 × 0.25 = 10
            // units while racing, and 2.5 units in Victory; in other states the position is left
            // as it is.
            if (GamePlay.Instance.CurrentState <= GameState.Racing)
                selectWeather.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 40 * (15 / Camera.main.fieldOfView) + new Vector3(0, 0, 0);
            else if (GamePlay.Instance.CurrentState == GameState.Victory)
                selectWeather.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 10 * (15 / Camera.main.fieldOfView) + new Vector3(0, 0, 0);
        }
    }

    public void Enable(bool enable)
    {
        if (selectWeather != null)
            selectWeather.gameObject.SetActive(enable);
    }

    public void AttachTo(GameObject parent)
    {
        if (this.selectWeather != null)
        {
            // Clones the effect under the parent, 300 units ahead along the parent's forward axis.
            var ws = GameObject.Instantiate<GameObject>(selectWeather);
            ws.transform.parent = parent.transform;
            ws.transform.position = parent.transform.position + parent.transform.forward * 300;
        }
    }

    public void Detach(GameObject parent)
    {
        // Destroys children immediately, so childCount drops each pass and the loop ends.
        while (parent.transform.childCount > 0)
            GameObject.DestroyImmediate(parent.transform.GetChild(0).gameObject);
    }
}
