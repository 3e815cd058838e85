/*
 * Shows a scrollable list of tournaments. Instance finds or builds the panel under "UI Root",
 * SetListTournament fills its grid with one TournamentInfoItemManager per entry, and Hide destroys
 * the panel. DataManager.isShowListTournament is set to true when the list is filled and to false
 * on Hide, so other code can tell whether the list is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListMoreTournamentManager : MonoBehaviour
{
    #region unity functions
    private static ListMoreTournamentManager instance;

    [SerializeField]
    private GameObject tournamentObj;
    [SerializeField]
    private UIScrollView scrollViewOfListTournament;
    [SerializeField]
    private UIGrid gridOfListTournament;

    [SerializeField]
    private GUIButton closeBtn;

    private List<TournamentTimeEntity> listTournamentData;

    /// <summary>
    /// Builds the panel lazily. Unity's overloaded null check treats a destroyed object as null, so
    /// after Hide the next access looks the panel up again or builds a new one from the prefab.
    /// </summary>
    public static ListMoreTournamentManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject tempObj = GameObject.Find("ListMoreTournament");

                if (tempObj == null)
                {
                    tempObj = Instantiate(ResourcesManager.Load("Prefabs/BattleRace/ListTournament")) as GameObject;
                    tempObj.name = "ListTournament";

                    //be child of ui root
                    tempObj.transform.parent = GameObject.Find("UI Root").transform;
                    // Position and scale are reset after reparenting, so the panel sits at the
                    // root's origin at its prefab size.
                    tempObj.transform.localPosition = Vector3.zero;
                    tempObj.transform.localScale = Vector3.one;
                }

                instance = tempObj.GetComponent<ListMoreTournamentManager>();
            }

            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        this.closeBtn.onClick = Hide;
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region public function
    public void SetListTournament(List<TournamentTimeEntity> pListTournamentData)
    {
        DataManager.isShowListTournament = true;
        listTournamentData = pListTournamentData;

        // Old items are destroyed first, so a second call replaces the list instead of adding to
        // it. An empty list leaves the grid empty, and a null list throws when Count is read.
        Utils.DestroyAllChilren(this.gridOfListTournament.transform);

        int listTournamentCount = listTournamentData.Count;
        if (listTournamentCount > 0)
        {
            for (int i = 0; i < listTournamentCount; i++)
            {
                GameObject tournamentInfoItemObj = GameObject.Instantiate(this.tournamentObj) as GameObject;
                tournamentInfoItemObj.name = "TournamentObj";
                tournamentInfoItemObj.transform.parent = this.gridOfListTournament.transform;
                tournamentInfoItemObj.transform.localScale = Vector3.one;
                tournamentInfoItemObj.transform.localPosition = Vector3.zero;
                // Each item chooses its own mode and display from its TournamentTimeEntity.
                TournamentInfoItemManager tournamentInfoItem = tournamentInfoItemObj.GetComponent<TournamentInfoItemManager>();
                tournamentInfoItem.SetTournamentData(listTournamentData[i]);
            }
        }

        // Lays the new children out in grid order; it runs even when no items were added.
        this.gridOfListTournament.Reposition();
    }

    public void Hide()
    {
        // The flag is cleared before the panel is destroyed.
        DataManager.isShowListTournament = false;
        if (this.gameObject != null) GameObject.Destroy(this.gameObject);
    }
    #endregion
}
