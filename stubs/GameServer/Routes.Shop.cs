// Stand-in for the game's server: shop, gacha, navigator lines, events and campaigns.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public static partial class Routes
    {
        // A draw: the set (param2) names the count and price; a retry gacha keeps its draw pending until confirmed.
        private static object Gacha(Request r, bool charge)
        {
            JsonObject g = r.World.Find("gachas", "gacha_id", r.P(0));
            if (g == null)
            {
                return Reply.Error("GACHA_NOT_FOUND", "このガチャは終了しました。");
            }
            JsonObject set = g["gacha_set"].AsArray().OfType<JsonObject>().FirstOrDefault(s => (string)s["gacha_set"] == r.P(1)) ?? (JsonObject)g["gacha_set"][0];
            bool retry = (int)g["super_gacha"] == 6;
            JsonObject pending = r.World.Root["gacha_pending"] as JsonObject;
            if (!charge)
            {
                return pending == null ? Reply.Error("GACHA_NOT_FOUND", "このガチャは終了しました。") : Confirmed(r.World, C(pending["result"]));
            }
            bool free = retry && pending != null && r.Route == "gacha_base/play_gacha_retry";
            if (!free && !r.World.Spend((int)set["current_price"]))
            {
                Reply shortOf = Reply.Error("CUS_CP_PAID_COIN_NOT_ENOUGH", "コインが足りません。ショップで購入しますか？", "yes/no/character");
                shortOf.Payload["error"]["char_img_url"] = "navi/1.png";
                shortOf.Payload["error"]["action_yes"] = "goto";
                shortOf.Payload["error"]["goto"] = "Shop";
                return shortOf;
            }
            JsonArray pool = g["highlight_horses"].AsArray();
            JsonArray won = new JsonArray();
            for (int i = 0, times = int.Parse((string)set["gacha_set"]); i < times; i++)
            {
                JsonObject h = (JsonObject)pool[r.World.NextId() % pool.Count].DeepClone();
                int id = r.World.NextId();
                h["id"] = id;
                h["horse_id"] = id;
                h["user_card_id"] = id;
                h["kind"] = "race";
                if (!retry)
                {
                    r.World.Arr("horses").Add(h);
                }
                won.Add(C(h));
            }
            int buyTimes = free ? (int)pending["result"]["buy_times"] + 1 : 1;
            g["remain_buy_times"] = Math.Max(0, (int)g["remain_buy_times"] - (free ? 0 : 1));
            JsonObject result = new JsonObject
            {
                ["horse"] = won, ["list_omake"] = new JsonArray(), ["next_price"] = retry ? -1 : C(set["current_price"]), ["retry"] = retry,
                ["buy_times"] = buyTimes, ["remain_buy_times"] = C(g["remain_buy_times"])
            };
            r.World.Root["gacha_pending"] = retry ? new JsonObject { ["gacha_id"] = r.P(0), ["gacha_set"] = C(set["gacha_set"]), ["result"] = C(result) } : null;
            return Confirmed(r.World, result);
        }

        // The gachas with the set of a pending retry draw marked, so the client resumes it.
        private static JsonArray Gachas(World w)
        {
            JsonArray list = (JsonArray)w.Arr("gachas").DeepClone();
            JsonObject pending = w.Root["gacha_pending"] as JsonObject;
            foreach (JsonObject set in list.OfType<JsonObject>().Where(g => pending != null && g["gacha_id"].ToString() == (string)pending["gacha_id"])
                .SelectMany(g => g["gacha_set"].AsArray().OfType<JsonObject>()).Where(s => (string)s["gacha_set"] == (string)pending["gacha_set"]))
            {
                set["pendding_times"] = true;
                set["buy_times"] = C(pending["result"]["buy_times"]);
            }
            return list;
        }

        private static object Shop()
        {
            Add("shop/list_products", r => new JsonObject { ["product_list"] = C(r.World.Root["products"]), ["campaign_list"] = C(r.World.Root["shop_campaigns"]) ?? new JsonArray() });
            Add("shop/payment_status", r => new JsonObject { ["payment_server_isvalid"] = true, ["error"] = "" });
            Add("shop/buy_product", r =>
            {
                JsonObject p = r.World.Arr("products").Concat(r.World.Arr("shop_campaigns").SelectMany(c => c["product_list"].AsArray()))
                    .OfType<JsonObject>().FirstOrDefault(i => (string)i["id"] == r.P(0));
                string order = Regex.Match(FromSafeBase64(r.F("receipt")), "\"orderId\"\\s*:\\s*\"([^\"]+)\"").Groups[1].Value;
                if (p == null || order == "" || r.World.Root["refuse_next_receipt"] != null)
                {
                    r.World.Root["refuse_next_receipt"] = null;
                    return Reply.Error("PAYMENT_INVALID", "購入を確認できませんでした。");
                }
                if ((int)p["limit_sale"] > 0)
                {
                    p["remaining_number"] = Math.Max(0, (int)p["remaining_number"] - 1);
                }
                JsonObject s = (JsonObject)r.World.User["user_status"];
                s["charge_point_paid"] = (int)s["charge_point_paid"] + (int)p["point"];
                s["charge_point"] = (int)s["charge_point"] + (int)p["point"];
                r.World.Arr("payments").Add(new JsonObject
                {
                    ["id"] = r.World.NextId().ToString(), ["user_id"] = "1", ["product_id"] = C(p["id"]), ["product_name"] = C(p["name"]), ["name"] = C(p["name"]),
                    ["point"] = C(p["point"]), ["point_total"] = C(s["charge_point"]), ["type"] = 1, ["status"] = 1, ["created"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["type_name"] = "購入"
                });
                return new JsonObject { ["charge_point"] = C(s["charge_point"]), ["transaction_code"] = order, ["adjust_token"] = "" };
            });
            Add("shop/payment_log", r =>
            {
                // newest first, five a page
                JsonNode[] all = r.World.Arr("payments").Reverse().ToArray();
                int pages = Math.Max(1, (all.Length + 4) / 5), page = Math.Clamp(r.Int(0, 1), 1, pages);
                return new JsonObject
                {
                    ["payment_list"] = new JsonArray(all.Skip(page * 5 - 5).Take(5).Select(C).ToArray()), ["page"] = page, ["page_count"] = pages, ["payment_count"] = all.Length
                };
            });
            Add("gacha_base/all_gachas", r => new JsonObject
            {
                ["best_card_owner"] = new JsonArray(), ["gachas"] = Gachas(r.World),
                ["img_animation"] = new JsonObject { ["normal"] = new JsonArray("gacha/normal.png"), ["rare"] = new JsonArray("gacha/rare.png"), ["line"] = new JsonArray("gacha/line.png") }
            });
            Add("gacha_base/play_gacha", r => Gacha(r, true));
            Add("gacha_base/play_gacha_retry", r => Gacha(r, true));
            Add("gacha_base/view_result_pendding_retry", r => Gacha(r, false));
            Add("gacha_base/confirmed_result_retry", r =>
            {
                JsonObject pending = r.World.Root["gacha_pending"] as JsonObject;
                foreach (JsonNode h in pending?["result"]["horse"].AsArray() ?? new JsonArray())
                {
                    r.World.Arr("horses").Add(C(h));
                }
                r.World.Root["gacha_pending"] = null;
                return Confirmed(r.World);
            });
            Add("gacha_base/in_gacha_horses", r => C(r.World.Find("gachas", "gacha_id", r.P(0))?["highlight_horses"]) ?? new JsonArray());
            Add("recommend/character_serif", r => Reply.Ok(new JsonObject(), new JsonObject
            {
                ["header"] = (r.P(0) == "home" ? TutorialHeader(r.World, "naming") : r.P(0) == "breed" ? BirthHeader(r) : null) ?? new JsonObject { ["popup"] = new JsonArray(C(r.World.Arr("serifs")[r.World.NextId() % Math.Max(1, r.World.Arr("serifs").Count)])) }
            }));
            // a guide's lines by name (param2)
            Add("event/story", r => C(r.World.Root["stories"]?[r.P(1) ?? ""]) ?? new JsonObject { ["name"] = r.P(1), ["comment"] = "", ["data"] = new JsonObject { ["lines"] = new JsonArray() } });
            // a screen's tickers, or every ticker for no screen
            Add("event/show_ticker", r => new JsonObject
            {
                ["ticker_list"] = new JsonArray(r.World.Arr("tickers").Where(t => string.IsNullOrEmpty(r.P(0)) || (string)t["screen"] == r.P(0)).Select(C).ToArray())
            });
            Add("event/icon/get_event_icon", r => new JsonObject { ["event_id"] = 1, ["event_data"] = C(r.World.Root["event_icons"]) ?? new JsonArray() });
            // the flips are shown once: afterwards their cells stay cleared and the sheet is unchanged
            Add("event/bingo/get_bingo_info", r =>
            {
                JsonObject b = (JsonObject)r.World.Root["bingo"];
                JsonObject reply = (JsonObject)b.DeepClone();
                foreach (JsonNode f in b["flip_cell"].AsArray())
                {
                    b["layout"].AsArray().OfType<JsonObject>().First(c => (int)c["id"] == (int)f["id"])["status"] = 1;
                }
                b["flip_cell"] = new JsonArray();
                b["changed"] = false;
                return Confirmed(r.World, reply);
            });
            return null;
        }
    }
}
