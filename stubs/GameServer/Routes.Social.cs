// Stand-in for the game's server: presents, quests, news, friends, profile and gift codes.
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        private static JsonArray Where(World w, string list, Func<JsonObject, bool> keep)
        {
            return new JsonArray(w.Arr(list).OfType<JsonObject>().Where(keep).Select(o => (JsonNode)o.DeepClone()).ToArray());
        }

        private static JsonObject Page(JsonArray list)
        {
            return new JsonObject { ["data"] = list, ["total_records"] = list.Count, ["page"] = 1, ["total_page"] = 1, ["current_page"] = 1 };
        }

        private static object TakePresents(World w, Func<JsonObject, bool> pick)
        {
            JsonArray taken = Where(w, "presents", p => (int)p["status"] == 0 && pick(p));
            foreach (JsonObject p in w.Arr("presents").OfType<JsonObject>().Where(p => (int)p["status"] == 0 && pick(p)))
            {
                p["status"] = 1;
                JsonObject item = (int)p["type"] == 2 ? w.Find("items", "item_id", p["item_id"]) : null;
                if (item != null)
                {
                    item["amount"] = (int)item["amount"] + (int)p["amount"];
                }
                else if ((int)p["type"] == 1)
                {
                    SpendMoney(w, -(int)p["amount"]);
                }
            }
            int left = w.Arr("presents").Count(p => (int)p["status"] == 0);
            w.User["user_status"]["present_count"] = left;
            return Confirmed(w, new JsonObject
            {
                ["present_retrive"] = taken.Count, ["product_retrive"] = 0, ["full_facility"] = false, ["present_count"] = left,
                ["present_retrive_list"] = taken
            });
        }

        private static JsonObject Friend(Request r, int index)
        {
            return r.World.Find("friends", "user_id", r.P(index));
        }

        private static object Social()
        {
            Add("present/index", r =>
            {
                JsonArray list = Where(r.World, "presents", p => (int)p["status"] == r.Int(1));
                int pages = Math.Max(1, (list.Count + 9) / 10), page = Math.Clamp(r.Int(2, 1), 1, pages);
                return new JsonObject
                {
                    ["presents"] = new JsonArray(list.Skip((page - 1) * 10).Take(10).Select(C).ToArray()), ["current_page"] = page, ["total_page"] = pages,
                    ["present_count"] = r.World.Arr("presents").Count(p => (int)p["status"] == 0), ["list_total_count"] = list.Count, ["cache_key"] = ""
                };
            });
            Add("present/get", r => TakePresents(r.World, p => r.P(0) == null || r.P(0) == "type" && (int)p["type"] == r.Int(1) || p["id"].ToString() == r.P(0)));
            Add("present/get_list", r =>
            {
                string ids = FromSafeBase64(r.F("present_list"));
                JsonArray wanted = JsonNode.Parse(ids.Length > 0 ? ids : "[]").AsArray();
                return TakePresents(r.World, p => wanted.Any(id => id.ToString() == p["id"].ToString()));
            });
            Add("quest/index", r =>
            {
                JsonArray list = Where(r.World, "quests", q => (int)q["quest_category"] == r.Int(0));
                return new JsonObject
                {
                    ["quests"] = list, ["duration_time"] = "", ["max_receive"] = 10, ["max_level"] = 5, ["quest_count"] = list.Count, ["page"] = 1, ["page_count"] = 1
                };
            });
            Add("quest/detail", r =>
            {
                JsonObject q = r.World.Find("quests", "quest_id", r.P(0));
                if (q == null)
                {
                    return Reply.Error("QUEST_NOT_FOUND", "クエストが見つかりません。");
                }
                q["new_quest"] = 0;
                return new JsonObject { ["quest"] = C(q) };
            });
            Add("quest/gift", r =>
            {
                JsonObject q = r.World.Find("quests", "quest_id", r.P(0));
                if (q == null || (int)q["status"] != 10)
                {
                    return Reply.Error("QUEST_NOT_CLEARED", "まだ達成していません。");
                }
                q["status"] = 9;
                r.World.Arr("presents").Add(new JsonObject
                {
                    ["id"] = r.World.NextId(), ["to_user_id"] = 1, ["type"] = 1, ["item_id"] = 0, ["amount"] = C(q["point"]), ["from_user_id"] = 0, ["status"] = 0,
                    ["created"] = "2024-04-08 09:00:00", ["expiry_date"] = "2024-05-08 09:00:00", ["total_day_left"] = 30, ["indicate"] = C(q["quest_name"])
                });
                return Confirmed(r.World);
            });
            Add("news/news_list", r => new JsonObject { ["data"] = new JsonArray(r.World.Arr("news").Skip(Math.Max(0, r.Int(1, 1) - 1) * Math.Max(1, r.Int(0, 10))).Take(Math.Max(1, r.Int(0, 10))).Select(C).ToArray()) });
            Add("friend/invite_code", r => new JsonObject { ["invite_code"] = C(r.World.User["invite_code"]) });
            Add("friend/list_friends", r => Page(Where(r.World, "friends", f => (string)f["relation"] == "friend")));
            Add("friend/list_request", r => Page(Where(r.World, "friends", f => (string)f["relation"] == "request_in")));
            Add("friend/list_request_out_coming", r => Page(Where(r.World, "friends", f => (string)f["relation"] == "request_out")));
            Add("friend/list_users", r => Page(Where(r.World, "friends", f => (string)f["relation"] == "none")));
            Add("friend/find_user", r =>
            {
                JsonArray found = Where(r.World, "friends", f => (string)f["relation"] == "none" && ((string)f["nickname"] == r.P(0) || (string)f["invite_code"] == r.P(0)));
                return found.Count == 0 ? new JsonObject() : Page(found);
            });
            Func<string, string, Func<Request, object>> relate = (from, to) => r =>
            {
                JsonObject f = Friend(r, 0);
                if (f == null || from != null && (string)f["relation"] != from)
                {
                    return Reply.Error("FRIEND_NOT_FOUND", "ユーザーが見つかりません。");
                }
                f["relation"] = to;
                r.World.User["user_status"]["owner_friend"] = r.World.Arr("friends").Count(x => (string)x["relation"] == "friend");
                return Confirmed(r.World, new JsonObject { ["data"] = C(f), ["full_friend"] = false });
            };
            Add("friend/invite_by_id", relate("none", "request_out"));
            Add("friend/approved_friend", relate("request_in", "friend"));
            Add("friend/cancel_request", relate(null, "none"));
            Add("friend/remove_friend", relate("friend", "none"));
            Add("friend/invite_by_invite_code", r => Confirmed(r.World, new JsonObject { ["data"] = new JsonObject() }));
            Add("friend/view_present_before", r => new JsonObject { ["data"] = new JsonObject() });
            Add("profile/my_profile", r => new JsonObject { ["my_profile"] = C(r.World.Find("friends", "user_id", r.P(0)) ?? r.World.User["user_status"]) });
            // the asked owner's analysis: the player's own, or another owner's race record and official rank, medals and wins
            Add("user/user_analyze", r => r.P(0) == null || r.P(0) == r.World.User["id"].ToString() ? C(r.World.Root["analyze"]) ?? new JsonObject()
                : new JsonObject { ["release_official_race"] = true, ["history"] = C(Friend(r, 0)?["history"]), ["battle_info"] = C(r.World.Find("official_ranking", "user_id", r.P(0))) });
            Add("gift_code/receive_gift_with_code", r =>
            {
                JsonObject code = r.World.Find("gift_codes", "code", r.P(0));
                if (code == null || (bool)code["used"])
                {
                    return Reply.Error("GIFT_CODE_INVALID", "このコードは使えません。");
                }
                code["used"] = true;
                r.World.Arr("presents").Add(C(code["present"]));
                r.World.User["user_status"]["present_count"] = r.World.Arr("presents").Count(p => (int)p["status"] == 0);
                return Confirmed(r.World, new JsonObject { ["message"] = "プレゼントボックスに贈りました。" });
            });
            Add("user/change_jockey", r =>
            {
                string[] keys = { "jockey_pattern", "jockey_arm_pattern", "jockey_bgcolor", "jockey_fcolor", "jockey_arm_bgcolor", "jockey_arm_fcolor" };
                for (int i = 0; i < keys.Length && i < r.Params.Length; i++)
                {
                    r.World.User["user_status"][keys[i]] = r.Int(i);
                }
                return Confirmed(r.World, C(r.World.User["user_status"]));
            });
            return null;
        }
    }
}
