/*
 * Mating simulation data row with the same fields as MatingEntity plus card gacha info and the
 * user's horse, all created non-null.
 */
using System.Collections.Generic;

public class SimulationMatingEntity : DataRow
{
    public string msg;
    public List<EvalutionMating> patternEntities = new List<EvalutionMating>();
    public SpcecialMating spceialMating = new SpcecialMating();
    public string theory;
    public List<TheoryEntity> theoryEntity = new List<TheoryEntity>();
    public HorseEntity horseEntity = new HorseEntity();
    public CardGachaInfo cardGachaInfo = new CardGachaInfo();
    public HorseEntity userHorseEntity = new HorseEntity();

    public string GetMatingEvaluation()
    {
        // Returns spceialMating.mating_evaluation directly, so it throws if spceialMating is set
        // to null.
        return spceialMating.mating_evaluation;
    }
}
