// Stand-in for the game's server: farm requests (facilities, builders, harvest, cooking, farm horses).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static partial class Routes
    {
        private static Reply NotEnough()
        {
            return Reply.Error("CUS_CP_PAID_COIN_NOT_ENOUGH", "コインが足りません。", "yes/no");
        }

        private static bool SpendMoney(World w, int money)
        {
            JsonObject s = (JsonObject)w.User["user_status"];
            long have = long.Parse((string)s["user_money"]);
            if (have < money)
            {
                return false;
            }
            s["user_money"] = (have - money).ToString();
            return true;
        }

        private static JsonObject Facility(Request r, int paramIndex)
        {
            return r.World.Find("facilities", "id", r.P(paramIndex));
        }

        private static object Farm()
        {
            // The asked user's farm: a friend's own facilities, the player's otherwise.
            Add("facility/user_facility_list", r => new JsonObject
            {
                ["data"] = new JsonArray((Friend(r, 0)?["facilities"].AsArray() ?? r.World.Arr("facilities")).Where(f => (int)f["reserve_flg"] != 1).Select(C).ToArray()),
                ["map_status"] = C(r.World.Root["map_status"]), ["direction"] = 0, ["trophy_url"] = ""
            });
            Add("facility/group_list", r =>
            {
                JsonArray groups = C(r.World.Root["facility_groups"]).AsArray();
                foreach (JsonObject stored in r.World.Arr("facilities").Where(f => (int)f["reserve_flg"] == 1).OfType<JsonObject>())
                {
                    JsonNode copy = C(stored);
                    copy["actived"] = true;
                    groups.FirstOrDefault(g => g["group_info"].AsArray().Any(f => (int)f["facility_kind"] == (int)stored["facility_kind"]))?["group_info"].AsArray().Add(copy);
                }
                return groups;
            });
            Add("facility/group_info", r => C(r.World.Root["facility_groups"].AsArray().FirstOrDefault(g => (int)g["group_id"] == r.Int(0))?["group_info"]) ?? new JsonArray());
            Add("facility/next_effect_info", r => new JsonObject
            {
                ["facility_type"] = r.Int(0), ["unit"] = "%",
                ["data"] = new JsonArray(r.World.Arr("facilities").Where(f => (int)f["facility_type"] == r.Int(0)).Select(f => (JsonNode)new JsonObject
                {
                    ["facility_id"] = C(f["id"]),
                    ["data"] = new JsonArray(new JsonObject { ["level"] = (int)f["facility_level"] + 1, ["effect"] = "+5%", ["office_level"] = 1, ["status"] = true, ["active"] = false })
                }).ToArray())
            });
            Add("facility/build", r =>
            {
                JsonObject shop = r.World.Root["facility_groups"].AsArray().SelectMany(g => g["group_info"].AsArray())
                    .OfType<JsonObject>().FirstOrDefault(f => (int)f["facility_type"] == r.Int(3));
                if (shop == null)
                {
                    return Reply.Error("FACILITY_NOT_FOUND", "この施設は建てられません。");
                }
                if (!SpendMoney(r.World, int.Parse((string)shop["money"])))
                {
                    return Reply.Error("CUS_MONEY_NOT_ENOUGH", "資金が足りません。");
                }
                JsonObject f = (JsonObject)shop.DeepClone();
                f["id"] = r.World.NextId();
                f["facility_x"] = r.Int(0);
                f["facility_y"] = r.Int(1);
                f["facility_rotate"] = r.Int(2);
                f["facility_level"] = 1;
                f["unfinished_flg"] = 0;
                f["removing_flg"] = 0;
                f["reserve_flg"] = 0;
                r.World.Arr("facilities").Add(f);
                shop["count_built"] = (int)shop["count_built"] + 1;
                return Confirmed(r.World, C(f));
            });
            Add("facility/rotate", r =>
            {
                JsonObject f = Facility(r, 0);
                if (f != null)
                {
                    f["facility_rotate"] = r.Int(1);
                }
                return new JsonObject();
            });
            Add("facility/move", r =>
            {
                JsonObject f = Facility(r, 2);
                if (f != null)
                {
                    f["facility_x"] = r.Int(0);
                    f["facility_y"] = r.Int(1);
                }
                return new JsonObject();
            });
            Add("facility/update_map", r =>
            {
                JsonNode moves = null;
                try { moves = JsonNode.Parse(Utils.DecodeSafeFromBase64(r.P(0) ?? "")); } catch (Exception) { }
                foreach (JsonObject m in (moves as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    JsonObject f = r.World.Find("facilities", "id", m["id"]);
                    foreach (string key in new[] { "facility_x", "facility_y", "facility_rotate", "x", "y", "rotate" })
                    {
                        if (f != null && m[key] != null)
                        {
                            f[key.StartsWith("facility_") ? key : "facility_" + key] = C(m[key]);
                        }
                    }
                }
                return Confirmed(r.World);
            });
            Add("facility/level_up", r =>
            {
                JsonObject f = Facility(r, 0);
                if (f == null)
                {
                    return Reply.Error("FACILITY_NOT_FOUND", "施設が見つかりません。");
                }
                int times = Math.Max(1, r.Int(1, 1));
                if ((int)f["facility_level"] + times > (int)f["level_max"])
                {
                    return Reply.Error("FACILITY_LEVEL_MAX", "これ以上レベルアップできません。");
                }
                int coins = (int)f["charge_point"] * times;
                if (coins > 0 ? !r.World.Spend(coins) : !SpendMoney(r.World, int.Parse((string)f["money"]) * times))
                {
                    return coins > 0 ? NotEnough() : Reply.Error("CUS_MONEY_NOT_ENOUGH", "資金が足りません。");
                }
                f["upgrade_to"] = (int)f["facility_level"] + times;
                f["unfinished_flg"] = 1;
                f["time_remain"] = (int)f["required_time"] * times;
                return Confirmed(r.World, C(f));
            });
            // Finishing now costs a coin a started minute of the time left (nothing once the time is up).
            Func<Request, object> finishByCoins = r =>
            {
                JsonObject f = Facility(r, 0);
                if (f == null)
                {
                    return Reply.Error("FACILITY_NOT_FOUND", "施設が見つかりません。");
                }
                if (!r.World.Spend(FinishPrice(f)))
                {
                    return NotEnough();
                }
                f["facility_level"] = (int?)f["upgrade_to"] ?? Math.Max(1, (int)f["facility_level"]);
                f.Remove("upgrade_to");
                f["unfinished_flg"] = 0;
                f["reserve_flg"] = 0;
                f["time_remain"] = 0;
                return Confirmed(r.World, r.Route.Contains("upgrade")
                    ? new JsonObject { ["data"] = C(f), ["map_status"] = C(r.World.Root["map_status"]) } : C(f));
            };
            Add("facility/auto_finish_build_by_cp", finishByCoins);
            Add("facility/auto_finish_upgrade_by_cp", finishByCoins);
            Add("facility/auto_finish_restore_by_cp", finishByCoins);
            Add("facility/auto_finish_info", r =>
            {
                JsonObject f = C(Facility(r, 0))?.AsObject();
                if (f == null)
                {
                    return Reply.Error("FACILITY_NOT_FOUND", "施設が見つかりません。");
                }
                f["charge_point"] = FinishPrice(f);
                return f;
            });
            Add("facility/enter_reserving", r =>
            {
                JsonObject f = Facility(r, 0);
                if (f != null)
                {
                    f["reserve_flg"] = 1;
                }
                return Confirmed(r.World, C(f) ?? new JsonObject());
            });
            Add("facility/exit_reserving", r =>
            {
                JsonObject f = Facility(r, 3);
                if (f != null)
                {
                    f["reserve_flg"] = 0;
                    f["facility_x"] = r.Int(0);
                    f["facility_y"] = r.Int(1);
                    f["facility_rotate"] = r.Int(2);
                }
                return Confirmed(r.World, C(f) ?? new JsonObject());
            });
            Add("facility/remove", r =>
            {
                JsonObject f = Facility(r, 0);
                if (f == null)
                {
                    return Reply.Error("FACILITY_NOT_FOUND", "施設が見つかりません。");
                }
                if (!r.World.Spend((int)f["remove_charge_point"]))
                {
                    return NotEnough();
                }
                r.World.Arr("facilities").Remove(f);
                return Confirmed(r.World, f);
            });
            Add("facility/builder_info", r => Builders(r.World));
            Add("facility/add_max_building_number", r =>
            {
                JsonObject b = (JsonObject)r.World.Root["builders"];
                if ((int)b["builder_number"] >= (int)b["limited_builder_number"])
                {
                    return Reply.Error("BUILDER_LIMIT", "これ以上増やせません。");
                }
                if (!r.World.Spend((int)b["charge_point"] > 0 ? (int)b["charge_point"] : (int)b["builder_price"]))
                {
                    return NotEnough();
                }
                b["builder_number"] = (int)b["builder_number"] + 1;
                return Confirmed(r.World, Builders(r.World));
            });
            Add("facility/havest", r => Confirmed(r.World, Harvest(r.World, Facility(r, 0))));
            Add("facility/harvest_all", r => Confirmed(r.World, new JsonArray(r.World.Arr("facilities")
                .Where(f => (string)f["havest_type"] == "PROCESS_TIME" && (int)f["reserve_flg"] == 0).Select(f => (JsonNode)Harvest(r.World, (JsonObject)f)).ToArray())));
            Add("cooking/user_cook_list", r => new JsonArray(r.World.Arr("recipes").OfType<JsonObject>().Select(recipe =>
            {
                JsonNode copy = C(recipe);
                foreach (JsonObject m in copy["source_item"].AsArray().OfType<JsonObject>())
                {
                    m["having"] = r.World.Int(r.World.Find("items", "item_id", m["item_id"]) ?? new JsonObject(), "amount");
                }
                copy["status"] = copy["source_item"].AsArray().All(m => (int)m["having"] >= (int)m["amount"]);
                return copy;
            }).ToArray()));
            Add("cooking/cooking", r =>
            {
                JsonObject kitchen = Facility(r, 0);
                JsonObject recipe = r.World.Find("recipes", "cooking_id", r.P(1));
                if (kitchen == null || recipe == null)
                {
                    return Reply.Error("RECIPE_NOT_FOUND", "レシピが見つかりません。");
                }
                if (kitchen["cook_data"].AsArray().Count > 0)
                {
                    return Reply.Error("COOKING_NOW", "料理中です。");
                }
                foreach (JsonObject m in recipe["source_item"].AsArray().OfType<JsonObject>())
                {
                    JsonObject item = r.World.Find("items", "item_id", m["item_id"]);
                    if (item == null || (int)item["amount"] < (int)m["amount"])
                    {
                        return Reply.Error("ITEM_NOT_ENOUGH", "材料が足りません。");
                    }
                }
                foreach (JsonObject m in recipe["source_item"].AsArray().OfType<JsonObject>())
                {
                    JsonObject item = r.World.Find("items", "item_id", m["item_id"]);
                    item["amount"] = (int)item["amount"] - (int)m["amount"];
                }
                JsonObject cooking = new JsonObject
                {
                    ["cooking_id"] = C(recipe["cooking_id"]), ["success"] = true, ["item_id"] = C(recipe["item_id"]), ["user_facility_id"] = C(kitchen["id"]),
                    ["img_url"] = C(recipe["img_url"]), ["title"] = C(recipe["title"]), ["description"] = C(recipe["description"]),
                    ["amount"] = 1, ["time"] = 0, ["finished"] = false, ["process_time"] = C(recipe["process_time"])
                };
                kitchen["cook_data"].AsArray().Add(C(cooking));
                return Confirmed(r.World, cooking);
            });
            Add("farm/list_farm_horses", r => new JsonArray(r.World.Arr("horses").Select(C).ToArray()));
            return null;
        }

        // The builders, those at work being the facilities still building, levelling up or restoring.
        private static JsonNode Builders(World w)
        {
            JsonNode b = C(w.Root["builders"]);
            b["building_number"] = w.Arr("facilities").Count(f => (int)f["unfinished_flg"] == 1 || (int)f["reserve_flg"] == 2);
            return b;
        }

        // A kitchen's harvest: its cooked dish goes to the items and counts as one more of the recipe's dish had.
        private static JsonObject Cooked(World w, JsonObject kitchen)
        {
            JsonObject cooking = kitchen["cook_data"].AsArray().OfType<JsonObject>().FirstOrDefault();
            if (cooking == null)
            {
                return new JsonObject { ["id"] = C(kitchen["id"]), ["status"] = false };
            }
            kitchen["cook_data"].AsArray().Remove(cooking);
            JsonObject recipe = w.Find("recipes", "cooking_id", cooking["cooking_id"]);
            recipe["having"] = (int)recipe["having"] + (int)cooking["amount"];
            JsonObject item = w.Find("items", "item_id", cooking["item_id"]);
            if (item == null)
            {
                item = new JsonObject
                {
                    ["item_id"] = C(cooking["item_id"]), ["amount"] = 0, ["type"] = 1, ["name"] = C(cooking["title"]), ["img_url"] = C(cooking["img_url"]),
                    ["description"] = C(cooking["description"]), ["effect_type"] = 1, ["price"] = 0
                };
                w.Arr("items").Add(item);
            }
            item["amount"] = (int)item["amount"] + (int)cooking["amount"];
            return new JsonObject
            {
                ["id"] = C(kitchen["id"]), ["cooking_id"] = C(cooking["cooking_id"]), ["item_id"] = cooking["item_id"].ToString(), ["add"] = C(cooking["amount"]),
                ["type"] = "ITEM", ["process_time"] = 0, ["amount"] = C(cooking["amount"]), ["status"] = true, ["img_url"] = C(cooking["img_url"])
            };
        }

        private static int FinishPrice(JsonObject f)
        {
            return ((int)f["time_remain"] + 59) / 60;
        }

        private static JsonObject Harvest(World w, JsonObject f)
        {
            if (f == null)
            {
                return new JsonObject();
            }
            if ((string)f["havest_type"] == "COMBINE_ITEM")
            {
                return Cooked(w, f);
            }
            bool money = (string)f["item_type"] == "MONEY";
            int add = (int?)f[money ? "producted_money" : "producted_item"] ?? 0;
            f["producted_money"] = 0;
            f["producted_item"] = 0;
            if (money)
            {
                SpendMoney(w, -add);
            }
            else
            {
                JsonObject item = w.Find("items", "item_id", f["product_item_id"]);
                if (item != null)
                {
                    item["amount"] = (int)item["amount"] + add;
                }
            }
            return new JsonObject
            {
                ["id"] = C(f["id"]), ["item_id"] = f["product_item_id"]?.ToString() ?? "", ["add"] = add, ["type"] = C(f["item_type"]),
                ["process_time"] = 0, ["amount"] = add, ["status"] = true, ["img_url"] = "item/harvest.png"
            };
        }
    }
}
