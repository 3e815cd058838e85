/*
 * Groups one horse's entity with its race history, blood, real-horse history and a partner list
 * that starts empty.
 */
using System.Collections.Generic;

public class HorseDetailEntity : DataRow
{
    public HorseEntity horseData;

    public HorseRaceHistoryEntity horseRaceHistoryData;

    public List<HorsePartnerEntity> horsePartnerData = new List<HorsePartnerEntity>();

    public HorseBloodEntity horseBloodData;

    public RealHorseHistoryEntity realHorseHistoryData;
}
