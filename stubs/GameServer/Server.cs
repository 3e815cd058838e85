// Stand-in for the game's server: the HTTP listener, the encrypted request path, routing and the encrypted reply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    public class Request
    {
        public string Route;
        public string[] Params;
        public Dictionary<string, string> Form;
        public World World;
        public string DeviceId;

        public string P(int i) { return i < Params.Length ? Params[i] : null; }
        public int Int(int i, int fallback = 0) { return int.TryParse(P(i), out int v) ? v : fallback; }
        public string F(string key) { return Form.TryGetValue(key, out string v) ? v : null; }
        public int FInt(string key, int fallback = 0) { return int.TryParse(F(key), out int v) ? v : fallback; }
    }

    // A whole reply payload (an error, or data with top-level extras such as confirm_key).
    public class Reply
    {
        public JsonObject Payload;

        public static Reply Ok(object data, object extra = null)
        {
            JsonObject p = new JsonObject { ["status"] = "success", ["data"] = Server.Node(data), ["error"] = null };
            if (extra != null)
            {
                foreach (KeyValuePair<string, JsonNode> kv in Server.Node(extra).AsObject().ToList())
                {
                    p[kv.Key] = kv.Value?.DeepClone();
                }
            }
            return new Reply { Payload = p };
        }

        public static Reply Error(string code, string message, string messageType = "yes")
        {
            JsonObject error = new JsonObject
            {
                ["exception_type"] = "error", ["message_error"] = message, ["message_type"] = messageType,
                ["error_code"] = code, ["action_yes"] = "", ["action_no"] = ""
            };
            return new Reply { Payload = new JsonObject { ["status"] = "error", ["data"] = null, ["error"] = error } };
        }
    }

    public class Server
    {
        private static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true
        };

        private HttpListener listener;
        public World World;
        public int Port;
        public Action<string> Log = Console.WriteLine;

        public static Server Start(int port, string worldFile = null)
        {
            Server server = new Server { Port = port, World = World.Load(worldFile) };
            server.listener = new HttpListener();
            server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.listener.Start();
            new Thread(server.Loop) { IsBackground = true, Name = "GameServer" }.Start();
            return server;
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        public static JsonNode Node(object value)
        {
            return value as JsonNode ?? JsonSerializer.SerializeToNode(value, Json);
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                // a request cut short by Stop() is dropped, as a server going down would drop it
                ThreadPool.QueueUserWorkItem(_ => { try { Handle(context); } catch (Exception) { } });
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                byte[] body;
                string type = "application/json";
                if (path.StartsWith("/_secure_api/") || path.StartsWith("/api/"))
                {
                    string text;
                    lock (World)
                    {
                        text = Answer(Uri.UnescapeDataString(path.Substring(path.IndexOf('/', 1) + 1)), ReadForm(context.Request), Base(context));
                    }
                    body = Encoding.UTF8.GetBytes(text);
                }
                else if (Regex.IsMatch(path, @"\.(png|jpe?g)$", RegexOptions.IgnoreCase))
                {
                    body = BlankPng;
                    type = "image/png";
                }
                else if (path.StartsWith("/resource/"))
                {
                    JsonNode file = World.Root["resources"]?[Path.GetFileName(path)];
                    body = Encoding.UTF8.GetBytes(file == null ? "{\"data\":[]}" : Absolute(file.ToJsonString(Json), Base(context)));
                }
                else
                {
                    body = Encoding.UTF8.GetBytes("<html><body>" + WebUtility.HtmlEncode(path) + "</body></html>");
                    type = "text/html; charset=utf-8";
                }
                context.Response.ContentType = type;
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Log("GameServer error: " + e);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }

        // Decrypts "controller/function/param1/.../:deviceId", runs the route and encrypts the reply.
        public string Answer(string encryptedPath, Dictionary<string, string> form, string baseUrl = "")
        {
            string[] all = Encrypt3D.Decrypt(encryptedPath).Split('/', StringSplitOptions.RemoveEmptyEntries);
            string[] parts = all.Where(s => !s.StartsWith(":")).ToArray();
            string device = all.Where(s => s.StartsWith(":")).Select(s => Routes.FromSafeBase64(s.Substring(1))).FirstOrDefault();
            string route = null;
            Func<Request, object> handler = null;
            for (int n = Math.Min(3, parts.Length); n > 0 && handler == null; n--)
            {
                route = string.Join("/", parts.Take(n));
                Routes.Table.TryGetValue(route, out handler);
            }
            Request request = new Request { Route = route, Form = form, World = World, DeviceId = device };
            // each request of an unfinished tutorial names the phase the client stands at
            if (request.F("client_tutorial_level") != null)
            {
                World.User["client_tutorial_level"] = request.F("client_tutorial_level");
            }
            request.Params = handler == null ? Array.Empty<string>() : parts.Skip(route.Split('/').Length).ToArray();
            object result;
            if (handler == null)
            {
                Log("GameServer: no route for " + string.Join("/", parts));
                result = new JsonObject();
            }
            else
            {
                result = handler(request);
            }
            Reply reply = result as Reply ?? Reply.Ok(result);
            string json = Absolute(reply.Payload.ToJsonString(Json), baseUrl);
            return new JsonObject { ["res"] = Encrypt3D.Encrypt(json) }.ToJsonString();
        }

        private static string Base(HttpListenerContext context)
        {
            return "http://" + context.Request.Url.Authority;
        }

        // The world names its images by path; the client downloads them from this server.
        private static string Absolute(string json, string baseUrl)
        {
            return Regex.Replace(json, "\"/?([^\":\\\\]+\\.(?:png|jpe?g))\"", m => "\"" + baseUrl + "/" + m.Groups[1].Value + "\"", RegexOptions.IgnoreCase);
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string contentType = request.ContentType ?? string.Empty;
            Match boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)");
            if (boundary.Success)
            {
                foreach (string part in body.Split("--" + boundary.Groups[1].Value))
                {
                    Match m = Regex.Match(part, "name=\"([^\"]*)\"[^\\r\\n]*\\r?\\n(?:[^\\r\\n]+\\r?\\n)*\\r?\\n(.*)\\r?\\n$", RegexOptions.Singleline);
                    if (m.Success)
                    {
                        form[m.Groups[1].Value] = m.Groups[2].Value;
                    }
                }
            }
            else
            {
                foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                    form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }
            return form;
        }
    }

    public static partial class Routes
    {
        public static readonly Dictionary<string, Func<Request, object>> Table = new Dictionary<string, Func<Request, object>>();

        static Routes()
        {
            Startup();
            Farm();
            Social();
            Shop();
            HorseRoutes();
            Training();
            Races();
            Breeding();
            Battles();
        }

        private static void Add(string route, Func<Request, object> handler)
        {
            Table[route] = handler;
        }
    }
}
