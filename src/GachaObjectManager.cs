/*
 * Sets up one gacha panel for a given kind and wires its draw buttons. Show reads the entity by
 * kind to choose the object name, row sprite, price label, stored price and drawability. It then
 * assigns DrawGacha and ReDrawGacha to the two GUIButtons and shows a dark overlay when drawing is
 * not allowed. ReShow swaps in the redraw button before calling Show, and both draw handlers
 * forward to one confirmation method that differs only in the isReDraw flag.
 */
using UnityEngine;

public class GachaObjectManager : MonoBehaviour
{
    public UILabel      lblGachaPrice       = null;
    public GUIButton    gachaDrawButton     = null;
    public GUIButton    reGachaDrawButton   = null;

    /// <summary>
    /// Kind given to Show: 0, 1 or 2, which the switch below names all, stallion and breeding.
    /// </summary>
    protected int kindGacha;

    protected int priceCharge;

    public GameObject blackImg;

    /// <summary>
    /// Keeps its previous value for a kind outside 0–2, because no case assigns it then.
    /// </summary>
    protected bool canDraw = true;  // ガチャを引ける状態か



    // 初期化？
    public void Show(int kind, GachaItemEntity gachaData)
    {
        this.kindGacha = kind;
        
        // 価格に入れるための文字列
        string productTimes = string.Empty;

        // The kinds read listGachaKind in reverse order: kind 0 uses index 2, kind 1 uses index 1
        // and kind 2 uses index 0. Any other kind leaves the name, sprite and priceCharge
        // untouched and sets the price label to an empty string.
        switch (kindGacha)
        {
            case 0:
                this.name = "All horse gacha";
                // The row sprite is taken from the second child, so the prefab must keep it at
                // child index 1.
                transform.GetChild(1).GetComponent<UISprite>().spriteName = "RowAll";

                // The label is a fixed prefix in one color, followed by the price in another
                // color.
                productTimes = "[c][545454]00000[-][000000]" + gachaData.all_price + "[-][/c]";
                this.priceCharge = gachaData.all_price;

                // ガチャをしていいよのフラグ
                if ( gachaData.listGachaKind[2].can_buy )
                {
                    this.canDraw = true;
                }
                else
                {
                    this.canDraw = false;
                }
                break;

            case 1:
                this.name = "Stallion horse gacha";
                transform.GetChild(1).GetComponent<UISprite>().spriteName = "RowMale";
                productTimes = "[c][545454]00000[-][000000]" + gachaData.stallion_price + "[-][/c]";
                this.priceCharge = gachaData.stallion_price;
                
                // ガチャをしていいよのフラグ
                if ( gachaData.listGachaKind[1].can_buy )
                {
                    this.canDraw = true;
                }
                else
                {
                    this.canDraw = false;
                }
                break;

            case 2:
                this.name = "Breeding horse gacha";
                transform.GetChild(1).GetComponent<UISprite>().spriteName = "RowFemale";
                productTimes = "[c][545454]00000[-][000000]" + gachaData.breed_price + "[-][/c]";
                this.priceCharge = gachaData.breed_price;
                
                // ガチャをしていいよのフラグ
                if ( gachaData.listGachaKind[0].can_buy )
                {
                    this.canDraw = true;
                }
                else
                {
                    this.canDraw = false;
                }
                break;
        }
        
        this.lblGachaPrice.text = productTimes;
        // Plain assignment, so repeated Show calls replace the handlers rather than stacking them.
        this.gachaDrawButton.onClick = DrawGacha;
        this.reGachaDrawButton.onClick = ReDrawGacha;
        
        if (canDraw)
        {
            this.blackImg.SetActive(false);
        }
        else
        {
            this.blackImg.SetActive(true);
        }
    }
	
    // 初期化 再表示
    public void ReShow(int kind, GachaItemEntity gachaData)
    {
        // 表示すボタンを切替える
        this.reGachaDrawButton.gameObject.SetActive(true);
        this.gachaDrawButton.gameObject.SetActive(false);

        // Runs after the visibility swap; Show rewires both buttons but does not change which one
        // is visible.
        Show(kind, gachaData);
    }

    
    /// <summary> ガチャを引く</summary>
    void DrawGacha()
    {
        bool isReDraw = false;
        ShowConfirmPopupDrawGacha(isReDraw);
    }

    /// <summary> ガチャを引く 再描画</summary>
    void ReDrawGacha()
    {
        bool isReDraw = true;
        
        ShowConfirmPopupDrawGacha(isReDraw);
    }

    void ShowConfirmPopupDrawGacha(bool isReDraw)
    {
    }
}
