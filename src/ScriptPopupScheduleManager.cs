/*
 * Shows a tournament schedule popup. Show activates it, registers a back-button handler and adds
 * it to the popup camera, then rebuilds the list, and closing removes the handler, hides it and
 * turns the blur off. SetData recreates one result item per round with its results removed, and it
 * shows only the final and semi rounds when the current tournament has no registered horses.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptPopupScheduleManager : MonoBehaviour {


    [SerializeField]
    private UIGrid gridObject;

    [SerializeField]
    private Transform prefabItem;

    [SerializeField]
    private GUIButton closeButton;

    [SerializeField]
    private UIScrollView scrollView;

    void Start () {
        closeButton.onClick = OnClickCloseButton;
    }

    public void OnClickCloseButton()
    {
        ScriptBackButtonManager.Remove("ScheduleTournament");
        Hide();
        ScriptCameraPopup.Instance.BlurOff();
    }
    public void Show(List<TournamentResultListEntity> listData)
    {
        gameObject.SetActive(true);
        ScriptBackButtonManager.AddBackFunction("ScheduleTournament", OnClickCloseButton);
        ScriptCameraPopup.Instance.AddToCamera(gameObject);
        SetData(listData);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetData(List<TournamentResultListEntity> listData)
    {
        // The names count down from 10000 + count and all have the same digit count, so alphabetic
        // sorting matches numeric order. For example, with 3 entries the first becomes item10003
        // and is placed last, so the grid lists the entries in reverse.
        int index = 10000 + listData.Count;
        Utils.DestroyAllChilren(gridObject.transform);
        // Shows every round when there is no current race info; otherwise only when at least one
        // horse is registered.
        bool isRegistered = true;

        if (DataManager.CurrentTournamentTime != null && DataManager.CurrentTournamentTime.raceInfo != null)
        {
            isRegistered = DataManager.CurrentTournamentTime.registeredHorses.Count > 0;
        }
        foreach (TournamentResultListEntity entity in listData)
        {
            if (
                !isRegistered
                && entity.RoundType != TournamentResultListEntity.ROUNDTYPE.Final
                && entity.RoundType != TournamentResultListEntity.ROUNDTYPE.Semi
               )
            {
                continue;
            }
            Transform item = Instantiate(prefabItem) as Transform;
            item.SetParent(gridObject.transform);
            item.localScale = Vector3.one;
            var script = item.GetComponent<ScriptTournamentResultItem>();
            script.SetData(entity,true);
            // Clears the result part so the item shows only the schedule.
            script.RemoveResult();
            script.name = "item" + index;
            index--;
        }
        // Repositions after all items exist, then scrolls back to the start.
        gridObject.sorting = UIGrid.Sorting.Alphabetic;
        gridObject.Reposition();
        scrollView.ResetPosition();
    }
}
