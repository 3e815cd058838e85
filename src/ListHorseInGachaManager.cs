/*
 * Shows a popup grid of gacha horses, one prefab instance per entity. The static Instance finds or
 * creates the panel object, Display opens it and builds the grid, and the back button's Hide
 * closes and destroys it. isShowing tracks whether the panel is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListHorseInGachaManager : MonoBehaviour {
    private const Int32 totalHorsePerPage = 20;
    private static ListHorseInGachaManager instance = null;
    public static ListHorseInGachaManager Instance
    {
        get
        {
            // Reuses an object named ListHorseInGachaManager, or else instantiates the prefab
            // under "UI Root" and gives it that name so later lookups find it. Hide destroys the
            // object, after which Unity's null check reports the cached reference as null, so the
            // next access builds a new one.
            if (instance == null)
            {
                GameObject managerObj = GameObject.Find("ListHorseInGachaManager");
                if (managerObj == null)
                {
                    managerObj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Gacha/ListHorseInGacha")) as GameObject;
                    managerObj.name = "ListHorseInGachaManager";
                    managerObj.transform.parent = GameObject.Find("UI Root").transform;
                    managerObj.transform.localPosition = Vector3.zero;
                    managerObj.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                instance = managerObj.GetComponent<ListHorseInGachaManager>();
            }
            return instance;
        }
    }

    public static bool isShowing = false;
    [SerializeField]
    private UIGrid gridOfListHorse;
    [SerializeField]
    private GUIButton backButton;

    protected int currentTab = 0;
    protected int maxTab = 0;

    /// <summary>
    /// Marks the panel shown, wires the back button to Hide, adds the panel to the popup camera and
    /// rebuilds the grid from the list.
    /// </summary>
    public void Display(List<HorseGachaEntity> listHorse)
    {
        isShowing = true;
        gameObject.SetActive(true);

        backButton.onClick = Hide;

        ScriptCameraPopup.Instance.AddToCamera(this.gameObject);

        InitHorse(listHorse);
    }

    private void InitHorse(List<HorseGachaEntity> listHorse)
    {
        // Old entries are removed first so repeated calls do not stack horses; one prefab instance
        // per entity is then added, and the grid is laid out once at the end.
        Utils.DestroyAllChilren(gridOfListHorse.transform);
        for (int i = 0; i < listHorse.Count; i++)
        {
            GameObject horseObj = GameObject.Instantiate(ResourcesManager.Load("Prefabs/Gacha/GachaHorseComponentObject")) as GameObject;
            horseObj.name = "GachaHorseComponentObject " + i;
            horseObj.transform.parent = gridOfListHorse.transform;
            horseObj.transform.localScale = new Vector3(1f, 1f, 1f);
            horseObj.transform.localPosition = Vector3.zero;
            GachaHorseComponentObjectManager managerObj = horseObj.GetComponent<GachaHorseComponentObjectManager>();
            managerObj.Display(listHorse[i]);
        }
        gridOfListHorse.Reposition();
    }
       
    private void Hide()
    {
        isShowing = false;
        gameObject.SetActive(false);

        ScriptCameraPopup.Instance.BlurOff();

        Destroy(gameObject);
    }
}
