/*
 * Fills a race result board from the race selected in DataManager and the finish list in
 * GameModel, then hides the result parts until ShowResult(true) is called. Awake publishes the
 * component through the static Instance and fills the character table. UpdateResult writes every
 * label it has data for and ends by calling ShowResult(false), so the board is filled while hidden
 * and shown in a separate step. The track, race number and ground parts are outside ShowResult and
 * stay as UpdateResult leaves them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoalInfo : MonoBehaviour
{
    public static GoalInfo Instance;
    public GameObject eboard;
    public RenderTexture renderTexture;
    [SerializeField]
    private TextMesh track;
    [SerializeField]
    private IText txtAbove1;
    [SerializeField]
    private IText txtAbove2;
    [SerializeField]
    private IText txtAbove3;
    [SerializeField]
    private IText txtAbove4;
    [SerializeField]
    private IText txtGround1;
    [SerializeField]
    private IText txtGround2;
    [SerializeField]
    private IText txtRank1;
    [SerializeField]
    private IText txtRank2;
    [SerializeField]
    private IText txtRank3;
    [SerializeField]
    private IText txtRank4;
    [SerializeField]
    private IText txtRank5;
    [SerializeField]
    private IText txtLast3f;
    [SerializeField]
    private IText txtLast4f;
    [SerializeField]
    private IText txtTotalTime;
    [SerializeField]
    private IText race_no;
    [SerializeField]
    private SpriteRenderer rank_fixed;
    [SerializeField]
    private GameObject turf_tex;
    [SerializeField]
    private GameObject dirt_tex;

    /// <summary>
    /// Initialized when the component is constructed, so GameModel.Instance must already exist by
    /// then; a later replacement of GameModel.Instance is not seen here.
    /// </summary>
    private GameModel gameModel = GameModel.Instance;
    public Dictionary<string, int> dic = new Dictionary<string, int>();

    public IFont ifont;

    private void Awake()
    {
        Instance = this;
        // Thirteen single characters mapped to consecutive values 12 through 24; Add throws on a
        // repeated key, so each character may appear only once.
        dic.Add("大", 12);
        dic.Add("良", 13);
        dic.Add("不", 14);
        dic.Add("重", 15);
        dic.Add("稍", 16);
        dic.Add("差", 17);
        dic.Add("ア", 18);
        dic.Add("タ", 19);
        dic.Add("マ", 20);
        dic.Add("ハ", 21);
        dic.Add("ナ", 22);
        dic.Add("ク", 23);
        dic.Add("ビ", 24);
    }

    void Start()
	{
        
	}

    void Update()
    {
    }

    public void UpdateResult()
    {
        if (DataManager.selectedRace != null)
        {
            if (DataManager.selectedRace.World == 0)
            {
                string text = DataManager.selectedRace.track;
                // Puts the first character on its own line above the rest, so "ABC" becomes
                // "A\nBC"; the track string needs at least one character or Substring throws.
                text = text.Substring(0, 1) + "\n" + text.Substring(1);
                track.text = text;
            }
            else
            {
                // For any other world the track label is cleared and its object hidden.
                track.text = string.Empty;
                track.gameObject.SetActive(false);
            }

            race_no.text = DataManager.selectedRace.race_no.ToString();
        }

        // Each count check guards one index, so a short list fills only the leading rank labels
        // and the rest keep their earlier text.
        if (gameModel.listGoalInfo.Count > 0)
        {
            txtRank1.text = gameModel.listGoalInfo[0].gate_no.ToString();
        }

        if (gameModel.listGoalInfo.Count > 1)
        {
            txtRank2.text = gameModel.listGoalInfo[1].gate_no.ToString();
            // Above label n takes prev_goal_sa from the horse in place n+1, so the first-place
            // entry supplies no above text.
            txtAbove1.text = gameModel.listGoalInfo[1].prev_goal_sa;
        }

        if (gameModel.listGoalInfo.Count > 2)
        {
            txtRank3.text = gameModel.listGoalInfo[2].gate_no.ToString();
            txtAbove2.text = gameModel.listGoalInfo[2].prev_goal_sa;
        }

        if (gameModel.listGoalInfo.Count > 3)
        {
            txtRank4.text = gameModel.listGoalInfo[3].gate_no.ToString();
            txtAbove3.text = gameModel.listGoalInfo[3].prev_goal_sa;
        }

        if (gameModel.listGoalInfo.Count > 4)
        {
            txtRank5.text = gameModel.listGoalInfo[4].gate_no.ToString();
            txtAbove4.text = gameModel.listGoalInfo[4].prev_goal_sa;
        }

        // Treats the value as tenths: for an integer 345 this gives "34" and "5", shown as "34.5".
        txtLast3f.text = (DataManager.last3f /10).ToString() + "." + (DataManager.last3f % 10).ToString();
        txtLast4f.text = (DataManager.last4f / 10).ToString() + "." + (DataManager.last4f % 10).ToString();

        // Total time comes from the first horse with goal_rank 1; if there is none, the label
        // keeps its previous text.
        HorseResultData _horse = gameModel.listHorse.Find(o => o.goal_rank == 1);
        if (_horse != null)
        {
            txtTotalTime.text = _horse.goal_time;
        }

        // The ground texts and textures are set only when a race is selected.
        if (DataManager.selectedRace != null)
        {
            txtGround1.text = DataManager.selectedRace.print_ground_image;
            txtGround2.text = DataManager.selectedRace.print_dirt_ground_image;

            turf_tex.SetActive(!string.IsNullOrEmpty(DataManager.selectedRace.print_ground_image));
            dirt_tex.SetActive(!string.IsNullOrEmpty(DataManager.selectedRace.print_dirt_ground_image));
        }

        ShowResult(false);
    }

    /// <summary>
    /// Toggles only the rank, gap, split, total time and rank_fixed parts; the track, race number
    /// and ground items are not touched.
    /// </summary>
    public void ShowResult(bool show)
    {
        txtRank1.gameObject.SetActive(show);
        txtRank2.gameObject.SetActive(show);
        txtRank3.gameObject.SetActive(show);
        txtRank4.gameObject.SetActive(show);
        txtRank5.gameObject.SetActive(show);

        txtAbove1.gameObject.SetActive(show);
        txtAbove2.gameObject.SetActive(show);
        txtAbove3.gameObject.SetActive(show);
        txtAbove4.gameObject.SetActive(show);

        txtLast3f.gameObject.SetActive(show);
        txtLast4f.gameObject.SetActive(show);

        txtTotalTime.gameObject.SetActive(show);

        rank_fixed.gameObject.SetActive(show);

    }
}
