/*
 * Builds the race detail view: it hides four objects of the previous list screen, fills the race
 * header through RaceInfoManager, and adds one row per registered horse to a grid. Back reverses
 * the hiding, clears the rows and deactivates this object. The register button does the same and
 * then hands the stored race to RaceRegisterManager.
 */
using UnityEngine;
public class DetailManager : MonoBehaviour
{
    [SerializeField]
    private GameObject
    raceInfoObj;                            //レース情報（レース名とか）Transform
    [SerializeField]
    private UIGrid
    gridHorseList;                        //出走馬テーブルView
    [SerializeField]
    private GameObject backButton;                          //戻るボタン
    private RaceEntity raceEntryData;                       //エントリーレースデータ
    [SerializeField]
    private GameObject preListRaceObject;                        //前画面(ListRace)
    [SerializeField]
    private GameObject preButtonObject;                          //前画面(ListRace)ボタン
    [SerializeField]
    private GameObject preUserInfoObject;                        //前画面(ListRace)ユーザーインフォ
    [SerializeField]
    private GameObject preInfoPanelObject;                       //前画面(ListRace)レース場のインフォ
    [SerializeField]
    private GameObject prefabRaceDetailHorse;               //ひとりの馬
    private bool isOnRaceRegisterWindow; //レース登録ダイアログを開く

    //出走登録させる馬リストを作る
    public void CreateHorseList( RaceEntity raceData , bool isOnRaceRegisterWindow )
    {
        this.isOnRaceRegisterWindow = isOnRaceRegisterWindow;
        raceEntryData = raceData;       //レース情報Dataを一応入れとくか
        /////////レース名周りのデータを入れる/////////
        preListRaceObject.SetActive(false);
        preButtonObject.SetActive(false);
        preUserInfoObject.SetActive(false);
        preInfoPanelObject.SetActive(false);
        RaceInfoManager raceInfo = raceInfoObj.GetComponent<RaceInfoManager>();
        raceInfo.SetRaceInfo(raceData);
        ////////出走する馬情報を作る///////

        for (int i = 0 ; i < raceData.listHorseRegisterRace.Count ; i++){
            // Each call appends a new row under the grid; the zero-based index i is passed on to
            // choose the row's background shade.
            GameObject raceDetailHorseInstance  = NGUITools.AddChild(gridHorseList.gameObject , prefabRaceDetailHorse);
            RaceDetailHorseManager raceDetailHorse = raceDetailHorseInstance.GetComponent<RaceDetailHorseManager>();
            //枠番をいれる!
            raceDetailHorse.SetHorseData(raceData.listHorseRegisterRace[i], i );
        }
        // Asks the grid to lay out the new rows on its next update.
        gridHorseList.repositionNow = true; 
    }

    //戻るボタン
    public void OnClickBackButton()
    {
        preListRaceObject.SetActive(true);
        preButtonObject.SetActive(true);
        preUserInfoObject.SetActive(true);
        preInfoPanelObject.SetActive(true);
        Utils.DestroyAllChilren(gridHorseList.transform);// テーブルViewの子が毎回増えるので、ここでテーブルViewの子を削除
        gameObject.SetActive(false);
    }

    //出走登録ボタン
    public void OnClickRegistButton()
    {
        // Going back first restores the list screen and clears the rows; raceEntryData is still
        // kept for the jockey request that follows.
        OnClickBackButton(); 
        RaceRegisterManager.Instance.GetJockeyData(raceEntryData);
    }
}
