// Stand-in for the game's server: stable, horse lists and details, saved horses, naming, selling and retiring.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        private static JsonArray Horses(World w, params string[] kinds)
        {
            return Where(w, "horses", h => kinds.Contains((string)h["kind"]));
        }

        private static int Price(JsonObject h)
        {
            return 1000 * (int)h["rarity"];
        }

        private static JsonObject HorseList(World w, JsonArray list)
        {
            foreach (JsonObject h in list.OfType<JsonObject>())
            {
                h["price"] = Price(h);
                h["from_card"] = (string)h["kind"] == "stallion" || (string)h["kind"] == "mare";
                h["rankup_star"] = C(h["rankup_star"]) ?? 1;
            }
            return new JsonObject
            {
                ["horses"] = list, ["total_count"] = list.Count, ["list_total_count"] = list.Count, ["max_space"] = 10, ["cache_key"] = "",
                ["male_count"] = list.Count(h => (int)h["sex"] == 2), ["female_count"] = list.Count(h => (int)h["sex"] == 1),
                ["foal_count"] = list.Count(h => (string)h["kind"] == "foal"), ["total_without_race_horses_count"] = list.Count(h => (string)h["kind"] != "race"),
                ["max_horse_save_entry"] = 10
            };
        }

        // A list as the sort/filter panel asks for it: the post fields sort_option, filter_option ("sex male") and limit_option.
        private static JsonObject SortFiltered(Request r, JsonArray list)
        {
            Func<string, JsonNode> field = key => r.F(key) == null ? null : JsonNode.Parse(FromSafeBase64(r.F(key)));
            string[] filters = field("filter_option")?.AsArray().Select(f => (string)f).ToArray() ?? Array.Empty<string>();
            int[] sexes = filters.Select(f => f == "sex male" ? 2 : f == "sex female" ? 1 : 0).Where(x => x > 0).ToArray();
            string sort = (string)field("sort_option") ?? "rarity";
            JsonObject[] all = list.OfType<JsonObject>().Where(h => sexes.Length == 0 || sexes.Contains((int)h["sex"])).ToArray();
            all = (sort == "name" ? all.OrderBy(h => (string)h["name"]) : sort == "age" ? all.OrderBy(h => r.World.Int((JsonObject)h["age"], "year"))
                : all.OrderByDescending(h => (int)h["rarity"])).ToArray();
            JsonObject limit = field("limit_option") as JsonObject;
            int from = limit == null ? 0 : int.Parse((string)limit["from"]), to = limit == null ? all.Length - 1 : int.Parse((string)limit["to"]);
            JsonObject reply = HorseList(r.World, new JsonArray(all.Skip(from).Take(Math.Max(0, to - from + 1)).Select(C).ToArray()));
            reply["list_total_count"] = all.Length;
            return reply;
        }

        // A card one rarity up: each stat a little higher.
        private static JsonObject RarityUp(JsonObject h)
        {
            h["rarity"] = Math.Min(5, (int)h["rarity"] + 1);
            foreach (string stat in StatNames)
            {
                h[stat + "_percentage"] = Math.Min(100, (int)h[stat + "_percentage"] + 5);
            }
            return h;
        }

        private static JsonObject Horse(Request r, int index)
        {
            return r.World.Find("horses", "id", r.P(index)) ?? r.World.Find("horses", "user_card_id", r.P(index));
        }

        private static object HorseRoutes()
        {
            string[][] modes = { new[] { "race", "stallion", "mare", "foal" }, new[] { "stallion", "mare" }, new[] { "stallion", "mare" }, new[] { "foal" }, new[] { "foal" } };
            Add("horse/horse_list", r => StableHorses(r.World));
            Add("horse/custom_list", r =>
            {
                JsonArray list = Horses(r.World, modes[Math.Clamp(r.Int(0), 0, 4)]);
                int sex = r.Int(1);
                return SortFiltered(r, sex > 0 ? new JsonArray(list.Where(h => (int)h["sex"] == sex).Select(C).ToArray()) : list);
            });
            Add("horse/base_cards_same_horses_list", r => SortFiltered(r, Horses(r.World, "stallion", "mare")));
            Add("horse/same_horse_user_cards_list", r =>
            {
                JsonObject h = Horse(r, 0);
                return SortFiltered(r, Where(r.World, "horses", m => h != null && m != h && m["card_id"]?.ToString() == h["card_id"]?.ToString() && (int)m["type"] == 11));
            });
            Add("card/card_predict_rarity_up", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                JsonObject up = RarityUp((JsonObject)HorseList(r.World, new JsonArray(C(h)))["horses"][0].DeepClone());
                up["rankup_result"] = (int)h["rarity"] < 5;
                return new JsonObject { ["params_up"] = up };
            });
            Add("horse_save/horse_list", r =>
            {
                JsonObject list = HorseList(r.World, Horses(r.World, "saved"));
                list["data"] = SavedHorses(r.World, "data")["data"].DeepClone();
                list["total_page"] = 1;
                return list;
            });
            Add("horse_save/save", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                JsonObject saved = (JsonObject)h.DeepClone();
                saved["id"] = r.World.NextId();
                saved["horse_save_id"] = C(saved["id"]);
                saved["kind"] = "saved";
                r.World.Arr("horses").Add(saved);
                r.World.User["user_status"]["horse_save"] = r.World.Arr("horses").Count(x => (string)x["kind"] == "saved");
                return Confirmed(r.World, C(saved));
            });
            Add("horse_save/remove", r =>
            {
                JsonObject h = r.World.Find("horses", "horse_save_id", r.P(0));
                if (h != null)
                {
                    r.World.Arr("horses").Remove(h);
                }
                return Confirmed(r.World);
            });
            Add("card/lock_card", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h != null)
                {
                    h["lock_temp"] = r.P(1) == "1";
                }
                return C(h) ?? new JsonObject();
            });
            Add("horse/horse_name", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                h["name"] = r.P(1);
                h["horse_name"] = r.P(1);
                return new JsonObject();
            });
            Add("horse/auto_name", r => new JsonObject { ["name"] = "ミドリノツバサ", ["horse_name"] = "ミドリノツバサ" });
            Func<Request, object> sell = r =>
            {
                int money = 0;
                JsonObject status = (JsonObject)r.World.User["user_status"];
                foreach (string id in (r.P(0) ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    JsonObject h = r.Route == "card/sell_card" ? r.World.Find("horses", "user_card_id", id) : r.World.Find("horses", "id", id);
                    if (h == null || (bool)h["is_locked"] || h["lock_temp"] != null && (bool)h["lock_temp"])
                    {
                        return Reply.Error("HORSE_CANNOT_SELL", "この馬は売却できません。");
                    }
                    money += Price(h);
                    r.World.Arr("horses").Remove(h);
                    string count = (string)h["kind"] == "foal" ? "owner_horse_foal" : (int)h["sex"] == 2 ? "owner_card_male" : "owner_card_female";
                    status[count] = r.World.Int(status, count) - 1;
                }
                SpendMoney(r.World, -money);
                return Confirmed(r.World, new JsonObject { ["get_money"] = money, ["user_money"] = C(r.World.User["user_status"]["user_money"]) });
            };
            Add("horse/sell_horse", sell);
            Add("card/sell_card", sell);
            Func<Request, object> detail = r => C(Horse(r, 0)) ?? C(r.World.Arr("horses")[0]);
            foreach (string route in new[] { "horse/horsedetail", "horse_save/view_full", "horse/partner_info" })
            {
                Add(route, detail);
            }
            // The detail screen's reply: the horse (basic_info), its partners, its race record and its pedigree.
            foreach (string route in new[] { "horse/race_horse_detail", "horse_save/detail", "horse/foal_horse_detail", "horse/real_horse_detail", "horse/retired_horse_detail" })
            {
                Add(route, r =>
                {
                    JsonObject h = Horse(r, 0);
                    if (h == null)
                    {
                        return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                    }
                    JsonObject basic = (JsonObject)HorseList(r.World, new JsonArray(C(h)))["horses"][0].DeepClone();
                    return new JsonObject
                    {
                        ["basic_info"] = basic, ["partner_info"] = C(h["partners"]) ?? new JsonArray(), ["blood_info"] = Blood(r.World, h),
                        ["race_history"] = new JsonObject { ["analyst_results"] = new JsonObject { ["race_name"] = "", ["goal_rank"] = "" }, ["race_histories"] = new JsonArray() }
                    };
                });
            }
            foreach (string route in new[] { "horse/race_history", "horse_save/race_history" })
            {
                Add(route, r => new JsonObject
                {
                    ["analyst_results"] = new JsonObject { ["race_name"] = "", ["goal_rank"] = "" }, ["race_histories"] = C(r.World.Root["race_history"]) ?? new JsonArray()
                });
            }
            Add("horse/blood_info", r => (object)Blood(r.World, Horse(r, 0)) ?? Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。"));
            Func<Request, object> retire = r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                h["kind"] = "retired";
                h["type"] = 12;
                // the ceremony's story: flow 5 replays the best race, then the farewell
                JsonObject best = r.World.Arr("race_history").OfType<JsonObject>().OrderBy(x => r.World.Int(x, "rank")).FirstOrDefault();
                JsonObject reply = (JsonObject)C(h);
                reply["flow"] = 5;
                reply["print_winning_money"] = C(h["money"]) ?? "0";
                reply["list_friend_request"] = new JsonArray();
                reply["history"] = new JsonObject
                {
                    ["name"] = C(h["name"]), ["blood"] = "父" + h["titi_name"] + "、母" + h["haha_name"], ["debut"] = C(h["race_count"]) + "戦" + C(h["win_count"]) + "勝",
                    ["review"] = "お疲れさまでした。", ["won_stake_races"] = new JsonArray(),
                    ["representive_race"] = best == null ? null : new JsonObject { ["race"] = C(best["race_id"]), ["content"] = best["race_name"] + " " + best["rank"] + "着" }
                };
                return Confirmed(r.World, reply);
            };
            Add("care/retire", retire);
            Add("farm/retire", retire);
            return null;
        }
    }
}
