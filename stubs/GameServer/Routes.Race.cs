// Stand-in for the game's server: race entry, before-race, the run race (positions per second), history and race points.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        private static JsonObject RaceOf(World w, string id)
        {
            return w.Find("races", "race_id", id) ?? w.Find("battle_races", "race_id", id) ?? (JsonObject)w.Arr("races")[0];
        }

        private static JsonObject RaceInfo(World w, JsonObject race)
        {
            JsonObject info = (JsonObject)race.DeepClone();
            info["id"] = C(race["race_id"]);
            info["listHorseRegisterRace"] = null;
            return info;
        }

        // The runners of a race: the player's horses registered for it (or the given one), then the field's other horses.
        private static List<JsonObject> Runners(World w, JsonObject race, JsonObject own)
        {
            List<JsonObject> runners = new List<JsonObject>();
            if (own != null)
            {
                runners.Add(own);
            }
            runners.AddRange(w.Arr("npc_horses").OfType<JsonObject>().Take(Math.Max(1, w.Int(race, "fullgate") - runners.Count)));
            return runners;
        }

        private static string GoalTime(int tenths)
        {
            return tenths / 600 + ":" + (tenths / 10 % 60).ToString("00") + "." + tenths % 10;
        }

        private static int Rating(World w, JsonObject h)
        {
            return StatNames.Sum(s => w.Int(h, s + "_percentage")) / StatNames.Length;
        }

        // Runs a race: finish order from the horses' stats and a seeded chance, each runner's distance in centimetres
        // at every whole second (time_data), finishing at exactly its goal time and keeping that order after the goal,
        // and the goal list in that order.
        private static JsonObject RunRace(World w, JsonObject race, List<JsonObject> runners, int tactic)
        {
            int distance = w.Int(race, "race_distance");
            Random random = new Random(w.NextId());
            int n = runners.Count;
            double[] score = runners.Select((h, i) => Rating(w, h) + (i == 0 ? 2 * tactic : 0) + random.NextDouble() * 25).ToArray();
            int[] order = Enumerable.Range(0, n).OrderByDescending(i => score[i]).ToArray();
            int[] rank = new int[n];
            int[] tenths = new int[n];
            int time = (int)(distance / 16.6 * 10);
            for (int p = 0; p < n; p++)
            {
                rank[order[p]] = p + 1;
                time += p == 0 ? 0 : 1 + random.Next(5);
                tenths[order[p]] = time;
            }
            int samples = tenths.Max() / 10 + 4;
            // past the goal all run on at the winner's average speed, so the order at the goal holds on the run-out
            double runOut = distance / (tenths.Min() / 10.0);
            JsonObject horses = new JsonObject(), results = new JsonObject(), times = new JsonObject();
            JsonArray goal = new JsonArray();
            for (int i = 0; i < n; i++)
            {
                JsonObject h = runners[i];
                int gate = i + 1;
                double finish = tenths[i] / 10.0, pace = 0.3 - 0.6 * random.NextDouble();
                JsonArray data = new JsonArray();
                for (int t = 0; t < samples; t++)
                {
                    double x = t / finish;
                    double metres = x <= 1 ? distance * (x + pace * Math.Sin(Math.PI * x) / Math.PI) : distance + runOut * (t - finish);
                    data.Add((int)Math.Round(metres * 100));
                }
                times[gate.ToString()] = data;
                bool mine = (string)h["kind"] != "npc";
                JsonObject entry = new JsonObject
                {
                    ["horse_id"] = C(h["id"]), ["name"] = C(h["name"]), ["user_id"] = mine ? C(w.User["id"]) : 0,
                    ["user_name"] = mine ? C(w.User["nickname"]) : "", ["age"] = h["age"] is JsonObject a ? C(a["year"]) : 3, ["sex"] = C(h["sex"]),
                    ["gate_no"] = gate, ["frame_no"] = (gate + 1) / 2, ["color"] = C(h["color"]) ?? 1, ["jockey_name"] = mine ? "ミドリ騎手" : "ライバル騎手",
                    ["handicap"] = 55, ["popularity_rank"] = Array.IndexOf(Enumerable.Range(0, n).OrderByDescending(k => Rating(w, runners[k])).ToArray(), i) + 1,
                    ["odds"] = 2 + i, ["boss"] = 0, ["is_boss"] = 0, ["horse_level"] = 1, ["face"] = 1, ["youso"] = "◎○▲△×"
                };
                horses[gate.ToString()] = new JsonObject { ["entry_data"] = entry };
                JsonObject result = (JsonObject)entry.DeepClone();
                result["goal_rank"] = rank[i];
                result["gtime"] = tenths[i];
                result["goal_time"] = GoalTime(tenths[i]);
                result["print_3furlong"] = (345 + rank[i] * 3) / 10 + "." + (345 + rank[i] * 3) % 10;
                result["prev_goal_sa"] = rank[i] == 1 ? "" : "1/2";
                results[gate.ToString()] = result;
            }
            foreach (int i in order)
            {
                goal.Add(new JsonObject
                {
                    ["gate_no"] = i + 1, ["gtime"] = tenths[i], ["gpos"] = rank[i], ["prev_sa"] = rank[i] == 1 ? "" : "1/2",
                    ["prev_goal_sa"] = rank[i] == 1 ? "" : "1/2", ["basin_sa"] = 0, ["basin_sa_decimal_type"] = 0
                });
            }
            JsonArray laps = new JsonArray();
            int winner = order[0];
            for (int d = 200, last = 0; d <= distance; d += 200)
            {
                int at = (int)(tenths[winner] * (double)d / distance);
                laps.Add(new JsonObject { ["distance"] = d, ["lap"] = at - last, ["time"] = at });
                last = at;
            }
            // commentary by the tenth of a second from the start; the first line comes before it, at the gate
            JsonArray commentary = new JsonArray(
                new JsonObject { ["time"] = -30, ["type"] = 1, ["gate_no"] = 0, ["text"] = "各馬ゲートイン完了。" },
                new JsonObject { ["time"] = 10, ["type"] = 1, ["gate_no"] = 0, ["text"] = "スタートしました！" },
                new JsonObject { ["time"] = samples * 5, ["type"] = 2, ["gate_no"] = winner + 1, ["text"] = runners[winner]["name"] + "が好位につけています。" },
                new JsonObject { ["time"] = tenths[winner], ["type"] = 3, ["gate_no"] = winner + 1, ["text"] = runners[winner]["name"] + "、一着でゴールイン！" });
            return new JsonObject
            {
                ["race_data"] = new JsonObject
                {
                    ["race"] = new JsonObject
                    {
                        ["race_no"] = w.Int(race, "race_no"), ["race_ground"] = Math.Max(1, w.Int(race, "race_ground")), ["track_id"] = w.Int(race, "track_id"),
                        ["track_name"] = (string)race["track_name"] ?? "", ["race_distance"] = distance, ["race_name"] = C(race["race_name"]),
                        ["world"] = w.Int(race, "world"), ["is_official_race"] = false
                    },
                    ["grade"] = new JsonObject { ["grade_name"] = (string)race["race_grade_name"] ?? "" },
                    ["last_3f"] = 345, ["last_4f"] = 470, ["ground"] = Math.Max(1, w.Int(race, "race_ground")),
                    ["horse"] = horses, ["time_data"] = times, ["goal"] = goal, ["lap_time"] = laps, ["commentary_data"] = commentary
                },
                ["result_data"] = results
            };
        }

        private static JsonObject BeforeRace(World w, JsonObject race, JsonObject h)
        {
            JsonObject info = RaceInfo(w, race);
            JsonArray coms = Entrants(w, race, h);
            JsonObject horse = (JsonObject)(C(h) ?? new JsonObject());
            horse["horse_skills"] = C(h?["skill"]) ?? new JsonArray();
            return new JsonObject
            {
                ["race_array"] = info, ["horse_array"] = horse, ["jockey_array"] = C(w.Find("jockeys", "id", h?["racebook"]?["jockey_id"]) ?? w.Arr("jockeys").FirstOrDefault()) ?? new JsonObject(),
                ["horse_coms"] = coms, ["minusrace_point"] = 1, ["need_point"] = w.Int(w.Root, "race_point_price"), ["point_after_recover"] = C(Turn(w)["point_max"])
            };
        }

        // Weeks from the current turn to the race's week.
        private static int WeeksTo(World w, JsonObject race)
        {
            return (w.Int(race, "month") - (int)Turn(w)["month"]) * 4 + w.Int(race, "week") - (int)Turn(w)["week"];
        }

        // A month-and-week block of the race calendar, as the recommend list reads it.
        private static JsonObject RaceWeek(World w, IEnumerable<JsonObject> races, int month, int week)
        {
            JsonObject first = races.FirstOrDefault();
            return new JsonObject
            {
                ["turn"] = C(Turn(w)["turn"]), ["year"] = C(Turn(w)["year"]), ["month"] = month, ["week"] = week, ["weather"] = "fine", ["is_weather"] = true,
                ["change_week"] = first == null ? 0 : WeeksTo(w, first), ["race_list"] = new JsonArray(races.Select(x => C(x)).ToArray())
            };
        }

        // The runners with their gate and the paper's marks.
        private static JsonArray Entrants(World w, JsonObject race, JsonObject own)
        {
            return new JsonArray(Runners(w, race, own).Select((x, i) =>
            {
                JsonObject c = (JsonObject)x.DeepClone();
                c["gate_no"] = i + 1;
                c["yosou"] = new JsonArray("◎", "○", "▲", "△", "×");
                c["best_tactic"] = C(x["best_tactic"]) ?? 1 + i % 4;
                return (JsonNode)c;
            }).ToArray());
        }

        private static object Races()
        {
            Add("race/super_recommend", r =>
            {
                JsonObject t = Turn(r.World);
                List<JsonObject> races = r.World.Arr("races").OfType<JsonObject>().Where(x => WeeksTo(r.World, x) >= 0).ToList();
                JsonObject reply = RaceWeek(r.World, races.Take(1), (int)t["month"], (int)t["week"]);
                reply.Remove("race_list");
                reply["super_recommend_race"] = RaceWeek(r.World, races.Take(1), (int)t["month"], (int)t["week"]);
                reply["races"] = new JsonArray(r.Int(1, 1) > 1 ? Array.Empty<JsonNode>() : races.GroupBy(x => (w: r.World.Int(x, "month"), k: r.World.Int(x, "week")))
                    .Select(g => (JsonNode)RaceWeek(r.World, g, g.Key.w, g.Key.k)).ToArray());
                return reply;
            });
            Add("race/recommend_race_detail", r =>
            {
                JsonObject race = RaceOf(r.World, r.P(1));
                return new JsonObject { ["race_data"] = RaceInfo(r.World, race), ["com_list"] = Entrants(r.World, race, Horse(r, 0)) };
            });
            Add("jockey/list_jockey", r => new JsonObject
            {
                ["jockey_list"] = new JsonArray(r.World.Arr("jockeys").OfType<JsonObject>().Select(j =>
                {
                    JsonObject c = (JsonObject)j.DeepClone();
                    c["is_free"] = r.World.Int(j, "price") == 0;
                    return (JsonNode)c;
                }).ToArray())
            });
            Add("race/register", r =>
            {
                JsonObject h = Horse(r, 1);
                JsonObject race = r.World.Find("races", "race_id", r.P(0));
                if (h == null || race == null || h["racebook"] != null)
                {
                    return Reply.Error("RACE_NOT_FOUND", "このレースには登録できません。");
                }
                JsonObject book = (JsonObject)race.DeepClone();
                book["turn_left"] = WeeksTo(r.World, race);
                book["race_week"] = C(race["week"]);
                book["race_month"] = C(race["month"]);
                book["race_weather"] = "fine";
                book["jockey_id"] = r.Int(2);
                h["racebook"] = book;
                return Confirmed(r.World, new JsonObject { ["result"] = "OK", ["paid_money"] = "0", ["discount"] = 0 });
            });
            Add("race/cancel", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null || h["racebook"] == null)
                {
                    return Reply.Error("RACE_NOT_FOUND", "登録中のレースがありません。");
                }
                h.Remove("racebook");
                return Confirmed(r.World);
            });
            Add("race/entry", r =>
            {
                JsonObject race = RaceOf(r.World, r.P(0));
                JsonArray list = new JsonArray(Runners(r.World, race, Horse(r, 1)).Select(h => (JsonNode)new JsonObject
                {
                    ["id"] = C(h["id"]), ["name"] = C(h["name"]), ["sex"] = C(h["sex"]), ["level"] = 1, ["tatic"] = "先行", ["boss"] = 0
                }).ToArray());
                return new JsonObject { ["race_info"] = RaceInfo(r.World, race), ["list_horse"] = list, ["list_prize"] = C(race["list_prize"]) };
            });
            Add("race/before_race", r =>
            {
                JsonObject h = Horse(r, 1);
                return h == null ? Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。") : Confirmed(r.World, BeforeRace(r.World, RaceOf(r.World, r.P(0)), h));
            });
            Add("race/result", r =>
            {
                JsonObject h = Horse(r, 1);
                JsonObject race = RaceOf(r.World, r.P(0));
                JsonObject t = Turn(r.World);
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                if ((int)t["point"] < 1)
                {
                    return Reply.Error("RACE_POINT_NOT_ENOUGH", "レースポイントが足りません。");
                }
                t["point"] = (int)t["point"] - 1;
                JsonObject run = RunRace(r.World, race, Runners(r.World, race, h), r.Int(2, 1));
                int place = run["result_data"]["1"]["goal_rank"].GetValue<int>();
                JsonArray prizes = race["list_prize"] as JsonArray ?? new JsonArray();
                long prize = place <= prizes.Count ? prizes[place - 1].GetValue<long>() : 0;
                SpendMoney(r.World, -(int)prize);
                h["race_count"] = r.World.Int(h, "race_count") + 1;
                h["win_count"] = r.World.Int(h, "win_count") + (place == 1 ? 1 : 0);
                h.Remove("racebook");
                Status(h)["raceview"] = 1;
                run["final_money"] = prize.ToString();
                // a win's reward: one of the world's first item, into the stock
                JsonArray rewards = new JsonArray();
                if (place == 1 && r.World.Arr("items").FirstOrDefault() is JsonObject item)
                {
                    item["amount"] = r.World.Int(item, "amount") + 1;
                    rewards.Add(new JsonObject { ["type"] = C(item["type"]), ["name"] = C(item["name"]), ["quantity"] = 1, ["item_image_url"] = C(item["img_url"]) });
                }
                // the bingo sheet's cell for the finished race is flipped, for the next bingo info to show
                JsonObject bingo = (JsonObject)r.World.Root["bingo"];
                if (bingo["layout"].AsArray().OfType<JsonObject>().FirstOrDefault(c => (int)c["status"] == 0 && (string)c["race_info"] == (string)race["race_name"]) is JsonObject cell)
                {
                    cell["status"] = 1;
                    cell["is_myself_flip"] = 1;
                    bingo["changed"] = true;
                    bingo["flip_cell"].AsArray().Add(new JsonObject
                    {
                        ["id"] = C(cell["id"]), ["x"] = C(cell["x"]), ["y"] = C(cell["y"]), ["name"] = C(r.World.User["nickname"]), ["point"] = 10,
                        ["cell_info"] = race["race_name"] + "[grade]" + race["race_grade_name"] + "[-]で" + place + "着", ["is_myself_flip"] = 1
                    });
                }
                r.World.Arr("race_history").Add(new JsonObject
                {
                    ["race_id"] = C(race["race_id"]), ["horse_id"] = C(h["id"]), ["tactic"] = r.Int(2, 1), ["race_name"] = C(race["race_name"]), ["rank"] = place,
                    ["date"] = t["year"] + "/" + t["month"] + "/" + t["week"], ["distance"] = C(race["race_distance"]), ["run"] = C(run)
                });
                return Confirmed(r.World, new JsonObject
                {
                    ["racedata"] = run, ["horsedata"] = C(h), ["use_skills"] = new JsonArray(), ["open_skills"] = new JsonArray(),
                    ["show_button_save"] = true, ["campaign_bonus_money"] = 0, ["first_won_bonus"] = rewards
                });
            });
            Add("race/history", r =>
            {
                JsonObject past = r.World.Arr("race_history").OfType<JsonObject>().LastOrDefault(x => x["race_id"]?.ToString() == r.P(0) && x["run"] != null);
                JsonObject race = RaceOf(r.World, r.P(0));
                return C(past?["run"]) ?? RunRace(r.World, race, Runners(r.World, race, Horse(r, 1) ?? (JsonObject)r.World.Arr("horses")[0]), 1);
            });
            // the debug menu's sample race: "result/{0 full gate, 1 turf, 2 dirt}/{distance}" with the field's own horses
            Add("debug/result", r =>
            {
                int distance = int.Parse(new string((r.P(1) ?? "").TakeWhile(char.IsDigit).ToArray()));
                JsonObject race = new JsonObject
                {
                    ["race_no"] = 1, ["race_ground"] = r.Int(0) == 2 ? 2 : 1, ["track_id"] = 5, ["track_name"] = "", ["race_distance"] = distance,
                    ["race_name"] = "混合 1000万", ["fullgate"] = r.Int(0) == 0 ? 16 : 8
                };
                return new JsonObject { ["racedata"] = RunRace(r.World, race, Runners(r.World, race, null), 1) };
            });
            Add("race/recuperate_race_point", r =>
            {
                JsonObject t = Turn(r.World);
                if (!r.World.Spend(r.World.Int(r.World.Root, "race_point_price")))
                {
                    return NotEnough();
                }
                t["point"] = C(t["point_max"]);
                return Confirmed(r.World, new JsonObject { ["race_point"] = C(t["point"]), ["point_change"] = C(t["point_max"]) });
            });
            return null;
        }
    }
}
