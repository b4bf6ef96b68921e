// Stand-in for the project's web service: answers the scripts' getFunc requests from the text files in data/.
// Data: '#' lines are comments, fields '|'-separated; key.txt key; cases.txt category|title|intro|learning|preEval|debrief|ID|model; states.txt caseID then the 37 state fields (one state a line, each case's in order); drugs.txt id|name|description|details; info.txt name|text; users.txt uid|email|password|apptype|courseID|enablesimulator|SelectedCaseSim|completed|first|last; enrollkeys.txt key|courseID; errors.log written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace SedationService
{
    public class ServiceStub
    {
        const string UsersHeader = "# Stand-in for the project's web service: users, one a line: uid|email|password|apptype|courseID|enablesimulator|SelectedCaseSim|completed|first|last";
        readonly string dir;
        readonly List<string[]> cases, states, drugs, users, enrollKeys;
        readonly Dictionary<string, string> info = new Dictionary<string, string>();
        readonly object gate = new object();
        HttpListener listener;

        public string Key { get; }

        public ServiceStub(string dataDir)
        {
            dir = dataDir;
            Key = Lines("key.txt")[0];
            cases = Rows("cases.txt");
            states = Rows("states.txt");
            drugs = Rows("drugs.txt");
            users = Rows("users.txt");
            enrollKeys = Rows("enrollkeys.txt");
            foreach (string[] row in Rows("info.txt")) info[row[0]] = row[1];
        }

        List<string> Lines(string file) =>
            File.ReadAllLines(Path.Combine(dir, file)).Select(l => l.TrimEnd('\r'))
                .Where(l => l.Trim() != "" && !l.StartsWith("#")).ToList();

        List<string[]> Rows(string file) => Lines(file).Select(l => l.Split('|')).ToList();

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "ServiceStub" }.Start();
        }

        public void Stop()
        {
            if (listener == null) return;
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
            listener = null;
        }

        void Serve()
        {
            HttpListener own = listener;
            while (own != null && own.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = own.GetContext(); } catch (Exception) { return; }
                string reply;
                try { reply = Handle(ctx.Request); }
                catch (Exception e) { Console.WriteLine("request failed: " + e.Message); reply = ""; }
                try
                {
                    byte[] body = Encoding.UTF8.GetBytes(reply);
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = "text/plain; charset=utf-8";
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }
        }

        // The scripts send the query unescaped, so a Base64 key keeps its '+': no '+' to space here (FromBase64 also puts spaces back).
        static Dictionary<string, string> Parse(string text, bool plusIsSpace)
        {
            var d = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                string k = i < 0 ? pair : pair.Substring(0, i), v = i < 0 ? "" : pair.Substring(i + 1);
                if (plusIsSpace) { k = k.Replace('+', ' '); v = v.Replace('+', ' '); }
                d[Uri.UnescapeDataString(k)] = Uri.UnescapeDataString(v);
            }
            return d;
        }

        static string Get(Dictionary<string, string> d, string name) => d.TryGetValue(name, out string v) ? v : "";

        static string FromBase64(string s)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(s.Trim().Replace(' ', '+'))); }
            catch (FormatException) { return null; }
        }

        string Handle(HttpListenerRequest req)
        {
            string raw = req.RawUrl ?? "";
            int q = raw.IndexOf('?');
            var query = Parse(q < 0 ? "" : raw.Substring(q + 1), false);
            bool post = req.HttpMethod == "POST";
            string key = Get(query, "getKey");
            if ((post ? FromBase64(key) : key) != Key) return "";
            if (!post) return HandleGet(Get(query, "getFunc"), query);
            string body;
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var form = Parse(body, true).ToDictionary(p => p.Key, p => FromBase64(p.Value) ?? "");
            lock (gate) return HandlePost(Get(query, "getFunc"), form);
        }

        string HandleGet(string func, Dictionary<string, string> q)
        {
            switch (func)
            {
                case "GetCaseInfo":
                    return string.Join("{", cases.Where(c => c[0] == Get(q, "caseType")).Select(c => string.Join("|", c.Skip(1))));
                case "GetCaseStates":
                    return string.Join("{", states.Where(s => s[0] == Get(q, "caseID")).Select(s => string.Join("|", s.Skip(1))));
                case "GetSedationInfo":
                    return info.TryGetValue(Get(q, "name"), out string text) ? text : "";
                case "GetDrugs":
                    return string.Join("|", drugs.Select(d => d[1]));
                case "GetDrugInfo":
                    return string.Join("|", drugs.FirstOrDefault(d => d[1] == Get(q, "drugName")) ?? new string[0]);
                case "GetDrugData":
                    return string.Join("]", drugs.Select(d => string.Join("|", d)));
                default:
                    return "";
            }
        }

        string HandlePost(string func, Dictionary<string, string> f)
        {
            string email = Get(f, "username");
            string[] user = users.FirstOrDefault(u => u[1] == email);
            switch (func)
            {
                case "login":
                    if (user == null || user[2] != Get(f, "password")) return "Fail";
                    return "Success|" + user[0] + "|" + string.Join("|", user.Skip(3).Take(5));
                case "verifyUser":
                    return "Success|" + (user == null ? "1" : "0") + "|" + (Course(Get(f, "enrollkey")) != null ? "1" : "0");
                case "registerUser":
                    if (user == null && email != "")
                    {
                        string uid = (users.Select(u => int.Parse(u[0])).DefaultIfEmpty(1000).Max() + 1).ToString();
                        string pw = RandomNumberGenerator.GetString("abcdefghjkmnpqrstuvwxyz23456789", 10);
                        users.Add(new[] { uid, email, pw, Get(f, "proinfo") != "" ? "Pro" : "Demo", Course(Get(f, "enrollkey")) ?? "", "1", "Case9", "",
                            Get(f, "first").Replace("|", " "), Get(f, "last").Replace("|", " ") });
                        SaveUsers();
                        Console.WriteLine("registered " + email + " password " + pw);
                        return "Success|" + uid;
                    }
                    return "Fail";
                case "deleteUserAccount":
                    if (user == null || user[2] != Get(f, "password") || user[0] != Get(f, "uid")) return "Fail";
                    users.Remove(user);
                    SaveUsers();
                    return "Success";
                case "sendError":
                    string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + email + "\t" + Get(f, "uid") + "\t" +
                        Get(f, "error").Replace("\r", "").Replace("\n", "\\n");
                    File.AppendAllText(Path.Combine(dir, "errors.log"), line + Environment.NewLine);
                    return "Success";
                default:
                    return "";
            }
        }

        string Course(string enrollKey) => enrollKeys.FirstOrDefault(k => k[0] == enrollKey)?[1];

        void SaveUsers() =>
            File.WriteAllLines(Path.Combine(dir, "users.txt"), new[] { UsersHeader }.Concat(users.Select(u => string.Join("|", u))));
    }

    public static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.WriteLine("usage: Server PORT [DATADIR]");
                return 2;
            }
            string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
            var stub = new ServiceStub(data);
            stub.Start(port);
            Console.WriteLine("listening on http://127.0.0.1:" + port + "/ (data " + Path.GetFullPath(data) + "); Enter or EOF stops");
            Console.ReadLine();
            stub.Stop();
            return 0;
        }
    }
}
