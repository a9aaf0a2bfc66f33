// Stand-in for the game's servers (account, mail, PK, rank, activity center, server time, channel config, activity info): HTTP on 127.0.0.1, state in memory.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
var server = new GameServer();
var listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
listener.Start();
Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
while (true)
{
    HttpListenerContext ctx = listener.GetContext();
    string[] url = ctx.Request.RawUrl.Split('?', 2);
    var query = new Dictionary<string, string>();
    foreach (string pair in (url.Length > 1 ? url[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries))
    {
        string[] kv = pair.Split('=', 2);
        query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
    }
    string reply;
    try { reply = server.Answer(url[0].Substring(url[0].LastIndexOf('/') + 1), query); }
    catch (Exception e) { reply = "0|" + JsonSerializer.Serialize(new { errcode = -1, error = e.Message }); }
    byte[] body = Encoding.UTF8.GetBytes(reply ?? "not found");
    ctx.Response.StatusCode = reply == null ? 404 : 200;
    ctx.Response.ContentType = "text/plain; charset=utf-8";
    try { ctx.Response.OutputStream.Write(body); ctx.Response.Close(); }
    catch (HttpListenerException) { } // the game went away before the answer
}

class Account { public string Uid, Key, Device, Name = "", Icon = "", Channel = ""; }
class Mail { public int Id; public string To, Title, Content, Attach; public DateTime Sent; }
class Entry { public Account Who; public int Score, Role = 1, Lv = 1; public string Equip = "1"; public DateTime Time; }

class GameServer
{
    // Rank and PK seasons last a week each, season 0 starting on Monday 2015-01-05.
    static readonly DateTime Epoch = new DateTime(2015, 1, 5);
    // The server's clock: the setting SERVER_TIME (e.g. "2026-12-12 12:30") sets it at start, then it runs on.
    static readonly TimeSpan Shift = Environment.GetEnvironmentVariable("SERVER_TIME") == null ? TimeSpan.Zero : DateTime.Parse(Environment.GetEnvironmentVariable("SERVER_TIME"), CultureInfo.InvariantCulture) - DateTime.Now;
    static readonly string[] NamePre = { "快乐", "勇敢", "飞奔", "可爱", "聪明", "闪电", "彩虹", "阳光" };
    static readonly string[] NameEnd = { "小熊", "兔子", "跑手", "猴子", "熊猫", "小鹿", "企鹅", "星星" };
    static readonly string[] Icons = { "Head_Dudu", "Head_Xiaoming", "Head_Dad", "Head_Mum", "Head_Son", "Head_Candy", "Head_Meixian", "Head_Tiemian" };
    static readonly object[] Awards = { new { rank = 1, award = "2:100" }, new { rank = 2, award = "2:50" }, new { rank = 3, award = "2:30" } };
    static readonly string[] Tickets = { "Cu", "Ag", "Au" };
    static readonly Dictionary<string, string> RedeemCodes = new Dictionary<string, string> { { "RUNNER2015", "1:2000;2:20;" }, { "PANDA888", "2:50;100:2;" } };
    readonly HashSet<string> redeemed = new HashSet<string>();
    static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly Random rnd = new Random();
    readonly List<Account> accounts = new List<Account>();
    readonly List<Account> regulars = new List<Account>();
    readonly List<Mail> mails = new List<Mail>();
    readonly Dictionary<int, List<Entry>> seasons = new Dictionary<int, List<Entry>>();
    readonly Dictionary<string, (string name, string content)[]> wheels = new Dictionary<string, (string, string)[]>();
    int nextUid = 10001, nextMail = 1;

    public GameServer()
    {
        // A few players who run in every season, and the three PK lottery wheels (12 awards each: coins, candy, a box).
        for (int i = 0; i < 6; i++)
        {
            Account a = NewAccount(null);
            a.Name = NamePre[i] + NameEnd[(i * 3) % 8];
            regulars.Add(a);
        }
        for (int k = 0; k < 3; k++)
            wheels[Tickets[k]] = Enumerable.Range(0, 12).Select(i =>
                i == 11 ? ("宝箱", "1:" + (k + 1) * 500 + ";2:" + (k + 1) * 5) :
                i % 2 == 0 ? ((i + 2) * 100 * (k + 1) + "金币", "1:" + (i + 2) * 100 * (k + 1)) :
                ((i + 1) * (k + 1) + "棒棒糖", "2:" + (i + 1) * (k + 1))).ToArray();
    }

    public string Answer(string file, Dictionary<string, string> q)
    {
        string Get(string key) { return q.TryGetValue(key, out string v) ? v : ""; }
        int opc = int.TryParse(Get("opc"), out int o) ? o : 0;
        string uid = Get("uid");
        DateTime now = DateTime.Now + Shift;
        switch (file)
        {
            case "servertime.php": return "DATE:" + Fmt(now);
            case "manager_channel_name.php":
                return "Info|" + Get("ch") + "|" + Json(new
                {
                    VERSION_CODE = int.Parse(Environment.GetEnvironmentVariable("SERVER_VERSION_CODE") ?? "17"),
                    ENABLE_UPDATE = "1", URL_DOWNLOAD = "http://download.example/runner.apk",
                    ENABLE_SHARE = "22", // share buttons on, a bit each (1 << n): WeChat 1, WeChat moments 2, QZone 4
                    BOX_CHAPTER = "1", ENABLE_IAP_TIP = "1", PAUSE_SELL_VISIBLE = "1",
                });
            case "get_activity_info.php": return "Info|" + Json(ActivityInfo(now));
            case "gift_system.php":
                // Redeem codes: each gives its award list ("type:count;") once to a player; an unknown or used code answers "Error".
                string code = Get("cdkey").Trim().ToUpperInvariant();
                if (!RedeemCodes.ContainsKey(code)) return "Error:-1";
                if (!redeemed.Add(uid + "/" + code)) return "Error:-2";
                return RedeemCodes[code];
        }
        switch (file + opc)
        {
            case "account_system.php100":
                var taken = accounts.Select(a => a.Name).ToHashSet();
                return Ok(new { u_name = NamePre.SelectMany(p => NameEnd.Select(e => p + e)).Where(n => !taken.Contains(n)).OrderBy(n => rnd.Next()).Take(10) });
            case "account_system.php101":
                Account acc = accounts.FirstOrDefault(a => a.Uid == uid) ?? NewAccount(null);
                if (accounts.Any(a => a != acc && a.Name == Get("name"))) return Fail(-10);
                acc.Name = Get("name"); acc.Icon = Get("icon"); acc.Channel = Get("ch");
                int season = SeasonOf(now);
                if (!Season(season).Any(e => e.Who == acc)) Season(season).Add(new Entry { Who = acc, Time = now });
                return Ok(new { u_id = acc.Uid, u_name = acc.Name, u_icon = acc.Icon, key = acc.Key, rank = Ranked(season).FindIndex(e => e.Who == acc) + 1 });
            case "account_system.php103":
                Account dev = accounts.FirstOrDefault(a => a.Device == Get("device"));
                if (dev == null)
                {
                    dev = NewAccount(Get("device"));
                    AddMail(dev.Uid, "欢迎来到跑酷乐园", "送您一份见面礼，快去跑一局吧！", "1:1000;2:10;");
                    AddMail(dev.Uid, "大奖赛开启", "每周一场大奖赛，注册后即可参加，前三名有棒棒糖奖励。", "");
                }
                return Ok(new { u_id = dev.Uid, key = dev.Key, name = dev.Name });
            case "mail_system.php200":
                return Ok(new { mail = mails.Where(m => m.To == uid).Select(m => new { ID = m.Id, SEND_ID = "0", RECEIVE_ID = m.To, TITLE = m.Title, CONTENT = m.Content, ATTACHMENT = m.Attach, SEND_TIME = Fmt(m.Sent) }) });
            case "mail_system.php201":
            case "mail_system.php202":
                // Accepting takes the mails that carry an attachment; both answer the ids that went away.
                var ids = Get("ids").Split(';', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToHashSet();
                var gone = mails.Where(m => m.To == uid && ids.Contains(m.Id) && (opc == 202 || m.Attach != "")).ToList();
                mails.RemoveAll(gone.Contains);
                return "1|" + string.Concat(gone.Select(m => m.Id + ";"));
            case "pk_system.php300":
                var wheel = wheels[Get("ticket")];
                int hit = rnd.Next(wheel.Length);
                AddMail(uid, "PK赛转盘奖励", "恭喜您在转盘中抽到" + wheel[hit].name + "！", wheel[hit].content + ";");
                return Ok(new { result = hit });
            case "pk_system.php301":
                int pk = SeasonOf(now);
                return Ok(new
                {
                    pk_award = wheels.Select(w => new { tt = w.Key, @as = w.Value.Select((a, i) => new { id = i, a.name, a.content, type = 0, num = 0 }) }),
                    pk_season = new { season_id = pk, st = Fmt(Start(pk)), et = Fmt(Start(pk + 1)) },
                });
            case "rank_system.php400":
                var cur = Ranked(SeasonOf(now));
                int me = cur.FindIndex(e => e.Who.Uid == uid);
                return Ok(new { u_rank = Row(cur, me), next_player = Row(cur, me - 1), rank_list = Top(cur) });
            case "rank_system.php401":
                Account player = accounts.FirstOrDefault(a => a.Uid == uid && a.Name != "");
                if (player == null) return Fail(-1);
                int cs = SeasonOf(now);
                Entry mine = Season(cs).FirstOrDefault(e => e.Who == player);
                if (mine == null) Season(cs).Add(mine = new Entry { Who = player, Time = now });
                if (int.Parse(Get("score")) > mine.Score)
                {
                    mine.Score = int.Parse(Get("score")); mine.Role = int.Parse(Get("role")); mine.Lv = int.Parse(Get("lv")); mine.Equip = Get("equip"); mine.Time = now;
                }
                var after = Ranked(cs);
                return Ok(Row(after, after.IndexOf(mine)));
            case "rank_system.php402":
                int s = SeasonOf(now);
                return Ok(new { cur_rank = Block(s, uid), pre_rank = Block(s - 1, uid) });
            case "rank_system.php403":
                int ended = int.Parse(Get("season"));
                return Ok(new { pre_rank = Block(ended, uid), cur_rank = Block(Math.Max(ended + 1, SeasonOf(now)), uid) });
            case "rank_system.php404":
                int ds = int.Parse(Get("season"));
                Entry e1 = Season(ds).FirstOrDefault(e => e.Who.Uid == uid);
                if (e1 == null) return Fail(-1);
                var pre = Ranked(ds - 1);
                int pi = pre.FindIndex(e => e.Who.Uid == uid);
                return Ok(new { role = e1.Role, lv = e1.Lv, equip = e1.Equip, pre_score = pi < 0 ? "" : pre[pi].Score.ToString(), pre_rank = pi < 0 ? "" : (pi + 1).ToString() });
            case "activity_center.php500":
                return Ok(new
                {
                    activity_list = new[]
                    {
                        new { id = 3, pic = "Activity_Question", url = "", st = Fmt(now.Date.AddDays(-1)), et = Fmt(now.Date.AddDays(30)) },
                        new { id = 1, pic = "Activity_PK", url = "http://activity.example/pk.html", st = Fmt(now.Date.AddDays(-1)), et = Fmt(now.Date.AddDays(30)) },
                    },
                    lantern_url = "http://activity.example/lantern.html",
                });
        }
        return file.EndsWith(".php") && opc != 0 ? Fail(-1) : null;
    }

    // Double coins every evening 20:00-22:00, double coins and candy on weekend mornings 10:00-12:00, double candy today
    // 12:00-13:00, the role gifts on sale every noon.
    static object ActivityInfo(DateTime now)
    {
        var days = Enumerable.Range(0, 7);
        return new
        {
            SuperRole = new[] { new { START_DATE = Fmt(now.Date.AddDays(-1)), FINISH_DATE = Fmt(now.Date.AddDays(7)) } },
            Weekly = days.Select(d => new { WEEKDAY_ID = d, ACTIVITY_ID = 1, START_TIME = 1200, FINISH_TIME = 1320, ACTIVITY_CONTENT = "COIN:2;" })
                .Concat(new[] { 6, 0 }.Select(d => new { WEEKDAY_ID = d, ACTIVITY_ID = 3, START_TIME = 600, FINISH_TIME = 720, ACTIVITY_CONTENT = "COIN:2;GEM:2;" })),
            FlashAward = new[] { new { START_TIME = Fmt(now.Date.AddHours(12)), FINISH_TIME = Fmt(now.Date.AddHours(13)), ACTIVITY_CONTENT = "GEM:2;" } },
            RolesGiftsTime = days.Select(d => new { WEEKDAY_ID = d, ACTIVITY_ID = 2, START_TIME = 720, FINISH_TIME = 840 }),
            RolesGiftsState = Enumerable.Range(1, 3).Select(g => new { giftid = g, state = 1 }),
            CurTime = Fmt(now),
        };
    }

    Account NewAccount(string device)
    {
        var a = new Account { Uid = (nextUid++).ToString(), Key = Guid.NewGuid().ToString("N").Substring(0, 16), Device = device, Icon = Icons[accounts.Count % Icons.Length] };
        accounts.Add(a);
        return a;
    }

    void AddMail(string to, string title, string content, string attach)
    {
        mails.Add(new Mail { Id = nextMail++, To = to, Title = title, Content = content, Attach = attach, Sent = DateTime.Now + Shift });
    }

    // A season's players; a season first asked for starts with the seeded players' runs.
    List<Entry> Season(int id)
    {
        if (!seasons.TryGetValue(id, out var list))
        {
            // The last regular is a beginner with a small score.
            DateTime latest = DateTime.Now + Shift < Start(id + 1) ? DateTime.Now + Shift : Start(id + 1);
            seasons[id] = list = regulars.Select(a => new Entry
            {
                Who = a, Score = a == regulars[5] ? rnd.Next(20, 80) : rnd.Next(2000, 60000), Role = rnd.Next(1, 9), Lv = rnd.Next(1, 6),
                Time = Start(id).AddSeconds(rnd.NextDouble() * (latest - Start(id)).TotalSeconds),
            }).ToList();
        }
        return list;
    }

    List<Entry> Ranked(int season) { return Season(season).OrderByDescending(e => e.Score).ThenBy(e => e.Time).ToList(); }

    object Block(int season, string uid)
    {
        var list = Ranked(season);
        return new
        {
            rank_info = new { season_id = season, start_time = Fmt(Start(season)), end_time = Fmt(Start(season + 1)) },
            award_info = Awards,
            rank_list = Top(list),
            u_rank = Row(list, list.FindIndex(e => e.Who.Uid == uid)),
        };
    }

    static IEnumerable<object> Top(List<Entry> list) { return list.Take(50).Select((e, i) => Row(list, i)); }

    // One player's line of a ranked list; an empty object when there is none.
    static object Row(List<Entry> list, int i)
    {
        if (i < 0) return new { };
        Entry e = list[i];
        return new { rank = i + 1, u_id = e.Who.Uid, name = e.Who.Name, channel = e.Who.Channel, score = e.Score, time = Fmt(e.Time), icon = e.Who.Icon };
    }

    static int SeasonOf(DateTime t) { return (int)((t - Epoch).TotalDays / 7); }
    static DateTime Start(int season) { return Epoch.AddDays(7 * season); }
    static string Fmt(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
    static string Json(object o) { return JsonSerializer.Serialize(o, JsonOptions); }
    static string Ok(object o) { return "1|" + Json(o); }
    static string Fail(int code) { return "0|" + Json(new { errcode = code }); }
}
