/*
 * Drives the race progress bar and the split-time labels during play. While playing, Update adds
 * to the elapsed time and works out the distance covered. It fills the first labels every 200 m
 * from recorded lap times, or from the measured split, and fills the last labels by distance
 * remaining near the finish. Each label is written once while it is still empty, and Clear empties
 * them for the next race. The other methods toggle, tween and lay out the radar in response to
 * RaceInfoInGamePlayManager and the menu.
 */
using UnityEngine;

public class RadaManager : MonoBehaviour
{
    public static RadaManager Instance;

    [SerializeField]
    private UIScrollBar scrollBar;
    [SerializeField]
    private UILabelCustom[] passTime;
    [SerializeField]
    private GameObject horseAvatar;

    /// <summary>
    /// Parent of the first split label, used to show or hide every label together.
    /// </summary>
    public GameObject LapseObject { get { return passTime[0].transform.parent.gameObject; } }

    /// <summary>
    /// timeCount is the time spent playing; preTime is when the last split was written, so
    /// timeCount - preTime is the current split.
    /// </summary>
    private float timeCount = 0;
    private float preTime = 0;
    private Camera uiCam;

    private int distance_to_show_lapse = 200;
    private Vector3 horsePosPortrait = Vector3.zero;
    private Vector3 horsePosLanscape = new Vector3(0f, -20f, 0);

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        uiCam = transform.root.GetComponentInChildren<Camera>();

        UsePortraitLayout(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (GamePlay.Instance.CurrentState == GameState.Playing)
        {
            timeCount += Time.deltaTime;

            int distanced = DataManager.raceDistance - (int)GamePlay.Instance.GetDistanceRemain();

            // Example: 450 m covered gives 450 / 200 - 1 = 1, the second label. Under 200 m gives
            // -1 and falls to the else branch.
            int index = (distanced / distance_to_show_lapse) - 1;
            if (index >= 0 && index < 5)
            {
                if (passTime[index].text == string.Empty)
                {
                    // Uses the recorded lap time, stored in tenths and divided by 10, when one
                    // exists for this index; otherwise it uses the measured split.
                    passTime[index].SetValue(GameModel.Instance.listLapTime != null && index < GameModel.Instance.listLapTime.Count ? GameModel.Instance.listLapTime[index].lap / 10f : timeCount - preTime, ".");
                    preTime = timeCount;
                }
            }
            else
            {
                // Remaining distance in 200 m blocks, rounded up. For a 1600 m race with 1500 m
                // covered, (100 + 199) / 200 = 1, so label Length-2 is filled; at the finish the
                // index is 0, the last label.
                index = (DataManager.raceDistance - distanced + distance_to_show_lapse - 1) / distance_to_show_lapse;
                if (index >= 0 && index <= 3 && passTime[passTime.Length - 1 - index].text == string.Empty)
                {
                    // Rounded to one decimal; "##.#" drops a leading zero, so 0.5 shows as ".5".
                    passTime[passTime.Length - 1 - index].text = System.Math.Round(timeCount - preTime, 1).ToString("##.#");
                    preTime = timeCount;
                }
            }
        }

        if(MenuGamePlayManager.Instance.ShowMap)
        {
            // Fraction covered: 400 m left of 1600 gives 0.75.
            scrollBar.barSize = 1 - GamePlay.Instance.GetDistanceRemain() / DataManager.raceDistance;
        }
    }

    public void ShowMap(bool show)
    {
        MenuGamePlayManager.Instance.ShowMap = show;

        scrollBar.gameObject.SetActive(MenuGamePlayManager.Instance.ShowMap);
        LapseObject.SetActive(show);
    }

    public void AdjustPosition(bool increase, float val)
    {
        // val is a share of the screen height, so the result is in the same units as the UI
        // camera's screen size.
        float offsetY = val * Utils.GetSizeOfScreen(uiCam).y;

        // true moves the radar down, false moves it back up.
        if (increase)
        {
            iTween.MoveTo(gameObject,
                iTween.Hash("position", new Vector3(0, transform.localPosition.y - offsetY, 0),
                "time", 1f * Time.timeScale,
                "islocal", true));
        }
        else
        {
            iTween.MoveTo(gameObject,
                iTween.Hash("position", new Vector3(0, transform.localPosition.y + offsetY, 0),
                "time", 1f * Time.timeScale,
                "islocal", true));
        }
    }

    public void UsePortraitLayout(bool portrait)
    {
        // In landscape the radar is scaled up by the main camera's aspect ratio.
        transform.localScale = new Vector3(1, 1, 1) * (portrait ? 1f : Camera.main.aspect);
        // Centred horizontally at 96.5% of the screen height.
        Vector3 newPos = uiCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height * 0.965f, 0));
        transform.position = newPos;

        if (!portrait)
        {
            //white point. (default position)
            horseAvatar.transform.localPosition = horsePosLanscape;
        }
        else
        {
            //horse icon. (default position)
            horseAvatar.transform.localPosition = horsePosPortrait;
        }
        // The bar sits 40 units below the avatar, and the split labels sit 20 units below the bar.
        scrollBar.transform.localPosition = horseAvatar.transform.localPosition - new Vector3(0, 40, 0);
        LapseObject.transform.localPosition = scrollBar.transform.localPosition - new Vector3(0, 20, 0);
    }

    public void Clear()
    {
        timeCount = 0f;
        preTime = 0f;

        scrollBar.value = 0f;

        for (int i = 0; i < passTime.Length; i++)
        {
            passTime[i].Clear();
        }
    }
}
