// Screens with their own sort/filter options; the lower-cased name is sent as sort_filter_options' param1.
public enum EnumSortFilterScene
{
    None,
    NONE = None,
    Brood_Horse_List,
    Foal_Horse_List,
    Foal_Horse_Stable_List,
    Sale_Horse_List,
    Sale_Foal_Horse_List,
    Breeding_Count_Up_Base,
    Breeding_Count_Up_Material,
    Rarity_Up_Base,
    Rarity_Up_Material,
    MATING_SELECT_BREED,
    MATING_SELECT_STUD,
    HorsePartnerList,
    HorsePartnerListFriend,
    Present,
    PresentHistory,
    BATTLE_RACE_REGISTER,
    BATTLE_RACE_VIEW,
    OFFICIAL_RACE_FOR_REGISTRATION,
    OFFICIAL_RACE_FOR_VIEW
}
