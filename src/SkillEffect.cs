/*
 * Plays the list of used skills one label at a time. Start publishes the instance, then Show
 * creates a SkillItem for each entry in DataManager.listSkillUsed. Each SkillItem adds itself to
 * skill, which is why Instance is set first. Update ticks once a second and starts OnMove, which
 * lights the next label and clears it 1.5 s later. Once the tick count passes the number of
 * skills, OnMove hides the panel and turns the camera blur off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillEffect : MonoBehaviour
{
    public static SkillEffect Instance;

    [SerializeField]
    private Transform skillObject;
    [SerializeField]
    private UIGrid grid;
    public List<GameObject> skill = new List<GameObject>();

    /// <summary>
    /// currentIndex is the last label lit. index2 counts ticks and is not reset in Start.
    /// </summary>
    private int currentIndex = -1;
    private float timeCount = 0f;
    private int index2;

    public void ShowSkill()
    {
        skillObject.gameObject.SetActive(true);
    }

    void Start()
    {
        Instance = this;
        Show();
        timeCount = 0f;
        currentIndex = -1;
    }

    public void Show()
    {
        skill.Clear();
        for (int i = 0; i < DataManager.listSkillUsed.Count; i++)
        {
            SkillItem.CreateSkillItem(grid.transform, DataManager.listSkillUsed[i]);
            grid.repositionNow = true;
            Color c = new Color();
            c.r = 0f;
            c.g = 0f;
            c.b = 0f;
            c.a = 0f;
            // skill[i] is the item just created, because each CreateSkillItem call appends exactly
            // one entry. Every label starts fully transparent.
            skill[i].GetComponentInChildren<UILabel>().color = c;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (skill.Count > 0)
        {
            timeCount -= Time.deltaTime;
            // timeCount starts at 0, so the first tick fires on the first frame that has skills.
            if (timeCount <= 0f)
            {
                index2++;
                timeCount = 1f;
                StartCoroutine(OnMove(currentIndex));
            }
        }
    }

    IEnumerator OnMove(int index)
    {
        // With 2 skills: tick 1 (index2 1) lights skill[0], tick 2 lights skill[1], and tick 3
        // finds 3 > 2 and hides the panel. Ticks are 1 s apart but each label stays lit for 1.5 s,
        // so consecutive labels overlap briefly.
        if (index2 <= skill.Count)
        {
            int nextIndex = index + 1;
            // Each call restarts a slow 15 s move of the panel toward local (0, 20, 0).
            iTween.MoveTo(skillObject.gameObject, iTween.Hash("position", new Vector3(0f, 20f, 0f), "time", 15f, "islocal", true));
            currentIndex = nextIndex;
            skill[nextIndex].GetComponentInChildren<UILabel>().color = new Color(1f, 1f, 1f, 1f);
            yield return new WaitForSeconds(1.5f);
            if (nextIndex >= 0)
            {
                Color gameObjectColor = new Color();
                gameObjectColor.r = 0f;
                gameObjectColor.g = 0f;
                gameObjectColor.b = 0f;
                gameObjectColor.a = 0f;
                skill[nextIndex].GetComponentInChildren<UILabel>().color = gameObjectColor;
            }
        }
        else
        {
            skillObject.gameObject.SetActive(false);
            ScriptCameraPopup.Instance.BlurOff();
        }
    }
}
