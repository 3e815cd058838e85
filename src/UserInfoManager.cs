/*
 * Drives a user profile screen with two tabs. ShowProfile clears every field and then sends two
 * requests: GetMyProfile, whose callback fills the header labels, the jockey look and
 * DataManager.friendSelected; and OnRequestUserAnalyze, whose callback fills the race totals and
 * the battle-stats tab. The second tab's button is shown only when official races are released.
 * The jockey helpers write decals and colors into two materials on the renderer: index 1 for the
 * body and index 0 for the arms.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserInfoManager : MonoBehaviour
{
    [SerializeField]
    private UserBattleInfo UserBattleInfoTab;
    [SerializeField]
    private ButtonTabMenuManager Tab1BtnManager;
    [SerializeField]
    private ButtonTabMenuManager Tab2BtnManager;
    [SerializeField]
    private GameObject Tab1Object;
    [SerializeField]
    private GameObject Tab2Object;
    [SerializeField]
    private GUIButton Tab1Btn;
    [SerializeField]
    private GUIButton Tab2Btn;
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

    private UserEntity userEntity;
    private string crowPosition;

    /// <summary>
    /// Holds the last successful history reply; it starts as an empty list.
    /// </summary>
    List<UserEntity> listHistory = new List<UserEntity>();
    /// <summary>
    /// Set true on the first successful profile reply and never reset here.
    /// </summary>
    public bool isRequest = false;

    public enum PorsitionType
    {
        NONE,
        BEFORE,
        AFTER
    }

    /// <summary>
    /// Tab 1 is selected right away, without waiting for the profile reply.
    /// </summary>
    void DisplayInfo(int userId)
    {
        ModuleHandler.API.User.GetMyProfile(userId, GetMyProfiles);
        ShowTab1();
    }
    void ClearData()
    {
        lblName.text = string.Empty;
        lbluserId.text = string.Empty;
        lblcrowName.text = string.Empty;
        lblTrophyCount.text = string.Empty;
        lblLevel.text = string.Empty;
        lblFriend.text = string.Empty;
        lblFarmName.text = string.Empty;
        // Pattern 0 clears the decals, and color index 0 sets every color to the first base color.
        UpdateJockeyPattern(jockey, 0);
        UpdateJockeyArmPattern(jockey, 0);
        UpdateJockeyColor(jockey, 0, 0, 0, 0);

        totalRace.ClearData();

        UserBattleInfoTab.ClearData();
    }

    private void GetMyProfiles(string errorCode, string errorMessage, DataRow data)
    {
        if (string.IsNullOrEmpty(errorCode))
        {
            isRequest = true;
            var loginUserInfo = (UserEntity)data;
            //ユーザーの情報を取得後に更新
            userEntity = loginUserInfo;
            lblName.text = loginUserInfo.userStatus.nickname;
            lbluserId.text = loginUserInfo.userStatus.invite_code;
            // Only values 0, 1 and 2 map to position text; any other value keeps the previous
            // crowPosition.
            if (loginUserInfo.userStatus.crown_position == 0)
            {
                crowPosition = TextDefine.TEXT_NONE_POSITION;
            }
            if (loginUserInfo.userStatus.crown_position == 1)
            {
                crowPosition = TextDefine.TEXT_BEFORE_POSITION;
            }
            if (loginUserInfo.userStatus.crown_position == 2)
            {
                crowPosition = TextDefine.TEXT_AFTER_POSITION;
            }
            // An empty crown name leaves the label blank. Otherwise the name, the literal " を "
            // and the position text are joined.
            if (loginUserInfo.userStatus.crown_name == string.Empty)
            {
                lblcrowName.text = string.Empty;
            }
            else
            {
                lblcrowName.text = loginUserInfo.userStatus.crown_name + " を " + crowPosition;
            }
            lblTrophyCount.text = loginUserInfo.userStatus.owner_trophy.ToString();
            lblLevel.text = loginUserInfo.userStatus.office_level.ToString();
            // Shows the friend count and its limit, for example "3/50".
            lblFriend.text = loginUserInfo.userStatus.owner_friend + "/" + loginUserInfo.userStatus.owner_friend_max;
            lblFarmName.text = loginUserInfo.userStatus.farm_name + "牧場";

            UpdateJockeyPattern(jockey, loginUserInfo.userStatus.jockey_pattern);
            UpdateJockeyArmPattern(jockey, loginUserInfo.userStatus.jockey_arm_pattern);
            UpdateJockeyColor(jockey, loginUserInfo.userStatus.jockey_bgcolor, loginUserInfo.userStatus.jockey_fcolor, loginUserInfo.userStatus.jockey_arm_bgcolor, loginUserInfo.userStatus.jockey_arm_fcolor);

            // Replaces DataManager.friendSelected with a new entity on each successful load,
            // holding the id, nickname and farm name.
            DataManager.friendSelected = new FriendEntity();
            DataManager.friendSelected.friend_id = loginUserInfo.userStatus.id;
            DataManager.friendSelected.nickname = loginUserInfo.userStatus.nickname;
            DataManager.friendSelected.farm_name = loginUserInfo.userStatus.farm_name;
        }
        else
        {
            Debug.Log("Error: " + errorCode);
        }
    }

    void ShowHistory(int userId)
    {
        ModuleHandler.API.User.OnRequestUserAnalyze(userId, OnGetDataHistory);
    }

    /// <summary>
    /// Entries are handled in order, so the last entry's values remain on screen. An entry with
    /// release_official_race fills the battle tab and shows the Tab 2 button. Without it, the tab
    /// and the button are hidden.
    /// </summary>
    private void OnGetDataHistory(string errcode, string messageCode, List<UserEntity> data)
    {
        if (string.IsNullOrEmpty(errcode) && data != null)
        {
            listHistory = data;
            for (int i = 0; i < listHistory.Count; i++)
            {
                totalRace.ShowData(listHistory[i]);
                if (listHistory[i].release_official_race)
                {
                    UserBattleInfoTab.ShowData(listHistory[i]);
                    Tab2BtnManager.gameObject.SetActive(true);
                }
                else
                {
                    UserBattleInfoTab.gameObject.SetActive(false);
                    Tab2BtnManager.gameObject.SetActive(false);
                }
            }
        }
    }

    private void Start()
    {
        // Assigns rather than adds handlers, replacing any onClick set elsewhere.
        Tab1Btn.onClick = this.ShowTab1;
        Tab2Btn.onClick = this.ShowTab2;
    }

    void Update()
    {

    }

    public void ShowTab1()
    {
        Tab1Object.SetActive(true);
        Tab2Object.SetActive(false);
        Tab1BtnManager.SetEnable(true);
        Tab2BtnManager.SetEnable(false);
    }

    public void ShowTab2()
    {
        Tab1Object.SetActive(false);
        Tab2Object.SetActive(true);
        Tab1BtnManager.SetEnable(false);
        Tab2BtnManager.SetEnable(true);
    }

    public void ShowProfile(int userId)
    {
        ClearData();
        DisplayInfo(userId);
        ShowHistory(userId);
    }
    /// <summary>
    /// Pattern 5 loads "Textures/JockeyDecal/Clothes/5" into material 1. Values of 0 or less set a
    /// null texture, which clears the decal.
    /// </summary>
    public void UpdateJockeyPattern(SkinnedMeshRenderer jockey, int closePattern)
    {
        if (jockey == null)
        {
            return;
        }

        Texture closePatternTexture = null;
        if (closePattern > 0)
        {
            closePatternTexture = ResourcesManager.Load("Textures/JockeyDecal/Clothes/" + closePattern) as Texture;
        }

        // Renderer.materials returns per-renderer instances, so the change affects only this
        // jockey.
        jockey.materials[1].SetTexture("_DecalTex1", closePatternTexture);

    }

    public void UpdateJockeyArmPattern(SkinnedMeshRenderer jockey, int handPattern)
    {
        if (jockey == null)
        {
            return;
        }

        Texture handPatternTexture = null;
        if (handPattern > 0)
        {
            // Arm decals come from the Hands folder and go to material 0.
            handPatternTexture = ResourcesManager.Load("Textures/JockeyDecal/Hands/" + handPattern) as Texture;
        }

        jockey.materials[0].SetTexture("_DecalTex1", handPatternTexture);
    }

    public void UpdateJockeyColor(SkinnedMeshRenderer jockey, int bgColor, int jockey_fcolor, int jockey_arm_bgcolor, int jockey_arm_fcolor)
    {
        if (jockey == null)
        {
            return;
        }

        // If any one index is past the end of BASE_COLORS, none of the four colors is applied.
        if (bgColor >= Define.BASE_COLORS.Length || jockey_fcolor >= Define.BASE_COLORS.Length
            || jockey_arm_bgcolor >= Define.BASE_COLORS.Length || jockey_arm_fcolor >= Define.BASE_COLORS.Length)
        {
            return;
        }

        // _Color takes the base colors and _Color1 the front colors, with body colors on material
        // 1 and arm colors on material 0.
        jockey.materials[1].SetColor("_Color", Define.BASE_COLORS[bgColor]);
        jockey.materials[0].SetColor("_Color", Define.BASE_COLORS[jockey_arm_bgcolor]);

        jockey.materials[1].SetColor("_Color1", Define.BASE_COLORS[jockey_fcolor]);
        jockey.materials[0].SetColor("_Color1", Define.BASE_COLORS[jockey_arm_fcolor]);
    }
}
