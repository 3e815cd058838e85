/*
 * Shows one week header in a race list. SetData stores the week, month, weather and current-week
 * values, builds the remaining-weeks note, and then calls Display to fill the labels and weather
 * icon.
 */
using UnityEngine;

public class WeekTitleInListRaceManager : GUIButton {
    [SerializeField]
    private UILabel lblWeekTitle;
    [SerializeField]
    private UILabel lblMonthTitle;
    [SerializeField]
    private GameObject weatherObject;
    [SerializeField]
    private UISprite weatherIcon;
    [SerializeField]
    private UILabel lblRemainWeekLabel;
    protected string weatherName = string.Empty;
    protected int week;
    protected int month;
    protected int weather;
    protected bool isCurrentWeek = false;
    public int remainWeek = 0;
    private string remainWeekString = string.Empty;
    /// <summary>
    /// Indexed by the numeric weather from the int overload of SetData, so the valid values are 0
    /// to 4.
    /// </summary>
    readonly string[] WEATHER_KIND = new string[] {"icon_weather_fine", "icon_weather_cloud", "icon_weather_rain", "icon_weather_heavyrain", "icon_weather_snow"};

    void Start() {

    }

    public override void Display() {
        lblWeekTitle.text = week.ToString();
        lblMonthTitle.text = month.ToString();
        weatherObject.SetActive(false);
        weatherIcon.gameObject.SetActive(false);
        // The icon is shown only when weatherName is non-empty; the sprite itself comes from the
        // stored weather number.
        if (!string.IsNullOrEmpty(weatherName)) {
            weatherObject.SetActive(true);
            weatherIcon.gameObject.SetActive(true);
            weatherIcon.spriteName = WEATHER_KIND[weather];
            weatherIcon.MakePixelPerfect();
        }
    }

    public void SetData(int pWeek, int pMonth, int pWeather, string pWeatherName, bool pIsCurrentWeek) {
        week = pWeek;
        month = pMonth;
        weather = pWeather;
        weatherName = pWeatherName;
        isCurrentWeek = pIsCurrentWeek;
        SetRemainWeek();
        Display();
    }

    /// <summary>
    /// This overload leaves the weather field unchanged, so Display first picks a sprite from the
    /// previous number (0 by default) before the line below replaces it.
    /// </summary>
    public void SetData(int pWeek, int pMonth, string weather, string pWeatherName, bool pIsCurrentWeek) {
        week = pWeek;
        month = pMonth;
        isCurrentWeek = pIsCurrentWeek;
        weatherName = pWeatherName;
        SetRemainWeek();
        Display();
        // Names the sprite from the string, so "rain" gives icon_weather_rain. MakePixelPerfect is
        // not rerun after this change.
        weatherIcon.spriteName = "icon_weather_" + weather;
    }

    public void SetRemainWeek() {
        if (lblRemainWeekLabel) {
            // A non-zero remainWeek gives, for example, "（3" plus the later-week label and "）".
            // Zero gives nothing in the Stables, BeforeRace and RaceResultFinal scenes, and the
            // this-week label elsewhere. When the text is empty, the label keeps whatever it
            // showed before.
            if (remainWeek != 0) {
                remainWeekString = "（" + remainWeek.ToString() + TextDefine.LABEL_RACE_LATER_WEEK + "）";
            } else if (Application.loadedLevelName == "Stables" || Application.loadedLevelName == "BeforeRace" || Application.loadedLevelName == "RaceResultFinal") {
                remainWeekString = string.Empty;
            } else {
                remainWeekString = "（" + TextDefine.LABEL_RACE_THIS_WEEK + "）";
            }
            if (!string.Equals(remainWeekString, string.Empty)) {
                lblRemainWeekLabel.text = remainWeekString;
            }

        }
    }
}
