/*
 * Builds a bonus-item card for a gacha: a background color by purchase count, a header, a round
 * label, and one label listing the bonus items sorted by round. CreateItemOmake instantiates the
 * card prefab under a parent and calls SetData. SetData resets the wrapping state and passes each
 * item to ShowItemOmake, which appends its text and starts a new line when a character-count limit
 * is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OmakeItemGacha : MonoBehaviour {
    [SerializeField]
    private UISprite bgColor;

    [SerializeField]
    private UILabel lblDescription;

    [SerializeField]
    private UILabel lblBuyTime;

    [SerializeField]
    private UILabel lblNameItem;

    /// <summary>
    /// Five background colors; SetData picks one by buy_times modulo the array length.
    /// </summary>
    private readonly Color[] BASE_COLORS_STEPUP = {
	    new Color(0.654902f, 0.06666667f, 0.07058824f, 1f),
	    new Color(0.16078432f, 0.31764707f, 0.62352943f, 1f),
	    new Color(0.31764707f, 0.2901961f, 0.6784314f, 1f),
	    new Color(0.44313726f, 0.21960784f, 0.5411765f, 1f),
	    new Color(0.6156863f, 0.15294118f, 0.2784314f, 1f),
	};

    private int CharNumInALine;
    private int line;
    private Int64 totalTextLength;

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    public static void CreateItemOmake(Transform parent, OmakeGacha omakeItem)
    {
        GameObject go = Instantiate(ResourcesManager.Load("Prefabs/Gacha/ItemOmakeGacha")) as GameObject;
        go.name = "item";
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(1, 1, 1);

        OmakeItemGacha itemOmakeGacha = go.GetComponent<OmakeItemGacha>();

        itemOmakeGacha.SetData(omakeItem);
    }

    public void SetData(OmakeGacha omakeItem)
    {
        if (omakeItem.buy_times > 0)
        {
            // For example, buy_times 7 picks index 2, and 5 wraps to index 0; a count of zero or
            // less keeps the prefab's color.
            bgColor.color = BASE_COLORS_STEPUP[omakeItem.buy_times % BASE_COLORS_STEPUP.Length];
        }
        lblBuyTime.text = omakeItem.buy_times > 0 ? omakeItem.buy_times + TextDefine.TEXT_ROUND : TextDefine.TEXT_OMAKE;
        lblDescription.text = omakeItem.header;

        // Resets the wrap state that ShowItemOmake accumulates, so a reused card starts on an
        // empty first line.
        line = 1;
        lblNameItem.text = string.Empty;
        totalTextLength = 0;
        // Characters per line are estimated by integer division, so width 300 and font size 24
        // give 12.
        CharNumInALine = lblNameItem.width / lblNameItem.fontSize;

        List<OmakeItem> itemList;
        itemList = omakeItem.item.OrderBy(x => x.round).ToList();
        for (int i = 0; i < itemList.Count; ++i)
        {
            // The second argument is true whenever another item follows, so every item except the
            // last gets a trailing separator.
            ShowItemOmake(itemList[i], i+1 < itemList.Count);
        }
    }

    /// <summary>
    /// Values of OmakeItem.current; only Received is tested, to gray out items already received.
    /// </summary>
    private enum Item_Status
    {
        Un_Receive = 1,         //not receive
        Receive = 2,            //receive
        Received = 3            //received
    }

    public void ShowItemOmake(OmakeItem item, bool isEnd)
    {
        // Default text is the name and amount; money replaces it with the converted amount and
        // yen, and a rarity then replaces either with name(rarity) and amount.
        string _message = item.item_name + "x" + item.amount;
        if (item.item_id == Define.ITEM_ID_MONEY)
        {
            _message = Utils.ConvertMoneyToOkuAndManPresent(item.amount) + TextDefine.TEXT_YEN;
        }
        if (!string.IsNullOrEmpty(item.rarity))
        {
            _message = item.item_name + "(" + item.rarity + ")x" + item.amount;
        }
        // With a round, the text becomes the round label followed by the detail, where money takes
        // precedence over rarity.
        if (item.round > 0)
        {
            _message = string.Format(TextDefine.TEXT_ROUND_STEPUP_OMAKE, item.round);
            if (item.item_id == Define.ITEM_ID_MONEY)
            {
                _message = _message + ": " + Utils.ConvertMoneyToOkuAndManPresent(item.amount) + TextDefine.TEXT_YEN;
            }
            else
            {
                if (!string.IsNullOrEmpty(item.rarity))
                {
                    _message = _message + ": " + item.item_name + "(" + item.rarity + ")x" + item.amount;
                }
                else
                {
                    _message = _message + ": " + item.item_name + "x" + item.amount;
                }
            }

        }
        if (isEnd)
        {
            _message += "、";
        }
        totalTextLength += _message.Length;
        // Wraps only when the running count passes the line limit and earlier text is already on
        // the line. With 12 per line, a piece of 8 stays (count 8); a next piece of 6 makes 14 and
        // starts a new line counting 6. A single piece longer than a line stays on a line of its
        // own.
        if (totalTextLength > CharNumInALine && totalTextLength > _message.Length)
        {
            totalTextLength = _message.Length;
            if (item.current == (int)Item_Status.Received)
            {
                // The gray markup wraps only the piece, so the added newline stays outside it.
                _message = "[c][808080]" + _message + "[-][/c]";
            }
            _message = "\n" + _message;
        }
        else
        {
            if (item.current == (int)Item_Status.Received)
            {
                _message = "[c][808080]" + _message + "[-][/c]";
            }
        }
        lblNameItem.text += _message;
    }
}
