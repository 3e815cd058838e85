/*
 * Fills a grid with one item per partner horse. Existing children are reused, and any missing
 * items are instantiated from a prefab, placed one cell lower per index and, when they carry a
 * TweenPosition, slid in from the left one after another. An item is marked not favourite when its
 * favourite training id differs from the selected track. That track comes from the race chooser
 * when one is assigned, and from DataManager otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScriptTrainingPartnerManager : MonoBehaviour
{
    public UIGrid grid;
    [SerializeField]
    private Transform partnerPrefab;
    [SerializeField]
    private TrainingChooseRaceManager chooseRaceManager;

    public void GetListPartner(List<HorseEntity> partnerList)
    {
        // A null list leaves the grid untouched.
        if(partnerList != null)
        {
            int i = 0;
            for(; i < grid.transform.childCount; i++)
            {
                if(i < partnerList.Count)
                {
                    grid.GetChild(i).gameObject.SetActive(true);
                    grid.GetChild(i).GetComponent<ScriptPartnerHorseItemManager>().SetData(partnerList[i]);
                    CheckFavourite(partnerList, i);
                }
                else
                {
                    // Surplus children are destroyed. Unity defers Destroy to the end of the
                    // frame, so childCount does not drop while this loop runs.
                    Destroy(grid.GetChild(i).gameObject);
                }
            }
            
            // i continues from the old child count, so only the entries without an existing child
            // get a new item.
            for(; i < partnerList.Count; i++)
            {
                Transform rankPrefab = (Transform)Instantiate(partnerPrefab);
                rankPrefab.parent = grid.transform;
                rankPrefab.localScale = Vector3.one;
                rankPrefab.localPosition = new Vector3(0, -i * grid.cellHeight);
                rankPrefab.GetComponent<ScriptPartnerHorseItemManager>().SetData(partnerList[i]);
                rankPrefab.name = partnerList[i].horse_partner_id.ToString();
                TweenPosition tweenPos = rankPrefab.GetComponent<TweenPosition>();
                        
                if (tweenPos != null){
                    rankPrefab.localPosition = new Vector3(-500, -i * grid.cellHeight);
                    rankPrefab.GetComponent<TweenPosition>().from = new Vector3(-500, -i * grid.cellHeight); 
                    rankPrefab.GetComponent<TweenPosition>().to = new Vector3(0f, -i * grid.cellHeight);
                    rankPrefab.GetComponent<TweenPosition>().duration = 0.5f;
                    // Each new item waits 2 s plus 0.3 s per index and then slides in from x =
                    // -500 over 0.5 s; for example, the item at index 3 starts moving at 2.9 s.
                    rankPrefab.GetComponent<TweenPosition>().delay = 2 + i * 0.3f;
                    rankPrefab.GetComponent<TweenPosition>().enabled = true;
                }
                    
                CheckFavourite(partnerList, i);
            }
        }
    }
    
    private void CheckFavourite(List<HorseEntity> partnerList, int i)
    {
        if (chooseRaceManager != null)
        {
            if(partnerList[i].favourite_training_id != chooseRaceManager.GetSelectedTrackType())
            {
                grid.GetChild(i).GetComponent<ScriptPartnerHorseItemManager>().SetNotFavourite();
            }
        }
        else
        {
            if(partnerList[i].favourite_training_id != DataManager.TrainingTrack)
            {
                grid.GetChild(i).GetComponent<ScriptPartnerHorseItemManager>().SetNotFavourite();
            }
        }
    }
}
