// Plain stand-in of the game's web server (in-memory, for running the game's scripts here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
    readonly string folder;
    readonly object gate = new object();
    readonly Dictionary<string, List<string[]>> tables = new Dictionary<string, List<string[]>>();
    readonly Dictionary<string, string> replays = new Dictionary<string, string>();
    readonly Dictionary<string, string> states = new Dictionary<string, string>();
    HttpListener listener;

    public GameServer(string folder)
    {
        this.folder = folder;
    }

    public int Start(int port)
    {
        for (int attempt = 0; ; attempt++)
        {
            int p = port != 0 ? port : FreePort();
            var l = new HttpListener();
            l.Prefixes.Add("http://127.0.0.1:" + p + "/");
            // HttpListener matches the Host header; also accept "localhost" when it is the same 127.0.0.1 socket.
            if (Dns.GetHostAddresses("localhost").FirstOrDefault()?.Equals(IPAddress.Loopback) == true)
                l.Prefixes.Add("http://localhost:" + p + "/");
            try
            {
                l.Start();
            }
            catch (HttpListenerException)
            {
                l.Close();
                if (port != 0 || attempt >= 10) throw;
                continue;
            }
            listener = l;
            new Thread(() => Loop(l)) { IsBackground = true }.Start();
            return p;
        }
    }

    public void Stop()
    {
        var l = listener;
        listener = null;
        if (l == null) return;
        try { l.Stop(); } catch (Exception) { }
        l.Close();
    }

    static int FreePort()
    {
        var t = new TcpListener(IPAddress.Loopback, 0);
        t.Start();
        int p = ((IPEndPoint)t.LocalEndpoint).Port;
        t.Stop();
        return p;
    }

    void Loop(HttpListener l)
    {
        while (l.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = l.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        var res = ctx.Response;
        try
        {
            var req = ctx.Request;
            string body;
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            var f = new Dictionary<string, string>();
            AddFields(f, req.Url.Query.TrimStart('?'));
            if (req.HttpMethod == "POST" && (req.ContentType ?? "").Contains("x-www-form-urlencoded"))
                AddFields(f, body);
            string path = req.Url.AbsolutePath;
            string name = Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1));

            int status = 200;
            string text;
            lock (gate)
                text = Handle(name, req.HttpMethod, f, body, ref status);

            if (text == null)
            {
                byte[] file = req.HttpMethod == "GET" ? ReadFile(name) : null;
                if (file == null) Send(res, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                else Send(res, 200, ContentType(name), file);
            }
            else
            {
                Send(res, status, "text/plain", Encoding.UTF8.GetBytes(text));
            }
        }
        catch (Exception e)
        {
            try { Send(res, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
        }
    }

    static void Send(HttpListenerResponse res, int status, string type, byte[] data)
    {
        res.StatusCode = status;
        res.ContentType = type;
        res.ContentLength64 = data.Length;
        res.OutputStream.Write(data, 0, data.Length);
        res.Close();
    }

    static void AddFields(Dictionary<string, string> f, string s)
    {
        foreach (var pair in s.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            string v = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            f[k] = v;
        }
    }

    byte[] ReadFile(string name)
    {
        if (string.IsNullOrEmpty(folder) || name.Length == 0 || name == "." || name == ".."
            || name.IndexOfAny(new[] { '/', '\\' }) >= 0) return null;
        string p = Path.Combine(folder, name);
        return File.Exists(p) ? File.ReadAllBytes(p) : null;
    }

    static string ContentType(string name)
    {
        switch (Path.GetExtension(name).ToLowerInvariant())
        {
            case ".jpg": case ".jpeg": return "image/jpeg";
            case ".png": return "image/png";
            default: return "application/octet-stream";
        }
    }

    static double Num(string s)
    {
        double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d);
        return d;
    }

    List<string[]> Table(string name)
    {
        if (!tables.TryGetValue(name, out var t)) tables[name] = t = new List<string[]>();
        return t;
    }

    static string Rows(IEnumerable<string[]> rows) => string.Join("\n", rows.Select(r => string.Join(":", r)));

    // Returns the text answer, or null when the request is not one of the game's endpoints.
    string Handle(string name, string method, Dictionary<string, string> f, string body, ref int status)
    {
        string F(string k) => f.TryGetValue(k, out var v) ? v : "";
        string grouped = F("group") == "B" ? F("mytableb") : F("mytablea");

        switch (name)
        {
            // Scores: score:name:country:uniqueid
            case "postScore_dinamic.php":
            {
                var t = Table(F("mytable"));
                var row = new[] { F("score"), F("name"), F("country"), F("uniqueid") };
                int i = t.FindIndex(r => r[3] == row[3]);
                if (i < 0) t.Add(row);
                else if (Num(row[0]) < Num(t[i][0])) t[i] = row;
                return "done";
            }
            case "getBestScore.php":
            {
                var t = Table(F("mytable"));
                if (t.Count == 0) return ":::";
                return string.Join(":", t.OrderBy(r => Num(r[0])).First());
            }
            case "delete_by_nick.php":
                Table(F("tablename")).RemoveAll(r => r[1] == F("nickname"));
                return "done";

            // Replays
            case "ES2.php":
                if (method == "POST") { replays[F("webfilename")] = body; return "done"; }
                if (method == "GET")
                {
                    if (replays.TryGetValue(F("webfilename"), out var data)) return data;
                    status = 404;
                    return "05";
                }
                return null;

            // Players: id:name:country:points:occupata:unique_id:free1:free2:playergroupcode
            case "prenotate_eliminatorie.php":
            {
                var t = Table(F("mytable"));
                if (!t.Any(r => r[8] == F("playergroupcode")))
                    t.Add(new[] { (t.Count + 1).ToString(CultureInfo.InvariantCulture), F("name"), F("country"),
                        F("points"), F("occupata"), F("unique_id"), F("free1"), F("free2"), F("playergroupcode") });
                return "done";
            }
            case "get_complete_book_table_list.php":
            case "check_prenotate_eliminatorie.php":
                return Rows(Table(F("mytable")));
            case "updateTorneoDATA_bookingTable.php":
                foreach (var r in Table(grouped).Where(r => r[5] == F("unique_id")))
                {
                    r[3] = F("score");
                    r[7] = F("completed");
                }
                return "done";
            case "check_if_elimination_round_is_done.php":
                return Table(F("mytable")).Count(r => Num(r[7]) == 1).ToString(CultureInfo.InvariantCulture);

            // Races: race_code:playergroupcode_p_1:playergroupcode_p_2:name_1:name_2:country_1:country_2:
            //        unique_id_1:unique_id_2:risultato:risultato_1:risultato_2
            case "set_group_races.php":
            {
                var t = Table(F("mytable"));
                if (!t.Any(r => r[0] == F("race_code")))
                    t.Add(new[] { F("race_code"), F("playergroupcode_p_1"), F("playergroupcode_p_2"), F("name_1"), F("name_2"),
                        F("country_1"), F("country_2"), F("unique_id_1"), F("unique_id_2"), F("risultato"), "0", "0" });
                return "done";
            }
            case "get_eliminatorie_list.php":
                return Rows(Table(F("mytable")));
            case "chech_number_of_record_in_table.php":
                return Table(F("mytable")).Count.ToString(CultureInfo.InvariantCulture);
            case "update_result_elimination_race.php":
            {
                string pos = F("playerposition");
                if (pos == "1" || pos == "2")
                    foreach (var r in Table(grouped).Where(r => r[0] == F("racecode")))
                        r[9 + int.Parse(pos)] = F("score");
                return "done";
            }
            case "chech_number_of_record_in_table_filtered_uniqid.php":
            {
                string pos = F("is_for_pos");
                if (pos != "1" && pos != "2") return "0";
                int p = int.Parse(pos);
                var hits = Table(F("mytable")).Where(r => r[6 + p] == F("unique_id") && Num(r[9 + p]) > 0).ToList();
                var lines = new List<string> { hits.Count.ToString(CultureInfo.InvariantCulture) };
                lines.AddRange(hits.Select(r => r[0] + ":" + r[10] + ":" + r[11]));
                return string.Join("\n", lines);
            }

            // Tournament state
            case "get_main_torneo_active_code.php":
                return states.TryGetValue(F("mytable"), out var code) ? code : "0";
            case "set_main_torneo_controller_state_code.php":
                states[F("mytable")] = F("torneo_active_code");
                return "done";
        }
        return null;
    }
}
