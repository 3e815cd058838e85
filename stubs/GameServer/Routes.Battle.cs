// Stand-in for the game's server: battle races, official races and ranking, tournaments and user battles.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        // A list of battle races; a page above 0 gives that page of five (the user battle lists).
        private static JsonObject RaceList(World w, Func<JsonObject, bool> keep, int page = 0)
        {
            JsonArray list = Where(w, "battle_races", keep);
            int pages = page > 0 ? Math.Max(1, (list.Count + 4) / 5) : 1;
            list = page > 0 ? new JsonArray(list.Skip((page - 1) * 5).Take(5).Select(b => C(b)).ToArray()) : list;
            return new JsonObject
            {
                ["data"] = list, ["current_page"] = Math.Max(page, 1), ["total_page"] = pages, ["is_last_page"] = true, ["last_time"] = "", ["list_total_count"] = list.Count, ["cache_key"] = ""
            };
        }

        // Saved horses as the battle lists read them: present, whether they meet the race's sex limit, the suggested tactic
        // and whether they are entered in a battle race.
        private static JsonObject SavedHorses(World w, string listKey, JsonObject race = null)
        {
            JsonArray list = Horses(w, "saved");
            foreach (JsonObject h in list.OfType<JsonObject>())
            {
                h["exist"] = true;
                h["meet_condition"] = (string)race?["race_sex"] != "牝馬限定" || (int)h["sex"] == 1;
                h["instantaneousforce"] = (C(h["best_tactic"]) ?? 1).ToString();
                h["is_entry"] = w.Arr("battle_races").Any(b => (b["entries"] as JsonArray)?.Any(e => e.ToString() == h["id"].ToString()) == true);
            }
            return new JsonObject { [listKey] = list, ["current_page"] = 1, ["total_page"] = 1, ["list_total_count"] = list.Count };
        }

        private static JsonArray Options(params string[] values)
        {
            JsonArray list = new JsonArray(values.Select((v, i) => (JsonNode)new JsonObject { ["key"] = i + 1, ["value"] = v }).ToArray());
            list.Add(new JsonObject { ["default"] = 1 });
            return list;
        }

        // The official ranking of one tier (rank) and level: the world's other owners and the player, most medals first.
        private static JsonArray Ranking(World w, int rank, int level)
        {
            JsonObject b = (JsonObject)w.Root["analyze"]["battle_info"];
            JsonObject me = new JsonObject { ["user_id"] = C(w.User["id"]), ["user_name"] = C(w.User["nickname"]), ["rank"] = C(b["rank"]), ["level"] = C(b["level"]), ["medal"] = C(b["medal"]), ["win_in_rank"] = C(b["win_in_rank"]) };
            JsonObject[] rows = w.Arr("official_ranking").OfType<JsonObject>().Select(o => (JsonObject)o.DeepClone()).Append(me)
                .Where(o => (int)o["rank"] == rank && (int)o["level"] == level).OrderByDescending(o => (int)o["medal"]).ToArray();
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i]["order_number"] = i + 1;
            }
            return new JsonArray(rows);
        }

        private static JsonObject RankStatus(World w)
        {
            JsonObject b = (JsonObject)w.Root["analyze"]["battle_info"];
            JsonNode mine = Ranking(w, (int)b["rank"], (int)b["level"]).FirstOrDefault(o => o["user_id"].ToString() == w.User["id"].ToString());
            return new JsonObject
            {
                ["user_id"] = C(w.User["id"]), ["user_name"] = C(w.User["nickname"]), ["rank"] = C(b["rank"]), ["level"] = C(b["level"]), ["medal"] = C(b["medal"]),
                ["win_in_rank"] = C(b["win_in_rank"]), ["order_number"] = C(mine["order_number"]), ["status"] = C(b["status"]) ?? 0, ["previos_rank"] = C(b["previos_rank"]),
                ["previos_level"] = C(b["previos_level"]), ["need_medal"] = 10, ["need_win"] = 3, ["next_rank"] = (int)b["rank"] + 1, ["next_level"] = 1, ["list_bonus"] = new JsonArray()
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

        // The tournament as info, entry and the top list send it, with its rounds (layers).
        private static JsonObject Tournament(World w)
        {
            JsonObject t = (JsonObject)w.Root["tournament"];
            JsonObject info = (JsonObject)t.DeepClone();
            info.Remove("entries");
            info.Remove("final");
            info.Remove("rounds");
            JsonArray horses = new JsonArray((t["entries"] as JsonArray ?? new JsonArray()).Select(id => C(w.Find("horses", "id", id))).Where(h => h != null).ToArray());
            JsonObject reply = new JsonObject
            {
                ["tournament_info"] = info, ["horse_info"] = horses, ["owner_horse_save_list"] = C(horses), ["race_info"] = C(w.Find("battle_races", "race_id", t["entry_race_id"])),
                ["layer_info"] = new JsonObject { ["current_layer"] = 0, ["total_layer"] = t["rounds"].AsArray().Count, ["current_layer_name"] = "予選", ["next_layer_name"] = "決勝" },
                ["race_list_result"] = C(t["rounds"]), ["register_point"] = 1, ["recover_point_need"] = 0
            };
            if (t["final"] is JsonArray final)
            {
                // the final run: its horses in finishing order, and whether the player's horse won
                JsonObject layer = (JsonObject)reply["layer_info"];
                layer["result"] = new JsonObject { ["horse_list"] = new JsonArray(FinalHorses(w, final).Select(C).ToArray()) };
                layer["is_win"] = (t["entries"] as JsonArray)?.Any(id => id.ToString() == final[0].ToString()) == true;
                layer["current_layer"] = t["rounds"].AsArray().Count;
                layer["last_layer"] = t["rounds"].AsArray().Count;
            }
            return reply;
        }

        private static JsonObject[] FinalHorses(World w, JsonArray final)
        {
            return final.Select(id => w.Find("horses", "id", id) ?? w.Find("npc_horses", "id", id)).Where(h => h != null).ToArray();
        }

        private static object Battles()
        {
            Add("battle_race/flow_race_badge", r =>
            {
                JsonObject badge = new JsonObject
                {
                    ["have_new"] = false, ["count_horses_entry_list"] = 0, ["count_horses_flow_list"] = 0, ["count_not_view"] = 0, ["have_new_official_race"] = false,
                    ["count_not_view_official_race"] = 0, ["remain_create_free_battle_race"] = 3, ["release_official_race"] = C(r.World.Root["analyze"]["release_official_race"]),
                    ["enable_tournament"] = true, ["enable_free_battle"] = true, ["message_tournament"] = "", ["message_freebattle"] = "", ["is_tip_webview"] = false,
                    ["tip_url"] = "", ["tip_official_race_url"] = "", ["rank_status"] = RankStatus(r.World), ["remain_create_on_day_official_race"] = 3
                };
                if (r.P(2) == "official_home")
                {
                    // the official home shows a rank change once
                    ((JsonObject)r.World.Root["analyze"]["battle_info"]).Remove("status");
                }
                return badge;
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
            Add("battle_race/official_race/top_list", r =>
            {
                JsonObject b = (JsonObject)r.World.Root["analyze"]["battle_info"];
                int rank = r.Int(0) == 0 ? (int)b["rank"] : r.Int(0), level = r.Int(0) == 0 ? (int)b["level"] : r.Int(1, 1);
                return new JsonObject
                {
                    ["rank"] = rank, ["level"] = level, ["need_medal"] = 10, ["need_win"] = 3, ["my_rank"] = RankStatus(r.World), ["rank_list"] = Ranking(r.World, rank, level)
                };
            });
            Add("battle_race/official_race/rank_up", r =>
            {
                JsonObject b = (JsonObject)r.World.Root["analyze"]["battle_info"];
                b["rank"] = (int)b["rank"] + 1;
                return RankStatus(r.World);
            });
            Add("horse_save/horse_save_list_for_race", r => SavedHorses(r.World, "data", r.World.Find("battle_races", "race_id", r.P(0))));
            // a run battle race's replay (a tournament round's race): run once with the horses before_race shows, then kept
            Add("battle_race/view_result", r =>
            {
                JsonObject race = r.World.Find("battle_races", "race_id", r.P(0));
                if (race == null)
                {
                    return Reply.Error("RACE_NOT_FOUND", "レースが見つかりません。");
                }
                JsonObject own = r.World.Find("horses", "id", race["entries"]?.AsArray().FirstOrDefault()) ?? Horses(r.World, "saved").OfType<JsonObject>().FirstOrDefault();
                race["run"] = race["run"] ?? RunRace(r.World, race, Runners(r.World, race, own), 1);
                return new JsonObject { ["racedata"] = C(race["run"]), ["show_button_save"] = false, ["rank_status"] = RankStatus(r.World) };
            });
            Add("tournament/top", r => new JsonObject { ["list_tournament"] = new JsonArray(Tournament(r.World)), ["message"] = "" });
            Add("tournament/list_meeting", r => new JsonObject { ["list_tournament"] = new JsonArray(Tournament(r.World)), ["message"] = "" });
            Add("tournament/info", r => Tournament(r.World));
            Add("tournament/entry", r =>
            {
                JsonObject t = (JsonObject)r.World.Root["tournament"];
                JsonObject h = Horse(r, 1) ?? r.World.Find("horses", "horse_save_id", r.P(1));
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                t["entries"] = t["entries"] as JsonArray ?? new JsonArray();
                t["entries"].AsArray().Add(C(h["id"]));
                return Tournament(r.World);
            });
            Add("tournament/time_schedule", r => C(r.World.Root["tournament"]["rounds"]) ?? new JsonArray());
            // the final's horses in finishing order (the player's saved horses until a final is run)
            Add("tournament/horse_final_list", r => new JsonArray((r.World.Root["tournament"]["final"] is JsonArray final ? FinalHorses(r.World, final) : Horses(r.World, "saved").OfType<JsonObject>().ToArray()).Select((h, i) =>
            {
                JsonObject row = (JsonObject)C(h);
                row["horse_id"] = C(h["id"]);
                row["user_id"] = (string)h["kind"] == "npc" ? 0 : C(r.World.User["id"]);
                row["goal_rank"] = i + 1;
                row["gate_no"] = i + 1;
                row["age"] = C(h["age"]?["year"]) ?? 3;
                row["handicap"] = 55;
                row["popularity_rank"] = i + 1;
                return (JsonNode)row;
            }).ToArray()));
            Add("user_battle/status", r => new JsonObject
            {
                ["created_race_number"] = r.World.Arr("battle_races").Count(b => b["race_owner_id"]?.ToString() == r.World.User["id"]?.ToString()), ["max_race_number"] = 3
            });
            Add("user_battle/create_race_options", r =>
            {
                Func<int[], JsonObject> values = ds => new JsonObject { ["value"] = new JsonArray(ds.Select(d => (JsonNode)new JsonObject { ["race_distance"] = d, ["race_course"] = d / 100 }).ToArray()) };
                return new JsonObject
                {
                    ["track_list"] = new JsonArray(new JsonObject { ["key"] = 5, ["value"] = "東京", ["turf"] = values(new[] { 1600, 2400 }), ["dart"] = values(new[] { 1600 }) },
                        new JsonObject { ["key"] = 6, ["value"] = "中山", ["turf"] = values(new[] { 1200, 2000 }), ["dart"] = values(new[] { 1800 }) })
                };
            });
            Add("user_battle/create_race", r =>
            {
                Request create = new Request
                {
                    Route = r.Route, World = r.World, Form = new System.Collections.Generic.Dictionary<string, string> { ["race_name"] = r.P(0) },
                    Params = new[] { r.P(3), r.P(2), r.P(9), "0", r.P(5), "", r.P(1), r.P(10) }
                };
                object made = Table["battle_race/create_race"](create);
                return made is JsonObject m ? C(r.World.Find("battle_races", "race_id", m["race_id"].ToString())) : made;
            });
            Add("user_battle/entry_race_list", r => RaceList(r.World, b => !(bool)b["is_official_race"], r.Int(0, 1)));
            Add("user_battle/view_race_list", r => RaceList(r.World, b => !(bool)b["is_official_race"], r.Int(0, 1)));
            Add("user_battle/entry_race_recommend", r =>
            {
                JsonObject h = (JsonObject)SavedHorses(r.World, "data")["data"].AsArray().FirstOrDefault(x => x["id"].ToString() == r.P(1));
                return RaceList(r.World, b => !(bool)b["is_official_race"] && h != null && ((string)b["race_sex"] != "牝馬限定" || (int)h["sex"] == 1)
                    && (b["entries"] as JsonArray)?.Any(e => e.ToString() == r.P(1)) != true, r.Int(0, 1));
            });
            Add("user_battle/entry", r => Enter(r, r.P(1)));
            Add("user_battle/before_race", r => Table["battle_race/before_race"](r));
            return null;
        }
    }
}
