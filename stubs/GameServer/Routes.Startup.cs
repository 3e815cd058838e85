// Stand-in for the game's server: start, account, user, settings and timer requests.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        private static JsonNode C(JsonNode node) { return node?.DeepClone(); }

        private static object UserReply(World w)
        {
            JsonObject u = w.User;
            return new JsonObject
            {
                ["user"] = C(u), ["turn"] = C(u["turn"]), ["user_status"] = C(u["user_status"]), ["racepoint"] = RacePoint(u),
                ["token"] = C(u["token"]), ["turn_key"] = C(u["turn_key"]), ["max_partner"] = C(u["max_partner"]),
                ["tutorial_info"] = new JsonObject { ["current_tutorial_level"] = C(u["user_status"]["tutorial_level"]), ["next_tutorial_level"] = 0 }
            };
        }

        // A token as the game reads it: its user_id inside the encrypted JSON.
        private static string NewToken(Request r)
        {
            return CacheUserData.GenerateToken((int)r.World.User["id"], "key-" + r.World.NextId());
        }

        private static JsonObject RacePoint(JsonObject u)
        {
            return new JsonObject { ["point"] = C(u["turn"]["point"]), ["point_max"] = C(u["turn"]["point_max"]) };
        }

        // While the tutorial waits at its naming step (FINISH), the guide's popup for that moment.
        private static JsonObject TutorialHeader(World w, string moment)
        {
            return (string)w.User["client_tutorial_level"] != "FINISH" ? null : new JsonObject { ["popup"] = C(w.Root["tutorial_popups"][moment]) };
        }

        private static object Confirmed(World w, object data = null)
        {
            return Reply.Ok(data ?? new JsonObject(), new JsonObject { ["confirm_key"] = "confirm-" + w.NextId() });
        }

        private static void Startup()
        {
            Add("resource_version/check", r => new JsonObject
            {
                ["status"] = "LATEST", ["cache_expire_duration"] = 86400, ["intro_video"] = "", ["asset_url"] = "", ["rom"] = "1",
                ["current_version"] = new JsonObject { ["version"] = "1", ["rom_version_id"] = "1" }
            });
            Add("startup/check_rom_ver", r => new JsonObject
            {
                ["domain"] = "", ["android_force_download"] = false, ["apple_force_download"] = false,
                ["common_text_ver"] = 1, ["horse_card_tip_ver"] = 1, ["smartbeat_screenshot"] = false
            });
            Add("startup/check_token", r =>
            {
                JsonObject u = r.World.User;
                if (string.IsNullOrEmpty((string)u["token"]) || (string)u["device_id"] != r.DeviceId)
                {
                    return new JsonObject();
                }
                return new JsonObject
                {
                    ["token"] = C(u["token"]), ["user_id"] = C(u["id"]), ["user_name"] = C(u["nickname"]),
                    ["user_level"] = C(u["user_status"]["rank"]), ["client_tutorial_level"] = C(u["client_tutorial_level"])
                };
            });
            Add("startup/new_game", r =>
            {
                JsonObject u = r.World.User;
                u["device_id"] = r.DeviceId;
                u["token"] = NewToken(r);
                u["nickname"] = r.P(0) ?? "GUEST";
                u["user_status"]["nickname"] = C(u["nickname"]);
                u["user_status"]["tutorial_level"] = 0;
                u["client_tutorial_level"] = "FIRST_MEET_OWNER";
                return UserReply(r.World);
            });
            Add("startup/init", r => new JsonObject
            {
                ["news_count"] = r.World.Arr("news").Count, ["login_stamp_rally"] = C(r.World.User["login_stamp_rally"])
            });
            Add("startup/view_login_stamp", r =>
            {
                JsonObject stamp = C(r.World.User["login_stamp_rally"]).AsObject();
                stamp["current_view"] = r.Int(0) > 0 ? r.Int(0) : C(stamp["current_card"]);
                return new JsonObject { ["login_stamp_rally"] = stamp };
            });
            Add("startup/login_bonus", r => new JsonObject { ["login_stamp_rally"] = C(r.World.User["login_stamp_rally"]) });
            Add("user/status", r => UserReply(r.World));
            Add("user/turn_refresh", r =>
            {
                JsonObject turn = C(r.World.User["turn"]).AsObject();
                turn["next_bonus"] = 300;
                turn["bonus_period"] = 600;
                return new JsonObject { ["turn"] = turn, ["racepoint"] = RacePoint(r.World.User) };
            });
            Add("user/assets", r => new JsonObject
            {
                ["tips"] = C(r.World.Root["tips"]),
                ["all_user_items"] = new JsonArray(r.World.Arr("items").Select(i => (JsonNode)new JsonObject
                {
                    ["item_id"] = C(i["item_id"]), ["amount"] = C(i["amount"]), ["type"] = C(i["type"])
                }).ToArray()),
                ["apple_checking"] = false, ["android_checking"] = false, ["windowPhone_checking"] = false,
                ["active_horse_items"] = new JsonObject { ["foal_horse"] = true, ["save_horse"] = true, ["race_horse"] = true, ["retired_horse"] = true }
            });
            Add("recommend/image_list", r => C(r.World.Root["recommend_images"]));
            Add("startup/menu_layout", r => new JsonObject { ["layout"] = C(r.World.Root["menu_layout"]) });
            Add("user/user_config", r => C(r.World.User["settings"]));
            Add("user/change_notification_setting", r =>
            {
                r.World.User["settings"]["notification_setting"] = r.P(0) == "1" || r.P(0) == "true" || r.P(0) == "True";
                return C(r.World.User["settings"]);
            });
            Add("user/change_auto_card_combination", r =>
            {
                string[] keys = { "auto_card_combination_n", "auto_card_combination_r", "auto_card_combination_sr", "auto_card_combination_ur" };
                r.World.User["settings"][keys[Math.Clamp(r.Int(0), 0, keys.Length - 1)]] = r.P(1) == "1";
                return C(r.World.User["settings"]);
            });
            Add("gacha_base/check_remain_time", r => new JsonArray(r.World.Arr("gachas").Select(g => C(g)).ToArray()));
            Add("quest/check_remain_time", r => new JsonArray(r.World.Arr("quests").Select(g => C(g)).ToArray()));
            Add("startup/check_time_open", r => new JsonObject());
            Add("cache/create", r => new JsonObject());
            Add("shop_item/get_sale_time", r => new JsonObject { ["sale_status"] = false, ["sale_time"] = 0, ["sale_items"] = new JsonArray() });
            // the server counts each campaign down from the first request; ended ones drop out
            Add("campaign/list_race_campaign", r =>
            {
                r.World.Root["campaign_clock"] ??= DateTime.Now.Ticks;
                double gone = (DateTime.Now - new DateTime((long)r.World.Root["campaign_clock"])).TotalSeconds;
                return new JsonArray(r.World.Arr("campaigns").OfType<JsonObject>().Where(c => double.Parse(c["time_to_end_dt"].ToString()) > gone).Select(c =>
                {
                    JsonNode live = C(c);
                    live["time_to_end_dt"] = Math.Ceiling(double.Parse(c["time_to_end_dt"].ToString()) - gone);
                    return live;
                }).ToArray());
            });
            Add("confirmation/get", r => C(r.World.Root["crashes"]));
            Add("confirmation/confirm", r => new JsonObject());
            Add("tutorial/next_tutorial", r =>
            {
                JsonObject u = r.World.User;
                u["user_status"]["tutorial_level"] = r.Int(0);
                u["client_tutorial_level"] = r.F("client_tutorial_level") ?? (r.Int(0) >= 999 ? "COMPLETE" : (string)u["client_tutorial_level"]);
                return new JsonObject { ["tutorial_level"] = r.Int(0) };
            });
            Add("user/change_other_name", r =>
            {
                JsonObject s = (JsonObject)r.World.User["user_status"];
                if (r.P(0) == "1")
                {
                    s["crown_name"] = r.P(1);
                    s["crown_position"] = r.Int(2);
                }
                else
                {
                    r.World.User["nickname"] = r.P(1);
                    s["nickname"] = r.P(1);
                    if (r.P(2) != null)
                    {
                        s["farm_name"] = r.P(2);
                    }
                }
                JsonObject header = TutorialHeader(r.World, "named");
                return header == null ? Confirmed(r.World, C(s)) : Reply.Ok(C(s), new JsonObject { ["confirm_key"] = "confirm-" + r.World.NextId(), ["header"] = header });
            });
        }
    }
}
