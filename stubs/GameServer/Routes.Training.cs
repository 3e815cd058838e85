// Stand-in for the game's server: training, grazing, hot spring, feeding, horse items and the turn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        private static readonly string[] StatNames = { "speed", "stamina", "power", "guts", "gate", "temper" };
        private static readonly string[] Ranks =
        {
            "G-", "G", "G+", "G++", "F-", "F", "F+", "F++", "E-", "E", "E+", "E++", "D-", "D", "D+", "D++",
            "C-", "C", "C+", "C++", "B-", "B", "B+", "B++", "A-", "A", "A+", "A++", "AAA", "S", "SS", "SSS"
        };

        private static string Rank(int percentage)
        {
            return Ranks[Math.Clamp(percentage * Ranks.Length / 101, 0, Ranks.Length - 1)];
        }

        // The stats that a training track raises: turf 9 speed and stamina, 10 power and guts, others gate and temper.
        private static string[] TrackStats(int track)
        {
            return track == 9 ? new[] { "speed", "stamina" } : track == 10 ? new[] { "power", "guts" } : new[] { "gate", "temper" };
        }

        private static JsonObject Status(JsonObject h)
        {
            if (!(h["horse_status"] is JsonObject))
            {
                h["horse_status"] = new JsonObject { ["breed"] = 0, ["training"] = 0, ["feed"] = 0, ["raceview"] = 0 };
            }
            return (JsonObject)h["horse_status"];
        }

        // What a horse would be after training on a track at a difficulty (1 easy .. 3 hard).
        private static JsonObject TrainedStats(World w, JsonObject h, int track, int difficulty)
        {
            JsonObject s = new JsonObject();
            foreach (string stat in TrackStats(track))
            {
                int value = Math.Min(100, w.Int(h, stat + "_percentage") + 2 * difficulty);
                s[stat + "_percentage"] = value;
                s[stat + "_rank"] = Rank(value);
            }
            s["condition"] = Math.Max(0, w.Int(h, "condition") - 200 * difficulty);
            s["tired"] = Math.Min(100, w.Int(h, "tired") + 5 * difficulty);
            s["injury_percentage"] = 2 * difficulty - 1;
            return s;
        }

        private static IEnumerable<JsonObject> TrainingTracks(World w)
        {
            return w.Arr("facilities").OfType<JsonObject>().Where(f => (int)f["facility_type"] >= 9 && (int)f["facility_type"] <= 20 && (int)f["reserve_flg"] == 0);
        }

        private static JsonObject TrainingEffect(World w, JsonObject h)
        {
            JsonObject training = new JsonObject();
            foreach (JsonObject f in TrainingTracks(w))
            {
                int type = (int)f["facility_type"];
                JsonObject track = new JsonObject
                {
                    ["facility_level"] = C(f["facility_level"]), ["facility_effect"] = 5 * (int)f["facility_level"], ["partners"] = new JsonArray()
                };
                for (int d = 1; d <= 3; d++)
                {
                    track[d.ToString()] = TrainedStats(w, h, type, d);
                }
                training[type.ToString()] = track;
            }
            // grazing 4 and 8 weeks and the hot spring (1002) rest the horse and raise no stat
            foreach (int graze in new[] { 1000, 1001, 1002 })
            {
                JsonObject rest = new JsonObject { ["partners"] = new JsonArray() };
                for (int d = 1; d <= 3; d++)
                {
                    rest[d.ToString()] = new JsonObject { ["tired"] = 0, ["condition"] = C(h["condition"]), ["injury_percentage"] = 0 };
                }
                training[graze.ToString()] = rest;
            }
            int first = TrainingTracks(w).Select(f => (int)f["facility_type"]).DefaultIfEmpty(9).First();
            return new JsonObject
            {
                ["training"] = training, ["history"] = new JsonArray(),
                ["recommend_training"] = new JsonObject { ["race_type"] = first, ["program_type"] = 2, ["facility_level"] = 1 }
            };
        }

        // Trains a horse in the world and answers in the shape DoTrainingEntity reads.
        private static JsonObject DoTraining(World w, JsonObject h, int track, int difficulty)
        {
            JsonObject after = TrainedStats(w, h, track, difficulty);
            foreach (KeyValuePair<string, JsonNode> kv in after.ToList())
            {
                h[kv.Key] = C(kv.Value);
            }
            Status(h)["training"] = 1;
            JsonObject facility = TrainingTracks(w).FirstOrDefault(f => (int)f["facility_type"] == track);
            int level = facility == null ? 1 : (int)facility["facility_level"];
            JsonObject effect = TrainingEffect(w, h);
            return new JsonObject
            {
                ["horse_id"] = C(h["id"]), ["injury_week"] = 0,
                ["scenarios_info"] = new JsonObject { ["scenario_id"] = 0, ["script_name"] = "", ["script_content"] = "", ["horse_id"] = 0 },
                ["training_params"] = after, ["all_skills"] = C(h["skill"]) ?? new JsonArray(),
                ["added_skills"] = new JsonArray(), ["used_skills"] = new JsonArray(), ["level_up_skill"] = new JsonArray(),
                ["bonus_list"] = new JsonObject
                {
                    ["facility_bonus"] = 100 + 5 * level, ["partner_number_bonus"] = 100, ["skill_bonus"] = 100, ["has_combo"] = false,
                    ["racetrack_bonus"] = new JsonObject { ["bonus"] = 100, ["partner_ids"] = new JsonArray() }, ["combo_bonus"] = new JsonObject()
                },
                ["recommend_training"] = new JsonObject { ["race_type"] = track, ["program_type"] = difficulty },
                ["training"] = C(effect["training"])
            };
        }

        // The stable's racing horses, with the flags that ask the client to move on a turn by itself.
        private static JsonObject StableHorses(World w)
        {
            JsonObject reply = HorseList(w, Horses(w, "race"));
            foreach (string flag in new[] { "auto_next_turn_to_may", "auto_next_turn_trained", "auto_next_turn_raced" })
            {
                reply[flag] = w.User[flag] != null && (bool)w.User[flag];
            }
            return reply;
        }

        private static JsonObject Turn(World w)
        {
            return (JsonObject)w.User["turn"];
        }

        // The races of the coming weeks, as the calendar reads them.
        private static JsonArray WeekRaces(World w)
        {
            JsonArray weeks = new JsonArray();
            int month = (int)Turn(w)["month"], week = (int)Turn(w)["week"];
            for (int i = 0; i < 4; i++)
            {
                int m = month, k = week;
                weeks.Add(new JsonObject
                {
                    ["week"] = k, ["month"] = m,
                    ["race"] = new JsonArray(w.Arr("races").OfType<JsonObject>().Where(r => w.Int(r, "month") == m && w.Int(r, "week") == k)
                        .Select(r => (JsonNode)new JsonObject { ["race_name"] = C(r["race_name"]), ["race_grade"] = C(r["race_grade"]) }).ToArray())
                });
                week = week % 4 + 1;
                month = week == 1 ? month % 12 + 1 : month;
            }
            return weeks;
        }

        private static void NextTurn(World w)
        {
            JsonObject t = Turn(w);
            int week = (int)t["week"] % 4 + 1;
            t["week"] = week;
            if (week == 1)
            {
                t["month"] = (int)t["month"] % 12 + 1;
                if ((int)t["month"] == 1)
                {
                    t["year"] = (int)t["year"] + 1;
                }
            }
            t["turn"] = (int)t["turn"] + 1;
            t["point"] = Math.Min((int)t["point_max"], (int)t["point"] + 1);
            w.User["turn_key"] = "turn-" + w.NextId();
            foreach (JsonObject h in w.Arr("horses").OfType<JsonObject>())
            {
                Status(h)["training"] = 0;
                Status(h)["feed"] = 0;
                h["pasturage_week"] = Math.Max(0, w.Int(h, "pasturage_week") - 1);
                h["tired"] = Math.Max(0, w.Int(h, "tired") - 5);
                if (h["racebook"] is JsonObject race)
                {
                    race["turn_left"] = Math.Max(0, w.Int(race, "turn_left") - 1);
                }
            }
        }

        private static JsonObject Item(World w, int id)
        {
            return w.Find("items", "item_id", id);
        }

        private static JsonObject ItemForHorse(World w, JsonObject item, JsonObject h)
        {
            return new JsonObject
            {
                ["item_id"] = C(item["item_id"]), ["item_name"] = C(item["name"]), ["user_item_count"] = C(item["amount"]), ["horse_use_count"] = 0,
                ["item_price"] = C(item["price"]), ["active"] = (int)item["amount"] > 0, ["item_explanation"] = C(item["description"]),
                ["message_content"] = C(item["description"]), ["img_url"] = C(item["img_url"]), ["effect_id"] = C(item["effect_type"])
            };
        }

        private static object Training()
        {
            Add("training/effect", r =>
            {
                JsonObject h = Horse(r, 0);
                return h == null ? Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。") : TrainingEffect(r.World, h);
            });
            Add("facility/index", r => r.P(0) == "stable"
                ? new JsonObject { ["facility"] = Where(r.World, "facilities", f => (int)f["facility_type"] == 4), ["horses"] = Horses(r.World, "race") }
                : new JsonObject { ["facility"] = new JsonArray(TrainingTracks(r.World).Select(C).ToArray()) });
            Add("training/do_training", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                if (r.World.Int(Status(h), "training") > 0)
                {
                    return Reply.Error("HORSE_ALREADY_TRAINED", "この馬は今週もう調教しました。");
                }
                return DoTraining(r.World, h, r.Int(1, 9), Math.Clamp(r.Int(2, 2), 1, 3));
            });
            Add("training/do_training_auto", r =>
            {
                string ids = FromSafeBase64(r.P(0));
                JsonArray done = new JsonArray();
                int track = TrainingTracks(r.World).Select(f => (int)f["facility_type"]).DefaultIfEmpty(9).First();
                foreach (string id in ids.Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    JsonObject h = r.World.Find("horses", "id", id.Trim());
                    if (h != null && r.World.Int(Status(h), "training") == 0)
                    {
                        done.Add(DoTraining(r.World, h, track, 2));
                    }
                }
                return new JsonObject { ["horses"] = done };
            });
            Add("training/graze", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                h["pasturage_week"] = r.Int(1, 4);
                h["tired"] = 0;
                Status(h)["training"] = 1;
                return new JsonObject { ["result"] = true, ["pasturage_week"] = r.Int(1, 4) };
            });
            Add("training/list_partner", r =>
            {
                JsonArray owner = Where(r.World, "horses", h => (string)h["kind"] == "race" && h["id"].ToString() != r.P(0));
                foreach (JsonObject h in owner.OfType<JsonObject>())
                {
                    h["partner_id"] = C(h["id"]);
                    h["horse_partner_id"] = C(h["id"]);
                    h["favourite_training_id"] = 9;
                }
                return new JsonObject
                {
                    ["owner"] = owner, ["friend"] = new JsonArray(), ["active_user"] = new JsonArray(), ["other"] = new JsonArray(),
                    ["list_total_count"] = owner.Count, ["cache_key"] = ""
                };
            });
            Add("training/best_owner_partner", r =>
            {
                int max = Math.Max(1, r.World.Int(r.World.User, "max_partner"));
                return new JsonArray(Where(r.World, "horses", h => (string)h["kind"] == "race" && h["id"].ToString() != r.P(0))
                    .OrderByDescending(h => (int)h["rarity"]).Take(max).Select(h => { h["partner_id"] = C(h["id"]); h["horse_partner_id"] = C(h["id"]); return C(h); }).ToArray());
            });
            Add("turn/pre_next_turn", r => Reply.Ok(new JsonObject { ["has_suggest"] = false, ["message_code"] = 0 }, new JsonObject { ["confirm_key"] = "confirm-" + r.World.NextId() }));
            Add("turn", r =>
            {
                if (r.P(0) != null && r.P(0) != (string)r.World.User["turn_key"])
                {
                    return Reply.Error("TURN_KEY_INVALID", "データが更新されています。もう一度お試しください。");
                }
                NextTurn(r.World);
                return Confirmed(r.World, new JsonObject
                {
                    ["turn"] = C(Turn(r.World)), ["turn_key"] = C(r.World.User["turn_key"]), ["list_race"] = WeekRaces(r.World), ["racepoint"] = RacePoint(r.World.User)
                });
            });
            Add("item/get_useful_item", r =>
            {
                JsonObject item = Item(r.World, r.Int(0));
                return new JsonObject
                {
                    ["result"] = item == null ? null : new JsonObject
                    {
                        ["item_id"] = C(item["item_id"]), ["item_name"] = C(item["name"]), ["item_price"] = C(item["price"]), ["count_limit"] = 0, ["count"] = C(item["amount"])
                    }
                };
            });
            Add("item/use_useful_item", r =>
            {
                JsonObject item = Item(r.World, r.Int(1));
                if (item == null || (int)item["amount"] <= 0)
                {
                    return Reply.Error("ITEM_NOT_ENOUGH", "アイテムが足りません。");
                }
                item["amount"] = (int)item["amount"] - 1;
                JsonObject t = Turn(r.World);
                if (r.P(2) != null)
                {
                    t["point"] = C(t["point_max"]);
                    return new JsonObject { ["result"] = true, ["racepoint"] = RacePoint(r.World.User) };
                }
                JsonObject h = Horse(r, 0);
                if (h != null)
                {
                    h["tired"] = 0;
                    h["condition"] = Math.Max(r.World.Int(h, "condition"), 8000);
                }
                t["point"] = Math.Max(0, (int)t["point"] - 1);
                return new JsonObject { ["result"] = true, ["count"] = C(item["amount"]) };
            });
            Add("user/recuperate_onsen", r =>
            {
                JsonObject item = Item(r.World, 126);
                if (item == null)
                {
                    return Reply.Error("ITEM_NOT_FOUND", "アイテムが見つかりません。");
                }
                if (!r.World.Spend((int)item["price"]))
                {
                    return NotEnough();
                }
                item["amount"] = (int)item["amount"] + 1;
                return Confirmed(r.World, new JsonObject { ["point_change"] = C(item["amount"]), ["money_change"] = -(int)item["price"] });
            });
            Add("item/feedlist", r =>
            {
                JsonObject h = Horse(r, 0);
                return new JsonArray(r.World.Arr("items").OfType<JsonObject>().Where(i => (int)i["type"] == 1 && (int)i["amount"] > 0).Select(i => (JsonNode)new JsonObject
                {
                    ["id"] = C(i["item_id"]), ["name"] = C(i["name"]), ["explanation"] = C(i["description"]), ["price"] = C(i["price"]), ["quantity"] = C(i["amount"]),
                    ["img_url"] = C(i["img_url"]), ["effect_id"] = C(i["effect_type"]), ["effect_value1"] = -10, ["effect_value2"] = 5,
                    ["tired_after_feed"] = Math.Max(0, (h == null ? 0 : r.World.Int(h, "tired")) - 10),
                    ["condition_after_feed"] = Math.Min(10000, (h == null ? 0 : r.World.Int(h, "condition")) + 500) / 100,
                    ["condition_week_before"] = h == null ? 0 : r.World.Int(h, "condition_week"), ["condition_week_after"] = h == null ? 0 : r.World.Int(h, "condition_week")
                }).ToArray());
            });
            Add("item/feeding_effect", r =>
            {
                JsonObject h = Horse(r, 1);
                JsonObject item = Item(r.World, r.Int(2));
                if (h == null || item == null || (int)item["amount"] <= 0)
                {
                    return Reply.Error("ITEM_NOT_ENOUGH", "エサが足りません。");
                }
                item["amount"] = (int)item["amount"] - 1;
                int tired = r.World.Int(h, "tired"), condition = r.World.Int(h, "condition");
                h["tired"] = Math.Max(0, tired - 10);
                h["condition"] = Math.Min(10000, condition + 500);
                Status(h)["feed"] = 1;
                JsonObject t = Turn(r.World);
                t["point"] = Math.Max(0, (int)t["point"] - 1);
                // condition is kept in hundredths of a percent; the effect and the after values are in percent
                return Confirmed(r.World, new JsonObject
                {
                    ["tired"] = C(h["tired"]), ["condition"] = C(h["condition"]), ["delta_value1"] = (int)h["tired"] - tired, ["delta_value2"] = ((int)h["condition"] - condition) / 100,
                    ["effect_value1"] = (int)h["tired"] - tired, ["effect_value2"] = ((int)h["condition"] - condition) / 100, ["tired_after_feed"] = C(h["tired"]),
                    ["condition_after_feed"] = (int)h["condition"] / 100, ["horse_info"] = C(h)
                });
            });
            Add("item/get_item_by_type", r =>
            {
                JsonObject h = Horse(r, 1);
                return new JsonObject
                {
                    ["result"] = new JsonArray(r.World.Arr("items").OfType<JsonObject>().Where(i => (int)i["type"] == 4 || r.Int(0) > 0 && (int)i["type"] == r.Int(0))
                        .Select(i => (JsonNode)ItemForHorse(r.World, i, h)).ToArray())
                };
            });
            Add("item/use_item", r =>
            {
                JsonObject item = Item(r.World, r.Int(0));
                JsonObject h = Horse(r, 1);
                if (item == null || h == null || (int)item["amount"] <= 0)
                {
                    return Reply.Error("ITEM_NOT_ENOUGH", "アイテムが足りません。");
                }
                item["amount"] = (int)item["amount"] - 1;
                h["condition"] = Math.Min(10000, r.World.Int(h, "condition") + 1000);
                h["tired"] = Math.Max(0, r.World.Int(h, "tired") - 20);
                return Confirmed(r.World, new JsonObject { ["result"] = true, ["horse"] = C(h) });
            });
            return null;
        }
    }
}
