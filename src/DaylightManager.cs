/*
 * Simulates a 24-hour day clock in seconds and retints the farm materials to match it. Update
 * moves currentTime forward by real elapsed time scaled by timePass and wraps it at 86400. It
 * calls UpdateDisplay once more than timeToUpdateDisplay game seconds have passed since the last
 * refresh. UpdateDisplay picks a night or daylight routine from the whole hour; each routine swaps
 * day and night textures only on a transition, then sets colors interpolated across the current
 * time band. The daylight routine then copies the stock farm material onto each renderer in
 * listStockFarmUpdate.
 */
using UnityEngine;

public class DaylightManager : MonoBehaviour
{
    /// <summary>
    /// Multiplier on real time: each real second adds timePass game seconds, so with 100 a full day
    /// lasts 864 real seconds.
    /// </summary>
    [SerializeField]
    private float timePass = 100; // minute

    [SerializeField]
    private float currentTime; // second

    /// <summary>
    /// Game seconds between refreshes; with the defaults, 500 / 100 gives a refresh about every 5
    /// real seconds.
    /// </summary>
    [SerializeField]
    private float timeToUpdateDisplay = 500; // second

    private float timeNearestUpdate;

    /// <summary>
    /// Seconds of the day: 43200 is 12 h and 86400 is 24 h.
    /// </summary>
    private const float minTime = 0; //12h tối
    private const float halfTime = 43200; //12h trưa
    private const float maxTime = 86400; //24h tối

    /// <summary>
    /// hour5Time (18000) and hour7Time (25200) also serve as spans of 5 and 7 hours in the lerp
    /// divisors below.
    /// </summary>
    private const float hour5Time = 18000;  // 5 h sáng
    private const float hour19Time = 68400;  // 19h tối
    private const float hour7Time = 25200;  // 7h sáng

    [SerializeField]
    private Material stockFarmMaterial;
    [SerializeField]
    private Material texFarmMaterial;
    [SerializeField]
    private Material farmGridMaterial;
    [SerializeField]
    private Material pathRoadMaterial;

    [SerializeField]
    private Texture stockFarmNightTex;
    [SerializeField]
    private Texture stockFarmDaylightTex;

    [SerializeField]
    private Texture texFarmNightTex;
    [SerializeField]
    private Texture texFarmDaylightTex;

    [SerializeField]
    private GameObject[] listStockFarmUpdate;

    /// <summary>
    /// True while night textures are bound, so both routines swap textures and the cutoff only when
    /// day turns to night or back.
    /// </summary>
    private bool isTextureNighting;

    /// <summary>
    /// Grey levels are given on a 0-255 scale and divided by 255 to fit Unity's 0-1 color range.
    /// </summary>
    private Color defaultColorDaylight = new Color(90.0f / 255, 90.0f / 255, 90.0f / 255, 255 / 255.0f);
    private Color stageNightToDaylight = new Color(110.0f / 255, 110.0f / 255, 110.0f / 255, 255 / 255.0f);

    private Color hour_5_TexfarmColor = new Color(40.0f/255,40.0f/255,40.0f/255, 255/255.0f); //5h sáng
    private Color hour_7_TexfarmColor = new Color(150.0f/255,150.0f/255,150.0f/255, 255/255.0f); //7h sáng

    private Color hour_5_FarmGridColor = new Color(60.0f / 255, 60.0f / 255, 60.0f / 255, 255 / 255.0f); //5h sáng
    private Color hour_7_FarmGridColor = new Color(140.0f / 255, 140.0f / 255, 140.0f / 255, 255 / 255.0f); //7h sáng

    private Color hour_5_RoadColor = new Color(35.0f / 255, 35.0f / 255, 35.0f / 255, 255 / 255.0f); //5h sáng
    private Color hour_7_RoadColor = new Color(140.0f / 255, 140.0f / 255, 140.0f / 255, 255 / 255.0f); //7h sáng

    // Use this for initialization
    void Start()
    {
        if (stockFarmMaterial != null)
        {
            stockFarmMaterial.SetTexture("_MainTex", stockFarmDaylightTex);
            stockFarmMaterial.SetTexture("_EmissionMap", stockFarmDaylightTex);
        }

        if (texFarmMaterial != null)
        {
            texFarmMaterial.SetTexture("_MainTex", texFarmDaylightTex);
            texFarmMaterial.SetFloat("_Cutoff", 0);
        }

        isTextureNighting = false;

        // Starts the clock at 7 h (25200 s) and refreshes at once, so the materials match from the
        // first frame.
        currentTime = hour7Time; //test sample
        timeNearestUpdate = currentTime;

        UpdateDisplay();
    }

    private void Update()
    {
        currentTime += Time.deltaTime * timePass;
        if (currentTime >= maxTime)
        {
            // Wrapping also resets timeNearestUpdate; otherwise currentTime - timeNearestUpdate
            // would stay negative and block refreshes for most of the next day.
            currentTime = 0;
            timeNearestUpdate = currentTime;
        }

        if (currentTime - timeNearestUpdate > timeToUpdateDisplay)
        {
            UpdateDisplay();
            timeNearestUpdate = currentTime;
        }
    }

    private void UpdateDisplay()
    {
        var hour = GetHourFromCurrentTime();
        // Whole hours 5 through 19 count as day, so night runs from 20:00 (72000 s) to 04:59;
        // 19:30 is hour 19 and still takes the daylight path.
        if (hour > 19 || hour < 5)
        {
            UpdateToTextureNight();
        }
        else
        {
            UpdateTextureDaylight();
        }
    }

    private int GetHourFromCurrentTime()
    {
        return Mathf.FloorToInt(currentTime / 3600);
    }

    private void UpdateToTextureNight()
    {
        if (!isTextureNighting)
        {
            stockFarmMaterial.SetTexture("_MainTex", stockFarmNightTex);
            stockFarmMaterial.SetTexture("_EmissionMap", stockFarmNightTex);
            texFarmMaterial.SetTexture("_MainTex", texFarmNightTex);
            texFarmMaterial.SetFloat("_Cutoff", 0.75f);
            isTextureNighting = true;
        }

        stockFarmMaterial.SetColor("_EmissionColor", Color.white);
        texFarmMaterial.SetColor("_Color", Color.white);

        // Night reaches this branch only from 72000 s up, so lerp falls from 0.8 at 20:00 to 0 at
        // 24:00; for example, 79200 s gives 7200 / 18000 = 0.4.
        if (currentTime >= hour19Time)
        {
            float lerp = (maxTime - currentTime) / (hour5Time);
            stockFarmMaterial.SetColor("_Color", Color.Lerp(Color.white, Color.black, lerp));
        }
        else if (currentTime >= 0 && currentTime <= hour5Time) // 5h sáng
        {
            // Hours 0-4: lerp = t / 18000 climbs from 0 toward 1; for example, 9000 s (2:30) gives
            // 0.5.
            float lerp = currentTime/ (hour5Time);
            stockFarmMaterial.SetColor("_Color", Color.Lerp(Color.black, Color.white, lerp));
        }
    }

    private void UpdateTextureDaylight()
    {
        if (isTextureNighting)
        {
            stockFarmMaterial.SetTexture("_MainTex", stockFarmDaylightTex);
            stockFarmMaterial.SetTexture("_EmissionMap", stockFarmDaylightTex);
            texFarmMaterial.SetTexture("_MainTex", texFarmDaylightTex);
            texFarmMaterial.SetFloat("_Cutoff", 0);
            isTextureNighting = false;
        }
        stockFarmMaterial.SetColor("_Color", defaultColorDaylight);

        // 5 h to 7 h: lerp = (t - 18000) / 7200; for example, 6:00 (21600 s) gives 0.5, halfway
        // between the 5 h and 7 h colors.
        if (currentTime >= hour5Time && currentTime <= hour7Time) // from 5h to 7h sáng 
        {
            float lerp = (float)(currentTime - hour5Time) / 7200;
            stockFarmMaterial.SetColor("_EmissionColor", Color.Lerp(Color.black, stageNightToDaylight, lerp));
            texFarmMaterial.SetColor("_Color", Color.Lerp(hour_5_TexfarmColor, hour_7_TexfarmColor, lerp));
            farmGridMaterial.SetColor("_Color", Color.Lerp(hour_5_FarmGridColor, hour_7_FarmGridColor, lerp));
            pathRoadMaterial.SetColor("_Color", Color.Lerp(hour_5_RoadColor, hour_7_RoadColor, lerp));
        }
        else if (currentTime <= halfTime) //from 7h to 12h sáng
        {
            // 7 h to noon over 18000 s: 9:30 (34200 s) gives 0.5.
            float lerp = (float)(currentTime - hour7Time) / hour5Time;
            stockFarmMaterial.SetColor("_EmissionColor", Color.Lerp(stageNightToDaylight, Color.white, lerp));
            texFarmMaterial.SetColor("_Color", Color.Lerp(hour_7_TexfarmColor, Color.white, lerp));
            farmGridMaterial.SetColor("_Color", Color.Lerp(hour_7_FarmGridColor, Color.white, lerp));
            pathRoadMaterial.SetColor("_Color", Color.Lerp(hour_7_RoadColor, Color.white, lerp));
        }
        else if (currentTime > halfTime) // from 12h -> 5h ngày sau
        {
            // Noon to 19 h over 25200 s; past 19 h, up to 71999 s, lerp exceeds 1 and Color.Lerp
            // clamps it, so the 5 h colors hold.
            float lerp = (float)(currentTime - halfTime) / hour7Time;
            stockFarmMaterial.SetColor("_EmissionColor", Color.Lerp(Color.white, Color.black, lerp));
            texFarmMaterial.SetColor("_Color", Color.Lerp(Color.white, hour_5_TexfarmColor, lerp));
            farmGridMaterial.SetColor("_Color", Color.Lerp(Color.white, hour_5_FarmGridColor, lerp));
            pathRoadMaterial.SetColor("_Color", Color.Lerp(Color.white, hour_5_RoadColor, lerp));
        }

        UpdateListStockfarm();
    }

    private void UpdateListStockfarm()
    {
        foreach (GameObject go in listStockFarmUpdate) {
            Renderer ren = go.GetComponent<Renderer>();
            // Renderer.material returns that renderer's own material instance, so each listed
            // object takes a copy of the stock farm material's current textures and colors.
            ren.material.CopyPropertiesFromMaterial(stockFarmMaterial);
        }
    }
}
