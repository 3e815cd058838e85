/*
 * Narrows a list of horses by the selected filters in three stages: age, then growth type, then
 * favourite training. Filters of the same kind are combined as a union, and each matching horse is
 * added once. Each stage reads the previous stage's result, so different kinds are combined as an
 * intersection. A stage with no filters of its kind passes its input through unchanged. The final
 * list is left in listFilterAllHorse and, unless the caller asked only for the result, is handed
 * to ListCarryHorseManager.
 */
using System.Collections.Generic;
using UnityEngine;

//Class dùng để lọc danh sách ngựa sau khi qua filter
public class FilterListHorseManager : MonoBehaviour
{
    /// <summary>
    /// Ages in years that the age filters compare against. OVER_FIVE_YEARS_OLD is used as a lower
    /// bound; the other values are exact matches.
    /// </summary>
    private enum AGE_CONDITION_FILTER
    {
        TWO_YEARS_OLD = 2,
        THREE_YEARS_OLD = 3,
        FOUR_YEARS_OLD = 4,
        OVER_FIVE_YEARS_OLD = 5
    }

    /// <summary>
    /// GetListAfterFilter tells filter kinds apart by value: 0 to 3 are age, 4 to 7 are growth
    /// type, and the unnumbered training entries continue from 8.
    /// </summary>
    public enum FILTERTYPE
    {
        TWOYEARSOLD = 0,
        THREEYEARSOLD = 1,
        FOURYEARSOLD = 2,
        OVERFIVEYEARSOLD = 3,

        GROWTHTYPESOON = 4,
        GROWTHTYPENORMAL = 5,
        GROWTHTYPEBANSEI = 6,
        GROWTHTYPESUSTAINED = 7,

        TRAINING_TURF,
        TRAINING_DIRT,
        TRAINING_GATE,
        TRAINING_HILL,
        TRAINING_WOODCHIP,
        TRAINING_POLYTRACK,
        TRAINING_SWIMMING_POOL,
        TRAINING_OBSTACLE,
        TRAINING_HEATED_POOL,
        TRAINING_TREADMILL,
        TRAINING_WATER_TREADMILL,
        TRAINING_FOREST_PASS,
    }

    /// <summary>
    /// A growth-type filter matches a horse whose growth_type equals any value in its array; for
    /// example, a horse with growth_type 11 passes the soon filter and no other.
    /// </summary>
    private readonly int[] ARRAY_GROWTH_TYPE_SOON_INDEX = {1, 2, 3, 11, 14}; //Mảng chứa index của loại ngựa sinh trưởng sớm trong bản đồ từ điển GrowthType
    private readonly int[] ARRAY_GROWTH_TYPE_NORMAL_INDEX = {4, 6}; //Mảng chứa index của loại ngựa sinh trưởng đều trong bản đồ từ điển GrowthType 
    private readonly int[] ARRAY_GROWTH_TYPE_BANSEI_INDEX = {7, 8, 15}; //Mảng chứa index của loại ngựa sinh trưởng phàm trong bản đồ từ điển GrowthType 
    private readonly int[] ARRAY_GROWTH_TYPE_SUSTAINED_INDEX = {5, 12, 13, 16}; //Mảng chứa index của loại ngựa sinh trưởng muộn trong bản đồ từ điển GrowthType 

    /// <summary>
    /// Set in Start and again every time SetListAllHorseListFilter runs.
    /// </summary>
    public static FilterListHorseManager Instance;

    public List<HorseEntity> listFilterAllHorse = new List<HorseEntity>(); //Danh sách tổng hợp danh sách ngựa cuối cùng sau khi đi qua tất cả bộ lọc
    public List<HorseEntity> listFilterAgeHorse = new List<HorseEntity>(); //Danh sách ngựa qua bộ lọc tuổi
    public List<HorseEntity> listFilterGrowthTypeHorse = new List<HorseEntity>(); //Danh sách ngựa qua lọc loại sinh trưởng
    public List<HorseEntity> listFilterFavouriteTrainingHorse = new List<HorseEntity>(); //Danh sách ngựa qua lọc tập luyện yêu thích
    public List<HorseEntity> listAllHorse = new List<HorseEntity>(); // Danh sách tất cả ngựa cần lọc

    public List<FilterListHorseManager.FILTERTYPE> listFilter = new List<FILTERTYPE>(); //Danh sách bộ lọc
    /// <summary>
    /// When true, the result is only left in listFilterAllHorse and is not pushed to
    /// ListCarryHorseManager.
    /// </summary>
    private bool isOnlyShowNumberListHorseAfterFilter;

    private void Start()
    {
        Instance = this;
    }

    public void SetListAllHorseData(List<HorseEntity> pListAllHorse)
    {
        // Takes a copy, so later changes to the caller's list do not alter the horses being
        // filtered.
        listAllHorse = new List<HorseEntity>(pListAllHorse);
    }

    /// <summary>
    /// Stores the horses and filters without copying them, then runs the whole pipeline at once.
    /// When no filters apply, listFilterAllHorse ends up as the very list object that was passed
    /// in.
    /// </summary>
    public void SetListAllHorseListFilter(List<HorseEntity> pListAllHorse, List<FILTERTYPE> pListFilter, bool pIsOnlyShowNumberListHorseAfterFilter)
    {
        // Assigning Instance here as well keeps it set even if this runs before Start.
        Instance = this;
        listAllHorse = pListAllHorse;       
        listFilter = pListFilter;        
        isOnlyShowNumberListHorseAfterFilter = pIsOnlyShowNumberListHorseAfterFilter;

        // The result list starts empty because every age, growth or training match is appended
        // to it and only skipped when it is already present.
        listFilterAllHorse = new List<HorseEntity>();
        GetListAfterFilter();
    }

    /// <summary>
    /// The age stage appends to listFilterAllHorse without clearing it, so with age filters
    /// selected this expects that list to be empty first, as SetListAllHorseListFilter ensures.
    /// </summary>
    public void GetListAfterFilter()
    {
        List<FILTERTYPE> listAgeFilter = new List<FILTERTYPE>();
        List<FILTERTYPE> listGrowthTypeFilter = new List<FILTERTYPE>();
        List<FILTERTYPE> listTrainingFilter = new List<FILTERTYPE>();

        for (int i = 0; i < listFilter.Count; i++)
        {
            if (listFilter[i] == FILTERTYPE.TWOYEARSOLD ||
                listFilter[i] == FILTERTYPE.THREEYEARSOLD ||
                listFilter[i] == FILTERTYPE.FOURYEARSOLD ||
                listFilter[i] == FILTERTYPE.OVERFIVEYEARSOLD)
            {
                listAgeFilter.Add(listFilter[i]);
            }
            else if (listFilter[i] == FILTERTYPE.GROWTHTYPESOON ||
                     listFilter[i] == FILTERTYPE.GROWTHTYPENORMAL ||
                     listFilter[i] == FILTERTYPE.GROWTHTYPEBANSEI ||
                     listFilter[i] == FILTERTYPE.GROWTHTYPESUSTAINED)
            {
                listGrowthTypeFilter.Add(listFilter[i]);
            }
            else
            {
                // Any value that is neither age nor growth lands here. A value no training case
                // handles still makes the training stage start a new empty result, so the final
                // list comes out empty.
                listTrainingFilter.Add(listFilter[i]);
            }
        }
        AddHorseByFilter(listAgeFilter, listGrowthTypeFilter, listTrainingFilter);
    }

    /// <summary>
    /// The growth and training lists are only carried along so this stage can call the next one at
    /// its end.
    /// </summary>
    private void AddHorseByFilterAge(List<FILTERTYPE> pAgeFilterList, List<FILTERTYPE> pGrowthFilterList, List<FILTERTYPE> pTrainingFilterList)
    {
        // This is the same list object as listAllHorse, not a copy, and it is the input that
        // AddHorseWithIndex reads from.
        listFilterAgeHorse = listAllHorse;
        if (pAgeFilterList.Count > 0)
        {
            // Each age filter adds its matches to the shared result and skips horses already
            // added, so selecting two and three years old yields horses of either age.
            for (int i = 0; i < pAgeFilterList.Count; i++)
            {
                FILTERTYPE filter = pAgeFilterList[i];
                switch (filter)
                {
                    case FILTERTYPE.TWOYEARSOLD:
                        AddHorseWithFilterAgeCondition((int) AGE_CONDITION_FILTER.TWO_YEARS_OLD);
                        break;
                    case FILTERTYPE.THREEYEARSOLD:
                        AddHorseWithFilterAgeCondition((int) AGE_CONDITION_FILTER.THREE_YEARS_OLD);
                        break;
                    case FILTERTYPE.FOURYEARSOLD:
                        AddHorseWithFilterAgeCondition((int) AGE_CONDITION_FILTER.FOUR_YEARS_OLD);
                        break;
                    case FILTERTYPE.OVERFIVEYEARSOLD:
                        AddHorseWithFilterAgeCondition((int) AGE_CONDITION_FILTER.OVER_FIVE_YEARS_OLD);
                        break;
                }
            }
        }
        else 
        {
            // With no age filters, every horse goes on to the growth stage.
            listFilterAllHorse = listFilterAgeHorse;
        }
        AddHorseByFilterGrowthType(pGrowthFilterList, pTrainingFilterList);
    }

    private void AddHorseByFilterGrowthType(List<FILTERTYPE> pGrowthFilterList, List<FILTERTYPE> pTrainingFilterList)
    {
        // The growth stage takes the current result as its input and appends its matches to a new
        // result list.
        listFilterGrowthTypeHorse = listFilterAllHorse;
        if (pGrowthFilterList.Count > 0)
        {
            // A new list is needed because listFilterGrowthTypeHorse still refers to the previous
            // result, which the loop reads; appending to that object would change the input while
            // it is being scanned.
            listFilterAllHorse = new List<HorseEntity>();
            for (int i = 0; i < pGrowthFilterList.Count; i++)
            {
                FILTERTYPE filter = pGrowthFilterList[i];
                switch (filter)
                {
                    case FILTERTYPE.GROWTHTYPESOON:
                        AddHorseWithFilterGrowthType(ARRAY_GROWTH_TYPE_SOON_INDEX);
                        break;
                    case FILTERTYPE.GROWTHTYPENORMAL:
                        AddHorseWithFilterGrowthType(ARRAY_GROWTH_TYPE_NORMAL_INDEX);
                        break;
                    case FILTERTYPE.GROWTHTYPEBANSEI:
                        AddHorseWithFilterGrowthType(ARRAY_GROWTH_TYPE_BANSEI_INDEX);
                        break;
                    case FILTERTYPE.GROWTHTYPESUSTAINED:
                        AddHorseWithFilterGrowthType(ARRAY_GROWTH_TYPE_SUSTAINED_INDEX);
                        break;
                }
            }
        }
        else 
        {
            // With no growth filters, the previous result is kept as it is.
            listFilterAllHorse = listFilterGrowthTypeHorse;
        }
        AddHorseByFilterFavouriteTraining(pTrainingFilterList);
    }

    private void AddHorseByFilterFavouriteTraining(List<FILTERTYPE> pTrainingFilterList)
    {
        // Follows the growth stage's pattern: the previous result is kept as input, and a new
        // result is built from the matches of each training filter.
        listFilterFavouriteTrainingHorse = listFilterAllHorse;

        if (pTrainingFilterList.Count > 0)
        {
            listFilterAllHorse = new List<HorseEntity>();
            for (int i = 0; i < pTrainingFilterList.Count; i++)
            {
                FILTERTYPE filter = pTrainingFilterList[i];
                switch (filter)
                {
                    // Each training filter matches by exact string equality between a horse's
                    // favourite_training and the corresponding TextDefine label.
                    case FILTERTYPE.TRAINING_TURF:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_GRASS_TRACK);
                        break;
                    case FILTERTYPE.TRAINING_DIRT:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_DIRT_TRACK);
                        break;
                    case FILTERTYPE.TRAINING_GATE:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_GATE_TRACK);
                        break;
                    case FILTERTYPE.TRAINING_HILL:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_UPHILL_TRACK);
                        break;
                    case FILTERTYPE.TRAINING_WOODCHIP:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_WOODCHIP_TRACK);
                        break;
                    case FILTERTYPE.TRAINING_POLYTRACK:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_POLY_TRACK);
                        break;
                    case FILTERTYPE.TRAINING_SWIMMING_POOL:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_SWIMMING_POOL);
                        break;
                    case FILTERTYPE.TRAINING_OBSTACLE:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_OBSTACLE);
                        break;
                    case FILTERTYPE.TRAINING_HEATED_POOL:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_HEATED_POOL);
                        break;
                    case FILTERTYPE.TRAINING_TREADMILL:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_TREADMILL_TRACK);
                        break;
                    case FILTERTYPE.TRAINING_WATER_TREADMILL:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_WATER_TREADMILL_TRACK);
                        break;
                    case FILTERTYPE.TRAINING_FOREST_PASS:
                        AddHorseWithFilterFavouriteTraining(TextDefine.LABEL_TRAINING_FOREST_TRACK);
                        break;
                }
            }
        }
        else
        {
            listFilterAllHorse = listFilterFavouriteTrainingHorse;
        }

        // This runs only after all three stages, so ListCarryHorseManager receives only the final
        // combined list.
        if (!isOnlyShowNumberListHorseAfterFilter)
        {
            ListCarryHorseManager.Instance.SetListCarryHorseData(listFilterAllHorse);
        }
    }

    private void AddHorseByFilter(List<FILTERTYPE> ageFilterList, List<FILTERTYPE> growthFilterList, List<FILTERTYPE> trainingFilterList)
    {
        AddHorseByFilterAge(ageFilterList, growthFilterList, trainingFilterList);
    }

    /// <summary>
    /// The index is looked up in listFilterAgeHorse, so only the age stage uses it; the growth and
    /// training stages add the horse from their own lists.
    /// </summary>
    private void AddHorseWithIndex(int index)
    {
        if (!listFilterAllHorse.Contains(listFilterAgeHorse[index]))
        {
            listFilterAllHorse.Add(listFilterAgeHorse[index]);
        }
    }

    /// <summary>
    /// Adds a horse unless the list already holds it, judged by the list's default equality. This
    /// keeps a horse matched by two filters of one kind from appearing twice.
    /// </summary>
    private void AddHorseIfAbsent(HorseEntity pHorse)
    {
        if (!listFilterAllHorse.Contains(pHorse))
        {
            listFilterAllHorse.Add(pHorse);
        }
    }

    private void AddHorseWithFilterAgeCondition(int pAgeCondition)
    {
        for (int i = 0; i < listFilterAgeHorse.Count; i++)
        {
            // With condition 3, only horses whose year is exactly 3 pass; with condition 5, horses
            // aged 5, 6 or older all pass.
            if (pAgeCondition != (int) AGE_CONDITION_FILTER.OVER_FIVE_YEARS_OLD)
            {
                if (listFilterAgeHorse[i].ageEntities.year == pAgeCondition)
                {
                    AddHorseWithIndex(i);
                }
            }
            else
            {
                if (listFilterAgeHorse[i].ageEntities.year >= pAgeCondition)
                {
                    AddHorseWithIndex(i);
                }
            }
        }
    }

    private void AddHorseWithFilterGrowthType(int[] arrFilter)
    {
        // Each horse is tested against every value in the array, and AddHorseIfAbsent keeps it
        // from being added more than once.
        for (int i = 0; i < listFilterGrowthTypeHorse.Count; i++)
        {
            for (int j = 0; j < arrFilter.Length; j++)
            {
                if (listFilterGrowthTypeHorse[i].growth_type == arrFilter[j])
                {
                    AddHorseIfAbsent(listFilterGrowthTypeHorse[i]);
                }
            }
        }
    }

    private void AddHorseWithFilterFavouriteTraining(string pFavouriteTraining)
    {
        for (int i = 0; i < listFilterFavouriteTrainingHorse.Count; i++)
        {
            if (listFilterFavouriteTrainingHorse[i].favourite_training.Equals(pFavouriteTraining))
            {
                AddHorseIfAbsent(listFilterFavouriteTrainingHorse[i]);
            }
        }
    }
}
