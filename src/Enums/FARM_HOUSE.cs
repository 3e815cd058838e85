// Farm facility types as FACILITY_TYPE numbers them.
public enum FARM_HOUSE
{
    CHAMBER = FACILITY_TYPE.TYPE_CHAMBER_HORSE
}
