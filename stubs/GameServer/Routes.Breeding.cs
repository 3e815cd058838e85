// Stand-in for the game's server: mating, foals, pedigrees, card combination, half-year reports, sort options and account restore.
using System;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public static partial class Routes
    {
        // Text sent as the game's safe Base64 (no padding, '-' and '_').
        internal static string FromSafeBase64(string text)
        {
            try
            {
                return Utils.DecodeSafeFromBase64(text ?? "");
            }
            catch (FormatException)
            {
                return "";
            }
        }

        private static int MatingScore(World w, JsonObject male, JsonObject female)
        {
            return male == null || female == null ? 0 : Math.Min(100, (Rating(w, male) + Rating(w, female)) / 2 + 10 * ((int)male["rarity"] + (int)female["rarity"]) / 2 - 20);
        }

        // A gacha's highlighted horse, by its card id, for the breeding simulation.
        private static JsonObject GachaCard(World w, string cardId)
        {
            return w.Arr("gachas").OfType<JsonObject>().SelectMany(g => g["highlight_horses"].AsArray().OfType<JsonObject>())
                .FirstOrDefault(h => h["card_id"]?.ToString() == cardId);
        }

        private static JsonObject MatingEffect(World w, JsonObject male, JsonObject female)
        {
            int score = MatingScore(w, male, female);
            return new JsonObject
            {
                ["msg"] = "相性は" + (score >= 60 ? "とても良い" : "普通") + "です。", ["pattern"] = new JsonArray(new JsonObject { ["pattern_name"] = "ニックス", ["skill_up"] = "", ["skill_normal"] = "" }),
                ["theory"] = new JsonArray(new JsonObject { ["name"] = "ニックス", ["type"] = 1, ["comment"] = "父系と母系の相性", ["rank"] = 1, ["point"] = score / 10, ["arrows_up"] = 1, ["arrows_down"] = 0 }),
                ["mating_evaluation"] = score >= 80 ? "S" : score >= 60 ? "A" : score >= 40 ? "B" : "C", ["mating_score"] = score, ["short_distance"] = "1600-2400m",
                ["horse"] = Foal(w, male, female, false)
            };
        }

        private static JsonObject Foal(World w, JsonObject male, JsonObject female, bool born)
        {
            JsonObject foal = (JsonObject)(female ?? male ?? (JsonObject)w.Arr("horses")[0]).DeepClone();
            int id = born ? w.NextId() : 0;
            foal["id"] = id;
            foal["horse_id"] = id;
            foal["user_card_id"] = id;
            foal["name"] = "";
            foal["horse_name"] = "";
            foal["kind"] = "foal";
            foal["type"] = 2;
            foal["sex"] = 1 + id % 2;
            foal["age"] = new JsonObject { ["year"] = 0, ["turn"] = C(Turn(w)["turn"]) };
            foal["titi_name"] = C(male?["name"]);
            foal["haha_name"] = C(female?["name"]);
            foal["titi_id"] = C(male?["id"]);
            foal["haha_id"] = C(female?["id"]);
            foal["rarity"] = Math.Clamp(((male == null ? 3 : (int)male["rarity"]) + (female == null ? 3 : (int)female["rarity"])) / 2, 1, 5);
            foal["race_count"] = 0;
            foal["win_count"] = 0;
            foal["is_locked"] = false;
            foal.Remove("raceRegistered");
            return foal;
        }

        // The guide's line after a birth (param3 the foal): its sex and rarity.
        private static JsonObject BirthHeader(Request r)
        {
            JsonObject foal = r.World.Find("horses", "id", r.P(2));
            string line = foal == null ? "仔馬が生まれました！" : "元気な" + ((int)foal["sex"] == 2 ? "牡" : "牝") + "の仔馬が生まれました！レア度★" + (int)foal["rarity"] + "です。";
            return new JsonObject
            {
                ["popup"] = new JsonArray(new JsonObject { ["PopupSelif"] = new JsonObject { ["chara_name"] = "ナビ", ["chara_filename"] = "", ["selif"] = line, ["on_tap"] = new JsonObject { ["command_type"] = 2, ["command_value"] = "" } } })
            };
        }

        private static JsonObject Pedigree(World w, JsonObject h, int depth)
        {
            JsonObject node = new JsonObject { ["id"] = C(h?["id"]), ["name"] = C(h?["name"]) ?? "", ["horse_name"] = C(h?["name"]) ?? "" };
            if (depth > 0 && h != null)
            {
                JsonObject titi = w.Find("horses", "id", h["titi_id"]), haha = w.Find("horses", "id", h["haha_id"]);
                node["titi"] = Pedigree(w, titi ?? new JsonObject { ["name"] = C(h["titi_name"]) ?? "" }, depth - 1);
                node["haha"] = Pedigree(w, haha ?? new JsonObject { ["name"] = C(h["haha_name"]) ?? "" }, depth - 1);
            }
            return node;
        }

        // One side of the blood view: the names of a horse and its parents as the pedigree keys name them.
        private static JsonObject Blood(World w, JsonObject h)
        {
            if (h == null)
            {
                return null;
            }
            JsonObject names = new JsonObject { ["titi"] = C(h["titi_name"]) ?? "", ["haha"] = C(h["haha_name"]) ?? "" };
            return new JsonObject
            {
                ["horse_name"] = C(h["name"]), ["horse_stock"] = C(h["bloodname"]) ?? "", ["horse_stock_type"] = 1,
                ["print_name"] = names, ["print_stock"] = new JsonObject { ["titi"] = C(h["bloodname"]) ?? "", ["haha"] = "" },
                ["stock_type"] = new JsonObject { ["titi"] = 1, ["haha"] = 1 }, ["text_color"] = new JsonObject { ["titi"] = 0, ["haha"] = 0 },
                ["card_info"] = new JsonArray(), ["titi"] = C(Pedigree(w, h, 3)["titi"]), ["haha"] = C(Pedigree(w, h, 3)["haha"])
            };
        }

        private static JsonObject SortOptions()
        {
            return new JsonObject
            {
                ["sort_option"] = new JsonObject { ["name"] = "sort", ["key"] = new JsonArray("rarity", "age", "name"), ["display"] = new JsonArray("レア度", "年齢", "名前"), ["default_key"] = "rarity" },
                ["filter_option"] = new JsonArray(
                    new JsonObject { ["name"] = "all", ["key"] = new JsonArray("all"), ["display"] = new JsonArray("すべて") },
                    new JsonObject { ["name"] = "sex", ["key"] = new JsonArray("male", "female"), ["display"] = new JsonArray("牡", "牝") }),
                ["block_option"] = new JsonArray(), ["list_total_label"] = "所持数", ["list_total_unit"] = "頭"
            };
        }

        private static object Breeding()
        {
            Add("breeding/index/horse_horse_effect", r => MatingEffect(r.World, r.World.Find("horses", "id", r.P(1)), r.World.Find("horses", "id", r.P(3))));
            // the gacha card at the rarity chosen (param3, else its own), which it may reach by rank-ups up to 5
            Add("gacha_base/horse_horse_effect", r =>
            {
                JsonObject card = (JsonObject)GachaCard(r.World, r.P(0))?.DeepClone();
                int own = card == null ? 3 : (int)card["rarity"], chosen = Math.Clamp(r.Int(2, own), own, 5);
                if (card != null)
                {
                    card["rarity"] = chosen;
                }
                JsonObject reply = MatingEffect(r.World, card, Horse(r, 1));
                reply["card_gacha_info"] = new JsonObject
                {
                    ["list_rarities"] = new JsonArray(Enumerable.Range(own, Math.Min(3, 6 - own)).Select(x => (JsonNode)x).ToArray()), ["rarity_choose"] = chosen,
                    ["rankup_star"] = chosen - own + 1, ["card_type"] = 1
                };
                return reply;
            });
            // the other sex's breeding horses, best match with the partner (a user's horse or a gacha card) first, each with its score
            Func<World, JsonObject, object> sorted = (w, partner) =>
            {
                JsonArray list = Horses(w, "stallion", "mare");
                return HorseList(w, new JsonArray(list.OfType<JsonObject>().Where(h => partner == null || (int)h["sex"] != (int)partner["sex"])
                    .OrderByDescending(h => MatingScore(w, h, partner)).Select(h =>
                    {
                        JsonObject row = (JsonObject)h.DeepClone();
                        row["breed_total_point"] = MatingScore(w, h, partner);
                        row["theories"] = C(MatingEffect(w, h, partner)["theory"]);
                        return (JsonNode)row;
                    }).ToArray()));
            };
            Add("breeding/index/horses_sort_by_mating_evaluation", r => sorted(r.World, r.World.Find("horses", "user_card_id", r.P(0))));
            Add("gacha_base/horses_sort_by_mating_evaluation", r => sorted(r.World, GachaCard(r.World, r.P(0))));
            Add("breeding/breed/horse_to_horse", r =>
            {
                JsonObject male = r.World.Find("horses", "id", r.P(1)), female = r.World.Find("horses", "id", r.P(3));
                if (male == null || female == null || (int)male["sex"] == (int)female["sex"] || r.World.Int(male, "count_breeding") <= 0 || r.World.Int(female, "count_breeding") <= 0)
                {
                    return Reply.Error("BREED_INVALID", "この組み合わせでは配合できません。");
                }
                JsonObject foal = Foal(r.World, male, female, true);
                r.World.Arr("horses").Add(foal);
                male["count_breeding"] = r.World.Int(male, "count_breeding") - 1;
                female["count_breeding"] = r.World.Int(female, "count_breeding") - 1;
                return Confirmed(r.World, C(foal));
            });
            Add("breeding/blood", r => new JsonObject
            {
                ["horse1"] = Blood(r.World, r.World.Find("horses", "id", r.P(0))), ["horse2"] = Blood(r.World, r.World.Find("horses", "id", r.P(1)))
            });
            Add("horse/list_card_predict_breed_point", r =>
            {
                JsonArray list = Where(r.World, "horses", h => h["user_card_id"]?.ToString() != r.P(0) && (string)h["kind"] != "saved" && !(bool)h["is_locked"]);
                foreach (JsonObject h in list.OfType<JsonObject>())
                {
                    h["img_url_small"] = C(h["img_url"]);
                }
                return new JsonObject
                {
                    ["horses"] = list, ["list_total_count"] = list.Count, ["cache_key"] = "",
                    ["predict_breeding_point_list"] = new JsonArray(list.Select(h => (JsonNode)new JsonObject
                    {
                        ["user_card_id"] = C(h["user_card_id"]), ["predict_exp"] = 40 * (int)h["rarity"], ["predict_skill"] = new JsonArray()
                    }).ToArray())
                };
            });
            Add("card/card_combination", r =>
            {
                JsonObject h = r.World.Find("horses", "user_card_id", r.P(0));
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                int used = 0, exp = 0;
                foreach (Match m in Regex.Matches(FromSafeBase64(r.P(1)), "\"user_card_id\"\\s*:\\s*\"?(\\d+)"))
                {
                    JsonObject material = r.World.Find("horses", "user_card_id", m.Groups[1].Value);
                    if (material != null && material != h && !(bool)material["is_locked"])
                    {
                        exp += 40 * (int)material["rarity"];
                        used++;
                        r.World.Arr("horses").Remove(material);
                    }
                }
                if (used == 0)
                {
                    return Reply.Error("MATERIAL_NOT_FOUND", "素材を選んでください。");
                }
                int total = r.World.Int(h, "experience_point") + exp;
                if (r.P(2) == null)
                {
                    RarityUp(h);
                }
                else
                {
                    h["count_breeding"] = Math.Min(99, r.World.Int(h, "count_breeding") + total / 100);
                    h["experience_point"] = total % 100;
                }
                return Confirmed(r.World, new JsonObject
                {
                    ["message_confirm"] = "", ["get_number_skill"] = 0, ["status"] = 1, ["breeding_point_extra_type"] = 0, ["experience_point"] = exp,
                    ["breeding_count"] = C(h["count_breeding"]) ?? 0, ["total_experience_point"] = total, ["card_after_update"] = C(h),
                    ["get_skill"] = new JsonArray(), ["current_skill"] = C(h["skill"]) ?? new JsonArray()
                });
            });
            Add("card/card_change_skills", r =>
            {
                JsonObject h = r.World.Find("horses", "user_card_id", r.P(0));
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                JsonNode skills = null;
                try { skills = JsonNode.Parse(FromSafeBase64(r.P(2))); } catch (Exception) { }
                if (skills is JsonArray list)
                {
                    h["skill"] = new JsonArray(list.OfType<JsonObject>().Select(s => (JsonNode)new JsonObject { ["id"] = C(s["id"]), ["level"] = C(s["level"]), ["name"] = "スキル" + s["id"] }).ToArray());
                }
                return Confirmed(r.World, new JsonObject { ["current_skill"] = C(h["skill"]) ?? new JsonArray() });
            });
            Add("card/check_card_rarity_up_possibility", r =>
            {
                JsonObject h = r.World.Find("horses", "user_card_id", r.P(0));
                return new JsonObject { ["rarity_up_possibility"] = h != null && (int)h["rarity"] < 5 && r.World.Arr("horses").Count > 1 };
            });
            Add("horse/report", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null)
                {
                    return Reply.Error("HORSE_NOT_FOUND", "馬が見つかりません。");
                }
                JsonObject growth = new JsonObject(), rank = new JsonObject();
                foreach (string stat in StatNames)
                {
                    growth[stat + "_growth"] = C(h[stat + "_percentage"]);
                    rank[stat + "_rank"] = C(h[stat + "_rank"]);
                }
                JsonObject report = new JsonObject
                {
                    ["horse_id"] = C(h["id"]), ["total_training"] = 24, ["nomal_training"] = 20, ["graze_training"] = 4, ["win_count"] = C(h["win_count"]),
                    ["race_count"] = C(h["race_count"]), ["get_money"] = r.World.Int(h, "prize"), ["report_growth"] = C(growth), ["current_growth"] = growth,
                    ["current_rank"] = rank, ["g1"] = new JsonArray(), ["g2"] = new JsonArray(), ["g3"] = new JsonArray(), ["skill_logs"] = new JsonArray(),
                    ["skill"] = C(h["skill"]) ?? new JsonArray()
                };
                return report;
            });
            Add("horse/foal_horse_enter_stable", r =>
            {
                JsonObject h = Horse(r, 0);
                if (h == null || (string)h["kind"] != "foal")
                {
                    return Reply.Error("HORSE_NOT_FOUND", "入厩できる馬がいません。");
                }
                if (string.IsNullOrEmpty((string)h["name"]))
                {
                    return Reply.Error("HORSE_NO_NAME", "先に馬の名前をつけてください。");
                }
                h["kind"] = "race";
                h["type"] = 3;
                h["partners"] = new JsonArray(FromSafeBase64(r.P(1)) is string p && p.StartsWith("[") ? JsonNode.Parse(p).AsArray().Select(C).ToArray() : Array.Empty<JsonNode>());
                JsonObject reply = (JsonObject)h.DeepClone();
                reply["next_turn_before_enter_stable"] = false;
                return reply;
            });
            Add("startup/sort_filter_options", r => SortOptions());
            Add("link/link_mailpass", r =>
            {
                r.World.User["usermail"] = r.P(0);
                if (r.P(1) != null && r.P(1) != "force")
                {
                    r.World.User["password"] = r.P(1);
                }
                return new JsonObject { ["usermail"] = r.P(0) };
            });
            Func<Request, bool, object> restore = (r, byMail) =>
            {
                JsonObject u = r.World.User;
                bool ok = byMail ? r.P(0) == (string)u["usermail"] && r.P(1) == (string)u["password"] : r.P(0) == (string)u["nickname"];
                if (!ok)
                {
                    return Reply.Error("RESTORE_FAILED", "アカウントが見つかりません。");
                }
                u["device_id"] = r.DeviceId;
                u["token"] = NewToken(r);
                return new JsonObject { ["action"] = "LOGIN_OK", ["user"] = C(u), ["token"] = C(u["token"]), ["turn_key"] = C(u["turn_key"]) };
            };
            Add("startup/restore_mailpass", r => restore(r, true));
            Add("startup/restore_device", r => restore(r, false));
            return null;
        }
    }
}
