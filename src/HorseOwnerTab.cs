/*
 * Shows another user's owner profile. ShowProfile sends two independent requests, one for the
 * profile and one for race analysis, and neither callback uses the other's results. The profile
 * callback fills the labels and maps the crown position code to text. It also dresses the jockey
 * model through its two materials (index 1 takes the clothes decal, index 0 the hands decal, and
 * each gets base and pattern colours) and stores the user as DataManager.friendSelected.
 * ShowHistory clears the race panel before its request, and its callback passes each returned
 * entry to that panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorseOwnerTab : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 2 mirror the crown_position codes that GetMyProfiles turns into position text.
    /// </summary>
    public enum PorsitionType
    {
        NONE = 0,
        BEFORE = 1,
        AFTER = 2
    }

    /// <summary>
    /// Only the first member is numbered, so the others follow it: FCOLOR is 2, ARM_BGCOLOR is 3
    /// and BGCOLOR is 4.
    /// </summary>
    public enum ShirtJockey
    {
        ARM_FCOLOR = 1,
        FCOLOR,
        ARM_BGCOLOR,
        BGCOLOR
    }

    [SerializeField]
    private UILabel lblName;

    [SerializeField]
    private UILabel lblLevel;

    [SerializeField]
    private UILabel lblFriend;

    [SerializeField]
    private UILabel lblcrowName;

    [SerializeField]
    private UILabel lbluserId;

    [SerializeField]
    private UILabel lblFarmName;

    [SerializeField]
    private UILabel lblTrophyCount;

    [SerializeField]
    private SkinnedMeshRenderer jockey;

    [SerializeField]
    private TotalRaceLife totalRace;

    /// <summary>
    /// Holds the last profile returned without error; only GetMyProfiles assigns it.
    /// </summary>
    private UserEntity userEntity;
    /// <summary>
    /// If crown_position is outside 0 to 2, none of the three assignments runs and the text from an
    /// earlier profile (or null) is kept.
    /// </summary>
    private string crowPosition;
    /// <summary>
    /// Set to true by the first successful profile response and never set back to false in this
    /// class.
    /// </summary>
    public bool isRequest = false;
    private List<UserEntity> listHistory = new List<UserEntity>();

    private void Start()
    {
    }

    /// <summary>
    /// The profile and the history are requested separately, so either part can be filled while the
    /// other is still missing or has failed.
    /// </summary>
    public void ShowProfile(int userId)
    {
        DisplayInfo(userId);
        ShowHistory(userId);
    }

    private void Update()
    {
    }

    private void DisplayInfo(int userId)
    {
        ModuleHandler.API.User.GetMyProfile(userId, new DelegateHttpCallback(GetMyProfiles));
    }

    /// <summary>
    /// A null or empty errorCode means success, and data is then cast to UserEntity; on any error
    /// the labels keep their previous contents and only a log line is written.
    /// </summary>
    private void GetMyProfiles(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            isRequest = true;
            UserEntity result = (UserEntity)data;
            userEntity = result;

            lblName.text = result.userStatus.nickname;
            lbluserId.text = result.userStatus.invite_code;
            if (result.userStatus.crown_position == 0) crowPosition = TextDefine.TEXT_NONE_POSITION;
            if (result.userStatus.crown_position == 1) crowPosition = TextDefine.TEXT_BEFORE_POSITION;
            if (result.userStatus.crown_position == 2) crowPosition = TextDefine.TEXT_AFTER_POSITION;

            // An empty crown name blanks the label; otherwise the name, a fixed separator and the
            // position text are joined, so crown_position 2 puts TEXT_AFTER_POSITION after the
            // name.
            if (result.userStatus.crown_name == string.Empty) lblcrowName.text = string.Empty;
            else
                lblcrowName.text = result.userStatus.crown_name + " を " + crowPosition;


            lblTrophyCount.text = result.userStatus.owner_trophy.ToString();
            lblLevel.text = result.userStatus.office_level.ToString();
            // Shown as current over maximum, e.g. 12 friends out of 50 gives "12/50".
            lblFriend.text = result.userStatus.owner_friend + "/" + result.userStatus.owner_friend_max;
            lblFarmName.text = result.userStatus.farm_name + "牧場";
            // The three calls write different shader properties (_DecalTex1 on each material, then
            // _Color and _Color1), so their order does not change the result.
            UpdateJockeyPattern(jockey, result.userStatus.jockey_pattern);
            UpdateJockeyArmPattern(jockey, result.userStatus.jockey_arm_pattern);
            UpdateJockeyColor(jockey, result.userStatus.jockey_bgcolor, result.userStatus.jockey_fcolor, result.userStatus.jockey_arm_bgcolor, result.userStatus.jockey_arm_fcolor);

            // A new entity replaces any earlier selection; only id, nickname and farm name are
            // copied, and every other field keeps its default.
            DataManager.friendSelected = new FriendEntity();
            DataManager.friendSelected.friend_id = result.userStatus.id;
            DataManager.friendSelected.nickname = result.userStatus.nickname;
            DataManager.friendSelected.farm_name = result.userStatus.farm_name;
        }
        else
        {
            Debug.Log("Error: " + errorCode);
        }
    }

    /// <summary>
    /// A pattern number above zero loads the texture of that number, e.g. 3 loads
    /// "Textures/JockeyDecal/Clothes/3"; zero or a negative number assigns null and clears the
    /// decal on material 1.
    /// </summary>
    public void UpdateJockeyPattern(SkinnedMeshRenderer jockey, int closePattern)
    {
        if (jockey == null)
        {
            return;
        }
        Texture closeTex = null;
        if (closePattern > 0)
        {
            closeTex = ResourcesManager.Load("Textures/JockeyDecal/Clothes/" + closePattern, true) as Texture;
        }

        jockey.materials[1].SetTexture("_DecalTex1", closeTex);
    }

    /// <summary>
    /// Works like UpdateJockeyPattern but reads from the Hands folder and writes to material 0.
    /// </summary>
    public void UpdateJockeyArmPattern(SkinnedMeshRenderer jockey, int handPattern)
    {
        if (jockey == null)
        {
            return;
        }
        Texture closeTex = null;

        if (handPattern > 0)
        {
            closeTex = ResourcesManager.Load("Textures/JockeyDecal/Hands/" + handPattern, true) as Texture;
        }
        jockey.materials[0].SetTexture("_DecalTex1", closeTex);
    }

    /// <summary>
    /// back ground color and text color
    /// after foot pattern 背面・足柄の基本色 = bgColor
    /// after foot color 背面・足柄の模様色 =  jockey_fcolor
    /// after arm pattern 前面・腕の基本色 = jockey_arm_bgcolor
    /// and front color  前面・腕の模様色 = jockey_arm_fcolor
    /// </summary>
    /// <param name="jockey">SkinnedMeshRenderer</param>
    /// <param name="bgColor">Int</param>
    /// <param name="jockey_fcolor">Int</param>
    /// <param name="jockey_arm_bgcolor">Int</param>
    /// <param name="jockey_arm_fcolor">Int</param>
    public void UpdateJockeyColor(SkinnedMeshRenderer jockey, int bgColor, int jockey_fcolor, int jockey_arm_bgcolor, int jockey_arm_fcolor)
    {
        if (jockey == null)
        {
            return;
        }
        // If either back index is past the end of the palette, the method returns before any of
        // the four colours is set; with 20 palette entries, a bgColor of 20 leaves the model
        // unchanged.
        if (bgColor >= Define.BASE_COLORS.Length || jockey_fcolor >= Define.BASE_COLORS.Length)
        {
            return;
        }
        jockey.materials[1].SetColor("_Color", Define.BASE_COLORS[bgColor]);
        jockey.materials[0].SetColor("_Color", Define.BASE_COLORS[jockey_arm_bgcolor]);

        jockey.materials[1].SetColor("_Color1", Define.BASE_COLORS[jockey_fcolor]);
        jockey.materials[0].SetColor("_Color1", Define.BASE_COLORS[jockey_arm_fcolor]);
    }

    /// <summary>
    /// The panel is cleared before the request, so the previous user's rows are gone even if the
    /// request fails.
    /// </summary>
    private void ShowHistory(int userId)
    {
        totalRace.ClearData();
        ModuleHandler.API.User.OnRequestUserAnalyze(userId, new DelegateHttpCallback<UserEntity>(OnGetDataHistory));
    }

    private void OnGetDataHistory(string errcode, string messageCode, List<UserEntity> data)
    {
        // On an error or a null list, the panel stays empty and listHistory keeps its previous
        // list.
        if (string.IsNullOrEmpty(errcode) && data != null)
        {
            listHistory = data;
            for (int i = 0; i < listHistory.Count; i++)
            {
                // Entries reach ShowData one at a time, in the order the response lists them.
                totalRace.ShowData(listHistory[i]);
            }
        }
    }
}
