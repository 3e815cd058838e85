/*
 * Horse view component that links back to its HorseBase, styles the back cloth from the selected
 * race's grade, and shows and tints an optional head marker.
 */
using UnityEngine;

public class HorseObject : HorseJockey
{
    public HorseBase horseScript;

    [SerializeField]
    private GameObject headPoint;

    public override void OnStart()
    {
        base.OnStart();
    }

    public override void UpdateBackCotton()
    {
        ApplyUpdateBackCottonInRace(DataManager.selectedRace.race_grade_name);
    }

    public void ShowHeadPoint(bool show, Color color)
    {
        if (headPoint != null)
        {
            headPoint.SetActive(show);
            headPoint.GetComponent<Renderer>().material.color = color;
        }
    }
}
