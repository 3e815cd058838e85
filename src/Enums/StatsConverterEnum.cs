// Stat bar indexes in the order the grow report fills the bars.
public enum StatsConverterEnum
{
    speed = 0,
    stamina = 1,
    guts = 2,
    power = 3,
    gate = 4,
    temper = 5
}
