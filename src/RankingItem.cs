/*
 * Fills one leaderboard row, which is also a button, from an OfficialRaceRankingEntity. Initialize
 * picks the owner or normal background and writes name, medals and wins. It shows the rank change
 * as a colored number with an arrow, draws the order number, and shifts that number and its unit
 * label by digit count. On the viewer's own row it reveals the note icon. Pressing the row opens
 * the owner detail for the user id kept from the last Initialize.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class RankingItem : GUIButton
{
    const string PRE_ORDER_SPRITE_NAME = "img_Result_Qualify_Num_";
    const string PRE_CHANGEUP_SPRITE_NAME = "num_Yellow_L_";
    const string PRE_CHANGEDOWN_SPRITE_NAME = "num_Blue_L_";
    const string ARROWUP_SPRITE_NAME = "icon_vectorUp";
    const string ARROWDOWN_SPRITE_NAME = "icon_vectorDown";

    /// <summary>
    /// These are order-number label positions per digit count. Initialize picks one by
    /// order_number, using the default position for four digits and more.
    /// </summary>
    readonly Vector3 OrderLblDefaultPosition = new Vector3(-217.0f, 2f, 0);
    readonly Vector3 OrderLbl3digitPosition = new Vector3(-227.0f, 0f, 0);
    readonly Vector3 OrderLbl2digitPosition = new Vector3(-237.0f, 0, 0);
    readonly Vector3 OrderLbl1digitPosition = new Vector3(-247.0f, 0, 0);

    /// <summary>
    /// These are matching positions for the unit label beside the order number, chosen in the same
    /// branch as the order label.
    /// </summary>
    readonly Vector3 OrderUnitLblDefaultPosition = new Vector3(-184.5f, -10, 0);
    readonly Vector3 OrderUnitLbl3digitPosition = new Vector3(-192.5f, -10, 0);
    readonly Vector3 OrderUnitLbl2digitPosition = new Vector3(-202.5f, -10, 0);
    readonly Vector3 OrderUnitLbl1digitPosition = new Vector3(-212f, -10, 0);

    [SerializeField]
    GameObject normalBG;
    [SerializeField]
    GameObject ownerBG;
    [SerializeField]
    CommonNumber orderLbl;
    [SerializeField]
    CommonNumber chanceLbl;
    [SerializeField]
    UISprite arrow;
    [SerializeField]
    UILabel userNameLbl;
    [SerializeField]
    UILabel medalLbl;
    [SerializeField]
    UILabel winLbl;
    [SerializeField]
    GameObject noteIcon;
    [SerializeField]
    Transform orderUnitLbl;

    /// <summary>
    /// Holds the user id from the last Initialize, which OnButtonPress reads.
    /// </summary>
    private int userid;

    public void Initialize(OfficialRaceRankingEntity officialRaceRankingEntity, bool isMyRank, bool showNoteIconImmediate)
    {
        userid = officialRaceRankingEntity.user_id;

        normalBG.SetActive(!isMyRank);
        ownerBG.SetActive(isMyRank);

        if (userNameLbl != null)
        {
            // Concatenating with string.Empty turns a null user_name into empty text.
            userNameLbl.text = string.Empty + officialRaceRankingEntity.user_name;
        }

        if (medalLbl != null)
        {
            medalLbl.text = officialRaceRankingEntity.medal.ToString();
        }

        if (winLbl != null)
        {
            winLbl.text = officialRaceRankingEntity.win_in_rank.ToString();
        }

        if (chanceLbl != null)
        {
            // A change of zero hides both the number and the arrow; a nonzero change shows them
            // again, so a reused row displays its new change.
            if (officialRaceRankingEntity.change != 0)
            {
                // The absolute value is drawn with the yellow prefix for gains and the blue one
                // for losses. For example, a change of -3 shows 3 in blue with the down arrow.
                chanceLbl.SetValue(Mathf.Abs(officialRaceRankingEntity.change), officialRaceRankingEntity.change > 0 ? PRE_CHANGEUP_SPRITE_NAME : PRE_CHANGEDOWN_SPRITE_NAME);
                arrow.spriteName = officialRaceRankingEntity.change > 0 ? ARROWUP_SPRITE_NAME : ARROWDOWN_SPRITE_NAME;
                chanceLbl.gameObject.SetActive(true);
                arrow.gameObject.SetActive(true);
            }
            else
            {
                chanceLbl.gameObject.SetActive(false);
                arrow.gameObject.SetActive(false);
            }
        }
        
        if (orderLbl != null)
        {
            orderLbl.SetValueIncreasingDepth(officialRaceRankingEntity.order_number, PRE_ORDER_SPRITE_NAME);
        }

        // For example, order_number 42 is caught by the >= 10 branch and gets the two-digit
        // positions, while 7 falls through to the one-digit set.
        if(officialRaceRankingEntity.order_number >= 1000)
        {
            orderLbl.transform.localPosition = OrderLblDefaultPosition;
            orderUnitLbl.localPosition = OrderUnitLblDefaultPosition;
        }
        else if (officialRaceRankingEntity.order_number >= 100)
        {
            orderLbl.transform.localPosition = OrderLbl3digitPosition;
            orderUnitLbl.localPosition = OrderUnitLbl3digitPosition;
        }
        else if (officialRaceRankingEntity.order_number >= 10)
        {
            orderLbl.transform.localPosition = OrderLbl2digitPosition;
            orderUnitLbl.localPosition = OrderUnitLbl2digitPosition;
        }
        else
        {
            orderLbl.transform.localPosition = OrderLbl1digitPosition;
            orderUnitLbl.localPosition = OrderUnitLbl1digitPosition;
        }

        if(isMyRank)
        {
            // Only the viewer's own row shows the note icon, either at once or after
            // DelayShowNoteIcon's wait.
            if (showNoteIconImmediate)
            {
                noteIcon.SetActive(true);
            }
            else
            {
                StartCoroutine(DelayShowNoteIcon());
            }
        }
    }

    IEnumerator DelayShowNoteIcon()
    {
        // Waits half a second. If the row is disabled or destroyed first, Unity stops the
        // coroutine and the icon is left as it was.
        yield return new WaitForSeconds(0.5f);
        noteIcon.SetActive(true);
    }

    public override void OnButtonPress()
    {
        RankingView.Instance.ShowHorseOwnerDetail(userid);
    }
}
