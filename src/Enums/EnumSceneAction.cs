// Actions a scene runs on arrival (ScreenActionEntity); the name is stored as actionName.
public enum EnumSceneAction
{
    NONE,
    None = NONE,
    FARM_HOUSE_LEVEL_UP,
    FARM_HOUSE_DETAIL,
    FARM_SHOP_LIST,
    FARM_BUILDER
}
