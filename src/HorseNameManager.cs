/*
 * Shows a name label above each horse. Start clones the template label once per horse in
 * GameModel's list. Update, once the game state has reached Playing and names are switched on,
 * projects a point 4 units above each horse to screen space and then into the UI camera's world,
 * and eases the label toward it.
 */
using UnityEngine;

public class HorseNameManager : MonoBehaviour
{
    public static HorseNameManager Instance;
    [SerializeField]
    private Camera camUI;

    [SerializeField]
    UILabel firstChild;

    UILabel[] horseNames;

    private void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // listHorse must hold at least one horse, because the template label fills slot 0.
        horseNames = new UILabel[GameModel.Instance.listHorse.Count];
        horseNames[0] = firstChild;
        horseNames[0].text = GameModel.Instance.listHorse[0].name;

        for (int i = 1; i < horseNames.Length; i++)
        {
            GameObject clone = GameObject.Instantiate(firstChild.gameObject) as GameObject;
            horseNames[i] = clone.GetComponent<UILabel>();
            horseNames[i].fontSize = firstChild.fontSize;
            horseNames[i].text = GameModel.Instance.listHorse[i].name;
            // Clones start far off-screen at (1000, 1000) and are brought into place by Update.
            horseNames[i].transform.position = new Vector3(1000, 1000, 0);
            clone.transform.parent = this.transform;
            clone.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GamePlay.Instance.CurrentState < GameState.Playing)
            return;

        if (MenuGamePlayManager.Instance.ShowHorseName)
        {
            for (int i = 0; i < horseNames.Length; i++)
            {
                // Label i follows horse number i + 1, since GetHorseByNumber is called with
                // numbers starting at 1.
                Vector3 healthBarPos = Camera.main.WorldToScreenPoint(GameBase.Instance.GetHorseByNumber(i + 1).Position + new Vector3(0, 4, 0));
                if (camUI != null)
                {
                    healthBarPos = camUI.ScreenToWorldPoint(new Vector3(healthBarPos.x, healthBarPos.y, 0));
                    // Gaps of 0.025 or less are left alone. Otherwise the label covers deltaTime ×
                    // 5 of the remaining gap per frame: at 60 fps that is about 8 %.
                    if (Vector3.Distance(horseNames[i].transform.position, healthBarPos) > 0.025f)
                        horseNames[i].transform.position = Vector3.Lerp(horseNames[i].transform.position, healthBarPos, Time.deltaTime * 5f);
                }
            }
        }
    }

    /// <summary>
    /// Stores the flag Update reads and also shows or hides the whole label group.
    /// </summary>
    public void Enable(bool value)
    {
        MenuGamePlayManager.Instance.ShowHorseName = value;
        this.gameObject.SetActive(value);
    }
}
