// Stand-in for the game's server: shop, gacha, navigator lines, events and campaigns.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        private static object Gacha(Request r, bool charge)
        {
            JsonObject g = r.World.Find("gachas", "gacha_id", r.P(0));
            if (g == null)
            {
                return Reply.Error("GACHA_NOT_FOUND", "このガチャは終了しました。");
            }
            int times = Math.Max(1, r.Int(2, 1));
            if (charge && !r.World.Spend((int)g["payment_amount"] * times))
            {
                return NotEnough();
            }
            JsonArray pool = g["highlight_horses"].AsArray();
            JsonArray won = new JsonArray();
            for (int i = 0; i < times; i++)
            {
                JsonObject h = (JsonObject)pool[(r.World.NextId() + i) % pool.Count].DeepClone();
                int id = r.World.NextId();
                h["id"] = id;
                h["horse_id"] = id;
                h["user_card_id"] = id;
                h["kind"] = "race";
                r.World.Arr("horses").Add(h);
                won.Add(C(h));
            }
            return Confirmed(r.World, new JsonObject
            {
                ["horse"] = won, ["list_omake"] = new JsonArray(), ["next_price"] = C(g["payment_amount"]), ["retry"] = false,
                ["buy_times"] = times, ["remain_buy_times"] = 99
            });
        }

        private static object Shop()
        {
            Add("shop/list_products", r => new JsonObject { ["product_list"] = C(r.World.Root["products"]), ["campaign_list"] = new JsonArray() });
            Add("shop/payment_status", r => new JsonObject { ["payment_server_isvalid"] = true, ["error"] = "" });
            Add("shop/buy_product", r =>
            {
                JsonObject p = r.World.Find("products", "platform_product_id", r.P(0)) ?? r.World.Find("products", "id", r.P(0));
                if (p == null || string.IsNullOrEmpty(r.F("receipt") ?? r.F("recept") ?? r.P(1)))
                {
                    return Reply.Error("PAYMENT_INVALID", "購入を確認できませんでした。");
                }
                JsonObject s = (JsonObject)r.World.User["user_status"];
                s["charge_point_paid"] = (int)s["charge_point_paid"] + (int)p["point"];
                s["charge_point"] = (int)s["charge_point"] + (int)p["point"];
                r.World.Arr("payments").Add(new JsonObject
                {
                    ["id"] = r.World.NextId().ToString(), ["user_id"] = "1", ["product_id"] = C(p["id"]), ["product_name"] = C(p["name"]), ["name"] = C(p["name"]),
                    ["point"] = C(p["point"]), ["point_total"] = C(s["charge_point"]), ["type"] = 1, ["status"] = 1, ["created"] = "2024-04-08 09:00:00", ["type_name"] = "購入"
                });
                return new JsonObject { ["charge_point"] = C(s["charge_point"]), ["transaction_code"] = "T" + r.World.NextId(), ["adjust_token"] = "" };
            });
            Add("shop/payment_log", r => new JsonObject
            {
                ["payment_list"] = C(r.World.Arr("payments")), ["page"] = 1, ["page_count"] = 1, ["payment_count"] = r.World.Arr("payments").Count
            });
            Add("gacha_base/all_gachas", r => new JsonObject
            {
                ["best_card_owner"] = new JsonArray(), ["gachas"] = C(r.World.Arr("gachas")),
                ["img_animation"] = new JsonObject { ["normal"] = new JsonArray("gacha/normal.png"), ["rare"] = new JsonArray("gacha/rare.png"), ["line"] = new JsonArray("gacha/line.png") }
            });
            Add("gacha_base/play_gacha", r => Gacha(r, true));
            Add("gacha_base/play_gacha_retry", r => Gacha(r, true));
            Add("gacha_base/view_result_pendding_retry", r => Gacha(r, false));
            Add("gacha_base/confirmed_result_retry", r => Confirmed(r.World));
            Add("gacha_base/in_gacha_horses", r => C(r.World.Find("gachas", "gacha_id", r.P(0))?["highlight_horses"]) ?? new JsonArray());
            Add("recommend/character_serif", r => Reply.Ok(new JsonObject(), new JsonObject
            {
                ["header"] = new JsonObject { ["popup"] = new JsonArray(C(r.World.Arr("serifs")[r.World.NextId() % Math.Max(1, r.World.Arr("serifs").Count)])) }
            }));
            Add("event/story", r => C(r.World.Root["story"]) ?? new JsonObject());
            Add("event/show_ticker", r => new JsonObject { ["ticker_list"] = C(r.World.Root["tickers"]) ?? new JsonArray() });
            Add("event/icon/get_event_icon", r => new JsonObject { ["event_id"] = 1, ["event_data"] = new JsonArray() });
            Add("event/bingo/get_bingo_info", r => C(r.World.Root["bingo"]) ?? new JsonObject());
            return null;
        }
    }
}
