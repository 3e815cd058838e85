// Button targets and prefab contents of the item shop, its confirm, history and legal panels, and the bingo sheet.
using UnityEngine;

public static partial class SceneWiring
{
    static void WireShop()
    {
        Button(typeof(MainMenuManager), "btnAddMoreGold", "OnClickAddMoreGold");
        Button(typeof(ItemShopManager), "btnHistory", "OnClickShowHistory");
        Button(typeof(ItemShopManager), "btnLegal", "OnClickShowLegalPanel");
        Button(typeof(ItemShopManager), "btnTransactionLaw", "ShowTransactionLaw");
        Button(typeof(ItemShopManager), "btnFundSettlement", "ShowFundSettlement");
        Button(typeof(ItemShopManager), "btnClose", "Hide");
        Button(typeof(ItemShopObject), "btnBuy", "OnConfirm");
        Button(typeof(ShopHistoryManager), "btnClose", "Hide");
        Button(typeof(LegalManager), "btnClose", "Close");
        Closed(typeof(ItemShopManager), "historyPanel", "legalPanel", "buyConfirmPanel");
        Closed(typeof(BingoEffectManager), "completeLineTextObj", "completeSheetTextObj", "messageLineBG", "messageLineLabel", "messageSheetBG", "messageSheetLabel");
    }
}
