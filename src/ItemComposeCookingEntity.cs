/*
 * Data row for a cooking job, with an added time kept locally that CountdownTime subtracts from
 * process_time.
 */
using UnityEngine;
public class ItemComposeCookingEntity:DataRow
{
    public int cooking_id;
    public bool success;
    public int item_id;
    public int user_facility_id;
    public string img_url;
    public string title;
    public string description;
    public int amount;
    public int time;
    public bool finished;
    public int process_time;
    private float additionalTime;

    public float AdditionTime { 
        get {return additionalTime;}
        set {additionalTime = value;}
    }

    public int CountdownTime()
    {
        // Rounds down, e.g. process_time 60 and AdditionTime 12.5 give 47; it turns negative once
        // the added time passes process_time.
        return Mathf.FloorToInt(process_time - additionalTime);
    }
}
