// Stand-in for the game's server: battle races, official races and ranking, tournaments and user battles.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        private static JsonObject RaceList(World w, Func<JsonObject, bool> keep)
        {
            JsonArray list = Where(w, "battle_races", keep);
            return new JsonObject
            {
                ["data"] = list, ["current_page"] = 1, ["total_page"] = 1, ["is_last_page"] = true, ["last_time"] = "", ["list_total_count"] = list.Count, ["cache_key"] = ""
            };
        }

        private static JsonObject SavedHorses(World w, string listKey)
        {
            JsonArray list = Horses(w, "saved");
            return new JsonObject { [listKey] = list, ["current_page"] = 1, ["total_page"] = 1, ["list_total_count"] = list.Count };
        }

        private static JsonArray Options(params string[] values)
        {
            JsonArray list = new JsonArray(values.Select((v, i) => (JsonNode)new JsonObject { ["key"] = i + 1, ["value"] = v }).ToArray());
            list.Add(new JsonObject { ["default"] = 1 });
            return list;
        }

        private static JsonObject RankStatus(World w)
        {
            JsonObject b = (JsonObject)w.Root["analyze"]["battle_info"];
            return new JsonObject
            {
                ["user_id"] = C(w.User["id"]), ["user_name"] = C(w.User["nickname"]), ["rank"] = C(b["rank"]), ["level"] = C(b["level"]), ["medal"] = C(b["medal"]),
                ["order_number"] = 1, ["status"] = 0, ["need_medal"] = 10, ["need_win"] = 3, ["next_rank"] = (int)b["rank"] + 1, ["next_level"] = 1, ["list_bonus"] = new JsonArray()
            };
        }

        // Enters saved horses (ids) into a battle race of the world.
        private static object Enter(Request r, string ids)
        {
            JsonObject race = r.World.Find("battle_races", "race_id", r.P(0));
            if (race == null)
            {
                return Reply.Error("RACE_NOT_FOUND", "レースが見つかりません。");
            }
            foreach (string id in (ids ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                JsonObject h = r.World.Find("horses", "id", id) ?? r.World.Find("horses", "horse_save_id", id);
                if (h != null)
                {
                    race["entries"] = race["entries"] as JsonArray ?? new JsonArray();
                    race["entries"].AsArray().Add(C(h["id"]));
                    race["total_horse_join"] = race["entries"].AsArray().Count;
                    race["count_owner_horses"] = race["entries"].AsArray().Count;
                    race["is_entry"] = true;
                }
            }
            return Confirmed(r.World);
        }

        private static JsonObject BattleBefore(World w, JsonObject race)
        {
            return BeforeRace(w, race, w.Find("horses", "id", race["entries"]?.AsArray().FirstOrDefault()) ?? Horses(w, "saved").OfType<JsonObject>().FirstOrDefault());
        }

        private static JsonObject Tournament(World w)
        {
            JsonObject t = (JsonObject)w.Root["tournament"];
            JsonObject info = (JsonObject)t.DeepClone();
            info.Remove("entries");
            return new JsonObject
            {
                ["tournament_info"] = info, ["horse_info"] = new JsonArray((t["entries"] as JsonArray ?? new JsonArray()).Select(id => C(w.Find("horses", "id", id))).Where(h => h != null).ToArray()),
                ["layer_info"] = new JsonObject { ["current_layer"] = 1, ["total_layer"] = 3, ["current_layer_name"] = "予選", ["next_layer_name"] = "準決勝" },
                ["race_info"] = C(w.Arr("battle_races").FirstOrDefault()), ["race_list_result"] = new JsonArray(), ["register_point"] = 1, ["recover_point_need"] = 0
            };
        }

        private static object Battles()
        {
            Add("battle_race/flow_race_badge", r => new JsonObject
            {
                ["have_new"] = false, ["count_horses_entry_list"] = 0, ["count_horses_flow_list"] = 0, ["count_not_view"] = 0, ["have_new_official_race"] = false,
                ["count_not_view_official_race"] = 0, ["remain_create_free_battle_race"] = 3, ["release_official_race"] = C(r.World.Root["analyze"]["release_official_race"]),
                ["enable_tournament"] = true, ["enable_free_battle"] = true, ["message_tournament"] = "", ["message_freebattle"] = "", ["is_tip_webview"] = false,
                ["tip_url"] = "", ["tip_official_race_url"] = "", ["rank_status"] = RankStatus(r.World), ["remain_create_on_day_official_race"] = 3
            });
            Add("battle_race/entry_race_list", r => RaceList(r.World, b => (r.P(2) == "1") == (bool)b["is_official_race"]));
            Add("battle_race/flow_race_list", r => RaceList(r.World, b => (r.P(2) == "1") == (bool)b["is_official_race"]));
            Add("battle_race/view_race_list", r => RaceList(r.World, b => !(bool)b["is_official_race"]));
            Add("battle_race/entry_race_recommend", r => RaceList(r.World, b => !(bool)b["is_official_race"]));
            Add("battle_race/search_race_by_id", r =>
            {
                JsonObject race = r.World.Find("battle_races", "race_code", r.P(0)) ?? r.World.Find("battle_races", "race_id", r.P(0));
                return race == null ? Reply.Ok(null) : new JsonObject { ["race"] = C(race) };
            });
            Add("battle_race/view_horses_in_race", r =>
            {
                JsonObject race = r.World.Find("battle_races", "race_id", r.P(0));
                return new JsonObject
                {
                    ["race_data"] = C(race), ["horse_list"] = new JsonArray((race?["entries"] as JsonArray ?? new JsonArray()).Select(id => C(r.World.Find("horses", "id", id))).Where(h => h != null).ToArray())
                };
            });
            Add("battle_race/update_race", r =>
            {
                JsonObject race = r.World.Find("battle_races", "race_id", r.P(0));
                if (race == null)
                {
                    return Reply.Error("RACE_NOT_FOUND", "レースが見つかりません。");
                }
                race["access_type"] = r.Int(1);
                return new JsonObject { ["result"] = true };
            });
            Add("battle_race/cancel_race", r =>
            {
                JsonObject race = r.World.Find("battle_races", "race_id", r.P(0));
                if (race == null)
                {
                    return Reply.Error("RACE_NOT_FOUND", "レースが見つかりません。");
                }
                r.World.Arr("battle_races").Remove(race);
                return new JsonObject { ["result"] = true };
            });
            Add("battle_race/create_race_options", r =>
            {
                JsonArray grass = new JsonArray(1200, 1600, 2000, 2400, new JsonObject { ["default"] = 1600 });
                JsonArray dirt = new JsonArray(1200, 1800, new JsonObject { ["default"] = 1200 });
                JsonArray tracks = new JsonArray(
                    new JsonObject { ["key"] = 1, ["value"] = "東京", ["img_url"] = "track/1.png", ["distance"] = new JsonObject { ["1"] = C(grass), ["2"] = C(dirt) } },
                    new JsonObject { ["default"] = 1 });
                return new JsonObject
                {
                    ["distance_list"] = new JsonObject { ["1"] = grass, ["2"] = dirt }, ["track_list"] = tracks, ["ground"] = Options("芝", "ダート"),
                    ["age_limit"] = Options("制限なし", "3歳"), ["run_start_time"] = Options("30分後", "1時間後"), ["sex"] = Options("制限なし", "牝馬限定"),
                    ["option_rank"] = Options("制限なし"), ["cost"] = 0, ["current_race"] = r.World.Arr("battle_races").Count, ["time_server"] = "2024-04-08 09:00:00",
                    ["is_created_max_race"] = false
                };
            });
            Add("battle_race/check_input", r =>
            {
                string name = r.F("race_name") ?? "";
                return name.Length == 0 || name.Length > 20 ? Reply.Error("RACE_NAME_INVALID", "レース名を確認してください。") : new JsonObject { ["result"] = true };
            });
            Add("battle_race/create_race", r =>
            {
                string name = r.F("race_name") ?? "";
                if (name.Length == 0)
                {
                    return Reply.Error("RACE_NAME_INVALID", "レース名を確認してください。");
                }
                int id = r.World.NextId();
                JsonObject race = new JsonObject
                {
                    ["race_id"] = id, ["id"] = id, ["race_code"] = "B" + id, ["race_name"] = name, ["race_distance"] = r.Int(0, 1600), ["race_ground"] = r.Int(1, 1),
                    ["track_id"] = r.Int(6, 1), ["track_name"] = "東京", ["race_grade"] = 6, ["race_no"] = 11, ["prize"] = 0, ["list_prize"] = new JsonArray(0, 0, 0, 0, 0),
                    ["fullgate"] = 8, ["access_type"] = r.Int(4), ["race_sex"] = r.Int(7) == 2 ? "牝馬限定" : "", ["is_official_race"] = false, ["race_owner_id"] = C(r.World.User["id"]),
                    ["race_owner_name"] = C(r.World.User["nickname"]), ["start_time"] = "", ["remain_time"] = 1800, ["entries"] = new JsonArray()
                };
                r.World.Arr("battle_races").Add(race);
                Request enter = new Request { Route = r.Route, Form = r.Form, World = r.World, Params = new[] { id.ToString() } };
                Enter(enter, r.P(5));
                return new JsonObject { ["refresh"] = true, ["race_id"] = id };
            });
            Add("battle_race/entry", r => Enter(r, r.P(1)));
            Add("battle_race/official_race/entry", r => Enter(r, r.P(1)));
            Add("battle_race/before_race", r =>
            {
                JsonObject race = r.World.Find("battle_races", "race_id", r.P(0));
                return race == null ? Reply.Error("RACE_NOT_FOUND", "レースが見つかりません。") : BattleBefore(r.World, race);
            });
            Add("battle_race/official_race/top_list", r => new JsonObject
            {
                ["rank"] = r.Int(0, 1), ["level"] = r.Int(1, 1), ["need_medal"] = 10, ["need_win"] = 3, ["my_rank"] = RankStatus(r.World),
                ["rank_list"] = new JsonArray(RankStatus(r.World), new JsonObject { ["user_id"] = 2, ["user_name"] = "アオイ", ["order_number"] = 2, ["rank"] = 1, ["level"] = 1, ["medal"] = 0 })
            });
            Add("battle_race/official_race/rank_up", r =>
            {
                JsonObject b = (JsonObject)r.World.Root["analyze"]["battle_info"];
                b["rank"] = (int)b["rank"] + 1;
                return RankStatus(r.World);
            });
            Add("horse_save/horse_save_list_for_race", r => SavedHorses(r.World, "data"));
            Add("tournament/top", r => new JsonObject { ["list_tournament"] = new JsonArray(Tournament(r.World)), ["message"] = "" });
            Add("tournament/list_meeting", r => new JsonObject { ["list_tournament"] = new JsonArray(Tournament(r.World)), ["message"] = "" });
            Add("tournament/info", r => Tournament(r.World));
            Add("tournament/entry", r =>
            {
                JsonObject t = (JsonObject)r.World.Root["tournament"];
                JsonObject h = Horse(r, 2) ?? r.World.Find("horses", "horse_save_id", r.P(2));
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                t["entries"] = t["entries"] as JsonArray ?? new JsonArray();
                t["entries"].AsArray().Add(C(h["id"]));
                return Tournament(r.World);
            });
            Add("tournament/time_schedule", r => new JsonArray(new JsonObject
            {
                ["name"] = "予選", ["start_datetime"] = 0, ["layer_index"] = 1, ["round_type"] = 1,
                ["list_race"] = new JsonArray(r.World.Arr("battle_races").Take(1).Select(b => C(b)).ToArray())
            }));
            Add("tournament/horse_final_list", r => new JsonArray(Horses(r.World, "saved").OfType<JsonObject>().Select((h, i) => (JsonNode)new JsonObject
            {
                ["horse_id"] = C(h["id"]), ["name"] = C(h["name"]), ["user_id"] = C(r.World.User["id"]), ["goal_rank"] = i + 1, ["gate_no"] = i + 1
            }).ToArray()));
            Add("user_battle/status", r => new JsonObject
            {
                ["created_race_number"] = r.World.Arr("battle_races").Count(b => b["race_owner_id"]?.ToString() == r.World.User["id"]?.ToString()), ["max_race_number"] = 3
            });
            Add("user_battle/create_race_options", r => Table["battle_race/create_race_options"](r));
            Add("user_battle/create_race", r =>
            {
                Request create = new Request
                {
                    Route = r.Route, World = r.World, Form = new System.Collections.Generic.Dictionary<string, string> { ["race_name"] = r.P(0) },
                    Params = new[] { r.P(3), r.P(2), "0", "0", r.P(5), "" }
                };
                return Table["battle_race/create_race"](create);
            });
            Add("user_battle/entry_race_list", r => RaceList(r.World, b => !(bool)b["is_official_race"] && b["entries"] != null));
            Add("user_battle/view_race_list", r => RaceList(r.World, b => !(bool)b["is_official_race"]));
            Add("user_battle/entry_race_recommend", r => RaceList(r.World, b => !(bool)b["is_official_race"]));
            Add("user_battle/entry", r => Enter(r, r.P(1)));
            Add("user_battle/before_race", r => Table["battle_race/before_race"](r));
            return null;
        }
    }
}
