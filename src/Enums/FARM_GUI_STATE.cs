// Farm screen states; the value indexes HomeGUIManager's popup list (states past it show no popup).
public enum FARM_GUI_STATE
{
    None = -1,
    Home,
    Farm,
    HouseGroup,
    HouseList,
    DetailShopHouse,
    ConfirmPanel,
    UserHouseDetail,
    UserHouseLevelUp,
    UserFinish,
    BuyBuilerInfo,
    ViewFarmFriend,
    RemoveBlock,
    ItemComposeList,
    ItemComposeConfirm,
    HouseDetail,
    HouseNextInfo
}
