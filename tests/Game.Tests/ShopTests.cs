// Item shop and store: the product list, the confirm, the store purchase (unpaid, or one a test lets succeed) and the history.
using System.Linq;
using System.Text.Json.Nodes;
using FENVELIX.WelleVik;
using UnityEngine;
using Xunit;

[Collection("game")]
public class ShopTests
{
    /// <summary>
    /// Logs in, opens the shop from the coin button and waits until exactly three shown items
    /// exist. Every test below that calls it starts from this shop, with a balance of 300 coins.
    /// </summary>
    static void OpenShop(GameHarness game)
    {
        game.LogIn();
        game.Tap("btnAddMoreGold");
        game.RunUntil(() => Items().Length == 3, 300, "the shop's items");
    }

    /// <summary>
    /// Keeps only entries that are active in the hierarchy, so the item count matches what is on
    /// screen.
    /// </summary>
    static ItemShopObject[] Items()
    {
        return Object.FindObjectsOfType<ItemShopObject>().Where(i => i.gameObject.activeInHierarchy).ToArray();
    }

    /// <summary>
    /// Matches on the text of the lblItemName label. First throws when no shown item has that name,
    /// which fails the test at that point.
    /// </summary>
    static GameObject Item(string name)
    {
        return Items().First(i => Text(i.gameObject, "lblItemName") == name).gameObject;
    }

    /// <summary>
    /// Returns null when root is null or no child UILabel has the name. This lets waits compare
    /// against a panel that does not exist yet.
    /// </summary>
    static string Text(GameObject root, string name)
    {
        return root?.GetComponentsInChildren<UILabel>().FirstOrDefault(l => l.name == name)?.text;
    }

    /// <summary>
    /// Waits 45 frames, taps the item's buy button through UICamera, then confirms in
    /// buyConfirmPanel.
    /// </summary>
    static void Buy(GameHarness game, string name)
    {
        game.Frames(45);
        UICamera.Tap(Item(name).transform.Find("btnBuy").gameObject);
        game.Tap("buyConfirmPanel/btnYes");
    }

    static int Coins(GameHarness game)
    {
        // Reads the balance from the test server's user record, not from the client's copy.
        return (int)game.Server.World.User["user_status"]["charge_point"];
    }

    static CacheTransactionData Cache()
    {
        return AbstractDataSerializable<CacheTransactionData>.Instance;
    }

    [Fact]
    public void ShopListsCampaignItemsFirstAndTheUnpaidStoreShowsTheFailure()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenShop(game);
            Transform grid = game.Find("ItemShopManager/gridItem").transform;
            // Grid child 0 is the campaign header and children 1 to 3 are the items, with the sale
            // item first.
            Assert.Equal("春のコインセール", Text(grid.GetChild(0).gameObject, "lblCampaignName"));
            Assert.Equal(new[] { "セールコイン300枚", "コイン100枚", "コイン550枚" },
                Enumerable.Range(1, 3).Select(i => Text(grid.GetChild(i).gameObject, "lblItemName")));
            Assert.Equal("春のコインセール", Text(grid.GetChild(1).gameObject, "lblTitle"));
            Assert.Equal("120円", Text(Item("コイン100枚"), "lblPrice"));

            game.Frames(45);
            UICamera.Tap(Item("コイン100枚").transform.Find("btnBuy").gameObject);
            game.RunUntil(() => game.Find("buyConfirmPanel") != null, 60, "the confirm");
            // The confirm text is the item name followed by the purchase-confirmation message.
            Assert.Equal("コイン100枚" + TextDefine.MESSAGE_CONFIRM_PURCHASE, Text(game.Find("buyConfirmPanel"), "lblContent"));
            game.Tap("buyConfirmPanel/btnYes");
            // SetNextPurchaseSucceeds was not called, so the store purchase fails. The confirm
            // switches to the failure text, the balance stays at 300, the server records no
            // payment and the transaction cache holds no purchase.
            game.RunUntil(() => Text(game.Find("buyConfirmPanel"), "lblContent") == "コイン100枚" + TextDefine.MESSAGE_PURCHASE_FAIL, 300, "the failure");
            Assert.Equal(300, Coins(game));
            Assert.Empty(game.Server.World.Arr("payments"));
            Assert.Empty(Cache().GetCachePurchases());
        }
    }

    [Fact]
    public void PurchaseTheStoreLetsThroughIsCreditedConsumedAndEndsTheLimitedSale()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenShop(game);
            // Lets the next store purchase succeed. The 300-coin sale then takes the balance from
            // 300 to 600.
            GoogleIAB.SetNextPurchaseSucceeds();
            Buy(game, "セールコイン300枚");
            game.RunUntil(() => Text(game.Find("buyConfirmPanel"), "lblContent") == "セールコイン300枚" + TextDefine.MESSAGE_BUY_FINISH, 300, "the purchase");
            Assert.Equal(600, Coins(game));
            // Once the purchase is credited, coin300sale is no longer unfinished and no cached
            // purchase remains. Nothing is left to send again later.
            Assert.False(Cache().IsTransactionUnfinish("coin300sale"));
            Assert.Empty(Cache().GetCachePurchases());
            // The menu bar's balance label is waited on separately, because it updates after the
            // server record does.
            game.RunUntil(() => game.Find("MainMenuManager/userCP").GetComponent<UILabel>().text == "600", 300, "the new balance");

            game.Tap("buyConfirmPanel/btnYesCenter");
            game.RunUntil(() => game.Find("buyConfirmPanel") == null, 60, "the confirm closed");
            game.Frames(45);
            // Tapping the sale item a second time shows the sold-out message (the limit is
            // formatted as 1), and no confirm opens.
            UICamera.Tap(Item("セールコイン300枚").transform.Find("btnBuy").gameObject);
            game.RunUntil(() => game.Screen().Contains(string.Format(TextDefine.MESSAGE_PURCHASE_ITEM_INVALID, 1)), 60, "the sold-out box");
            Assert.Null(game.Find("buyConfirmPanel"));
        }
    }

    [Fact]
    public void ARefusedReceiptCreditsNothingAndIsSentAgainOnTheNextTap()
    {
        using (GameHarness game = new GameHarness())
        {
            OpenShop(game);
            // The server refuses the next receipt. The store charge succeeds, but nothing is
            // credited and coin550 stays unfinished in the transaction cache.
            game.Server.World.Root["refuse_next_receipt"] = true;
            GoogleIAB.SetNextPurchaseSucceeds();
            Buy(game, "コイン550枚");
            game.RunUntil(() => game.Screen().Contains("購入を確認できませんでした。"), 300, "the server's refusal");
            Assert.Equal(300, Coins(game));
            Assert.True(Cache().IsTransactionUnfinish("coin550"));
            game.Tap("MessageBoxCommon/buttonYes");
            game.RunUntil(() => !game.Screen().Contains("購入を確認できませんでした。"), 60, "the box closed");

            game.Frames(45);
            // Tapping the same item again sends the stored receipt. The wait ends when coin550 is
            // finished; 300 plus 550 gives 850, with exactly one payment recorded.
            UICamera.Tap(Item("コイン550枚").transform.Find("btnBuy").gameObject);
            game.RunUntil(() => !Cache().IsTransactionUnfinish("coin550"), 300, "the receipt sent again");
            game.Frames(30);
            Assert.Equal(850, Coins(game));
            Assert.Single(game.Server.World.Arr("payments"));
            Assert.Empty(Cache().GetCachePurchases());
        }
    }

    [Fact]
    public void HistoryPagesThroughThePaymentsAndLegalPagesOpenInTheWebView()
    {
        using (GameHarness game = new GameHarness())
        {
            // Adds seven payments, where payment i has point i*100 and day i. At five rows a page
            // this makes two pages, newest first: page one starts with payment 7, and page two
            // holds payments 2 and 1, so its second row shows 100.
            for (int i = 1; i <= 7; i++)
            {
                game.Server.World.Arr("payments").Add(new JsonObject
                {
                    ["id"] = i.ToString(), ["point"] = i * 100, ["point_total"] = i * 100, ["type"] = 1, ["status"] = 1,
                    ["created"] = "2024-04-0" + i + " 09:00:00", ["type_name"] = "購入"
                });
            }
            OpenShop(game);
            game.Tap("btnHistory");
            game.RunUntil(() => Rows().Length == 5, 300, "the first page");
            Assert.Equal("2024-04-07 09:00:00", Text(Rows()[0], "lblTime"));
            Assert.Equal("2", game.Find("historyPanel/lblTotalPage").GetComponent<UILabel>().text);
            game.Tap("historyPanel/btnNextPage");
            game.RunUntil(() => Rows().Length == 2, 300, "the second page");
            Assert.Equal("2", game.Find("historyPanel/lblCurrentPage").GetComponent<UILabel>().text);
            Assert.Equal("100", Text(Rows()[1], "lblPoint"));
            // Next on the last page leaves the page unchanged, with two rows still shown after 30
            // frames.
            game.Tap("historyPanel/btnNextPage");
            game.Frames(30);
            Assert.Equal(2, Rows().Length);
            game.Tap("historyPanel/btnPrevPage");
            game.RunUntil(() => Rows().Length == 5, 300, "the first page again");
            game.Tap("historyPanel/btnClose");

            game.Tap("btnLegal");
            Assert.NotNull(game.Find("legalPanel"));
            game.Tap("btnTransactionLaw");
            // The transaction-law URL is the defined base plus the login token. It must also point
            // at the local test server's port.
            Assert.Equal(Define.TRANSACTION_LAW_URL + DataManager.loginUserInfo.token, WebViewManager.Instance.Url);
            Assert.StartsWith("http://127.0.0.1:" + game.Server.Port + "/", WebViewManager.Instance.Url);
        }
    }

    /// <summary>
    /// Sorts by sibling index so that index 0 is the top row on screen.
    /// </summary>
    static GameObject[] Rows()
    {
        return Object.FindObjectsOfType<ItemShopHistoryObject>().Where(i => i.gameObject.activeInHierarchy)
            .OrderBy(i => i.transform.GetSiblingIndex()).Select(i => i.gameObject).ToArray();
    }

    [Fact]
    public void ShopOpensFromTheMenuAndFromTheTooFewCoinsBox()
    {
        using (GameHarness game = new GameHarness())
        {
            game.LogIn();
            MenuTests.OpenMenuItem(game, MenuItemType.coin_shopping);
            game.RunUntil(() => Items().Length == 3, 300, "the shop from the menu");
            game.Tap("ItemShopManager/btnClose");
            Assert.Null(game.Find("ItemShopManager"));

            // Second route into the shop: a single draw with too few coins shows a message box
            // whose Yes opens the shop.
            game.Load("GachaFinal");
            game.Tap("rightArrowObj", 600);
            game.Tap("onceGachaBtn");
            game.Tap("yesButton");
            game.RunUntil(() => game.Screen().Contains("コインが足りません"), 300, "the too-few-coins box");
            game.Tap("MessageBoxCommon/buttonYes");
            game.RunUntil(() => Items().Length == 3, 300, "the shop from the box");
        }
    }
}
