// Stand-in for the game's server: the in-memory world, seeded from data/world.json and changed by requests.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public class World
    {
        public JsonObject Root;

        public JsonObject User { get { return (JsonObject)Root["user"]; } }

        public static World Load(string file = null)
        {
            file = file ?? Path.Combine(AppContext.BaseDirectory, "data", "world.json");
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            return new World { Root = JsonNode.Parse(File.ReadAllText(file), null, options).AsObject() };
        }

        public JsonArray Arr(string name)
        {
            if (Root[name] == null)
            {
                Root[name] = new JsonArray();
            }
            return Root[name].AsArray();
        }

        public JsonObject Find(string list, string key, object value)
        {
            return Arr(list).OfType<JsonObject>().FirstOrDefault(o => o[key] != null && o[key].ToString() == Convert.ToString(value));
        }

        public int NextId()
        {
            int id = (int)Root["next_id"] + 1;
            Root["next_id"] = id;
            return id;
        }

        public int Int(JsonObject o, string key)
        {
            return o[key] == null ? 0 : int.Parse(o[key].ToString());
        }

        // Spends game coins (charge points, free ones first); false when there are too few.
        public bool Spend(int coins)
        {
            JsonObject s = (JsonObject)User["user_status"];
            int free = Int(s, "charge_point_free"), paid = Int(s, "charge_point_paid");
            if (free + paid < coins)
            {
                return false;
            }
            int fromFree = Math.Min(free, coins);
            s["charge_point_free"] = free - fromFree;
            s["charge_point_paid"] = paid - (coins - fromFree);
            s["charge_point"] = free + paid - coins;
            return true;
        }

        public static JsonNode Copy(JsonNode node)
        {
            return node?.DeepClone();
        }
    }
}
