/*
 * Data row for a mating result: message, pattern list, special mating data, theory text and
 * entries, and a horse, all created non-null.
 */
using System.Collections.Generic;

public class MatingEntity: DataRow
{
    public string msg;
    public List<EvalutionMating> patternEntities = new List<EvalutionMating>();
    public SpcecialMating spceialMating = new SpcecialMating();
    public string theory;
    public List<TheoryEntity> theoryEntity = new List<TheoryEntity>();
    
    public HorseEntity horseEntity = new HorseEntity();
    
    public string GetMatingEvaluation()
    {
        // Reads the text through spceialMating, so it throws if that field has been set to null.
        return spceialMating.mating_evaluation;
    }
}
