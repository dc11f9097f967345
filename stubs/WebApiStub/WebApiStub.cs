// WebApiStub: a stand-in for the central irrigation web API server, for running and testing the
// suite without it. Not a rebuild of the real server: it serves only the api/pump/... routes that
// IntegrationUtil.Logic.WebAPI.WebApiClient calls, keeping posted bodies and serving GET answers
// as JSON files in a data folder.
//
// Usage: mono WebApiStub.exe --port 8090 --key SECRET --data DIR
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace WebApiStub
{
    public static class Program
    {
        // POST routes: the latest body is kept as <name>.json, every body is appended to <name>.log.
        private static readonly HashSet<string> PostRoutes = new HashSet<string>
        {
            "stationsdata", "activefaults", "powerprofile"
        };

        // GET routes served from <name>.json, with the answer used when the file is missing.
        private static readonly Dictionary<string, string> GetRoutes = new Dictionary<string, string>
        {
            { "supportedfaults", "{\"supportedfaults\":[]}" },
            { "sitedata", "[]" },
            { "shutdown", "{\"pumpids\":[]}" },
            { "irrigationprofile", "[]" },
            { "lynxdatetimenow", null }
        };

        private static string _key;
        private static string _dataDir;

        public static int Main(string[] args)
        {
            int port = 8090;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port":
                        if (!int.TryParse(args[i + 1], out port)) return Usage("bad port " + args[i + 1]);
                        break;
                    case "--key": _key = args[i + 1]; break;
                    case "--data": _dataDir = args[i + 1]; break;
                    default: return Usage("unknown option " + args[i]);
                }
            }
            if (args.Length % 2 != 0) return Usage("option without value");
            if (string.IsNullOrEmpty(_key)) return Usage("--key is required");
            if (string.IsNullOrEmpty(_dataDir)) return Usage("--data is required");
            _dataDir = Path.GetFullPath(_dataDir);
            Directory.CreateDirectory(_dataDir);

            string prefix = string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/", port);
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Log("listening " + prefix + " data " + _dataDir);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                int status;
                try
                {
                    status = Handle(ctx.Request, ctx.Response);
                }
                catch (Exception ex)
                {
                    status = 500;
                    TryAnswer(ctx.Response, 500, JsonConvert.SerializeObject(new { error = ex.Message }));
                }
                Log(string.Format("{0} {1} {2}", ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, status));
            }
        }

        private static int Handle(HttpListenerRequest req, HttpListenerResponse resp)
        {
            string path = req.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            const string root = "/api/pump/";
            string name = path.StartsWith(root) ? path.Substring(root.Length) : "";
            bool isPost = PostRoutes.Contains(name);
            if (!isPost && !GetRoutes.ContainsKey(name))
            {
                return Answer(resp, 404, "{\"error\":\"not found\"}");
            }
            if (req.HttpMethod != (isPost ? "POST" : "GET"))
            {
                resp.AddHeader("Allow", isPost ? "POST" : "GET");
                return Answer(resp, 405, "{\"error\":\"method not allowed\"}");
            }
            if (req.Headers["Authorization"] != _key)
            {
                return Answer(resp, 401, "{\"error\":\"unauthorized\"}");
            }
            if (isPost)
            {
                string body;
                using (var reader = new StreamReader(req.InputStream, req.ContentEncoding ?? Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                JObject json;
                try
                {
                    // Dates and numbers are kept as sent; the check only needs a JSON object.
                    var jsonReader = new JsonTextReader(new StringReader(body)) { DateParseHandling = DateParseHandling.None };
                    json = JObject.Load(jsonReader);
                    if (jsonReader.Read()) throw new JsonReaderException("extra content after the JSON object");
                }
                catch (JsonException ex)
                {
                    return Answer(resp, 400, JsonConvert.SerializeObject(new { error = "invalid JSON: " + ex.Message }));
                }
                var utf8 = new UTF8Encoding(false);
                File.WriteAllText(Path.Combine(_dataDir, name + ".json"), body, utf8);
                File.AppendAllText(Path.Combine(_dataDir, name + ".log"), json.ToString(Formatting.None) + "\n", utf8);
                return Answer(resp, 200, "{}");
            }
            if (name == "lynxdatetimenow")
            {
                return Answer(resp, 200, JsonConvert.SerializeObject(
                    DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture)));
            }
            string file = Path.Combine(_dataDir, name + ".json");
            return Answer(resp, 200, File.Exists(file) ? File.ReadAllText(file) : GetRoutes[name]);
        }

        private static int Answer(HttpListenerResponse resp, int status, string json)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(json);
            resp.StatusCode = status;
            resp.ContentType = "application/json; charset=utf-8";
            resp.ContentLength64 = bytes.Length;
            resp.OutputStream.Write(bytes, 0, bytes.Length);
            resp.OutputStream.Close();
            return status;
        }

        private static void TryAnswer(HttpListenerResponse resp, int status, string json)
        {
            try
            {
                Answer(resp, status, json);
            }
            catch
            {
                resp.Abort();
            }
        }

        private static int Usage(string error)
        {
            Console.Error.WriteLine("WebApiStub: " + error);
            Console.Error.WriteLine("usage: WebApiStub.exe --port 8090 --key SECRET --data DIR");
            return 2;
        }

        private static void Log(string line)
        {
            Console.WriteLine(line);
            Console.Out.Flush();
        }
    }
}
