/*
 * Endless (recycled) list of horse detail items. SetListCarryHorseData stores the list, resets the
 * info page and starts the list. The base class then calls AfterCreatedItem or AfterGetPool for
 * each item, and both fill it the same way. OnClickSwipe advances the info page on every child and
 * records the first child's page, so items created or reused later open on that page.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaResultItem : EndlessManager
{
    public static GachaResultItem Instance;

    [SerializeField]
    protected GameObject horseItemObject;

    [SerializeField]
    protected UIGrid gridOfListCarryHorse;
    private int onInfoNumber = 0;

    private List<HorseEntity> listHorse = new List<HorseEntity>();

    void Start()
    {
        Instance = this;
    }
    void Update()
    {

    }
    public void OnClickSwipe()
    {
        for (int i = 0; i < gridOfListCarryHorse.transform.childCount; i++)
        {
            if (gridOfListCarryHorse.GetChild(i) != null)
            {
                if (gridOfListCarryHorse.GetChild(i).GetComponent<HorseInfoItemManager>() != null)
                {
                    gridOfListCarryHorse.GetChild(i).GetComponent<HorseInfoItemManager>().OnSwipeInfoButtonPress();
                }
            }
        }
        // Expects at least one child; the first item's page is taken as the shared one.
        onInfoNumber = gridOfListCarryHorse.GetChild(0).GetComponent<HorseInfoItemManager>().onInfoNumber;
    }

    public void SetListCarryHorseData(List<HorseEntity> listHorse)
    {
        onInfoNumber = 0;
        this.listHorse = listHorse;
        EndlessStart();
    }
    protected override void AfterCreatedItem(int i, GameObject obj)
    {
        obj.name = "HorseDetail";
        HorseInfoItemManager itemManager = obj.GetComponent<HorseInfoItemManager>();
        // Every displayed horse is marked BLOOD_RETIRE in the list itself. An origin horse that
        // has a combination result displays that result instead.
        listHorse[i].Type = Define.HORSE_TYPE.BLOOD_RETIRE;
        if (listHorse[i].IsOriginHorse && listHorse[i].horse_after_combination != null)
        {
            listHorse[i].horse_after_combination.Type = Define.HORSE_TYPE.BLOOD_RETIRE;
            itemManager.SetHorseData(listHorse[i].horse_after_combination);
        }
        else
        {
            itemManager.SetHorseData(listHorse[i]);
        }
        itemManager.SwipeInfoByIndexImmediate(onInfoNumber);
    }
    protected override void AfterGetPool(int index, GameObject obj)
    {
        AfterCreatedItem(index, obj);
    }
    protected override GameObject ProviderItem(int index)
    {
        return horseItemObject;
    }
    protected override int TotalItem
    {
        get { return listHorse.Count; }
    }
}
