/// <summary>
/// Data row of training counts for a grow report: a total plus one counter for each training kind,
/// from normal and graze through gate, hill, pool and treadmill work.
/// </summary>
public class GrowReportAdditionalDataEntity : DataRow
{
    public int total_training;
    public int nomal_training;
    public int graze_training;
    public int turf_training;
    public int dirt_training;
    public int gate_training;
    public int hill_training;
    public int woodchip_training;
    public int polytrack_training;
    public int swimming_pool_training;
    public int treadmill_training;
    public int water_treadmill_training;
    public int forest_pass_training;
}
