/*
 * Data row for a breeding prediction: candidate horses, predicted experience entries, a total
 * count and a cache key.
 */
using System.Collections.Generic;

public class HorsePredictBreedEntity : DataRow
{
    public int list_total_count;
    public string cache_key;

    public List<HorseEntity> listHorse = new List<HorseEntity>();

    public List<PredictExpMating> listPredictExp = new List<PredictExpMating>();
}
