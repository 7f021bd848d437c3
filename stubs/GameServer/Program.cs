// Plain stand-in for the game's server (not its code): serves http://127.0.0.1:PORT/api/... with
// form posts, answers JSON, keeps players by associated_device_code in memory and logs one line a
// request. Start: dotnet run --project stubs/GameServer -- --port N
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer;

public class Player
{
    public int id;
    public string device, nickname, randomCode;
    public int headPortrait, coins, level, operationType;
}

public class Server
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    readonly Random random = new Random();
    int lastId;
    readonly TextWriter log;

    public Server(int port, TextWriter log)
    {
        this.log = log;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public static void Main(string[] args)
    {
        int at = Array.IndexOf(args, "--port");
        int port = at >= 0 && at + 1 < args.Length ? int.Parse(args[at + 1]) : 8080;
        Server server = new Server(port, Console.Out);
        server.Start();
        Console.WriteLine("game server stand-in on http://127.0.0.1:" + port + "/api/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                Serve(context);
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    void Serve(HttpListenerContext context)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=', 2);
            form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
        }
        string endpoint = context.Request.Url.AbsolutePath;
        object answer;
        lock (players)
        {
            try { answer = Answer(endpoint, form); }
            catch (Exception e) when (e is FormatException || e is KeyNotFoundException || e is OverflowException)
            {
                answer = new { code = 2, msg = "bad request: " + e.Message };
            }
        }
        string json = JsonSerializer.Serialize(answer);
        lock (log) log.WriteLine("[server] " + context.Request.HttpMethod + " " + endpoint + " "
            + string.Join(" ", form.Select(f => f.Key + "=" + f.Value)) + " -> " + json);
        byte[] bytes = Encoding.UTF8.GetBytes(json);
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    static object Info(Player p) => new
    {
        id = p.id, nickname = p.nickname, head_portrait = p.headPortrait,
        cumulative_gold_coin = p.coins, game_level = p.level, operation_type = p.operationType,
    };

    object Answer(string endpoint, Dictionary<string, string> form)
    {
        string device = form["associated_device_code"];
        players.TryGetValue(device, out Player player);
        if (endpoint == "/api/register")
        {
            player = new Player
            {
                id = ++lastId, device = device, nickname = form["nickname"],
                headPortrait = int.Parse(form["head_portrait"]),
            };
            players[device] = player;
            return new { code = 0, info = Info(player) };
        }
        if (player == null)
            return endpoint == "/api/login" ? new { code = -1, msg = "unknown device" } : new { code = 1, msg = "unknown device" };
        switch (endpoint)
        {
            case "/api/login":
                return new { code = 0, info = Info(player) };
            case "/api/playerHeartbeat":
                return new { code = 0 };
            case "/api/updatePlayerOperation":
                player.operationType = int.Parse(form["operation_type"]);
                return new { code = 0 };
            case "/api/gameStart":
                player.randomCode = random.Next(100000, 1000000).ToString();
                return new { code = 0, randomCode = player.randomCode };
            case "/api/uploadGameClearance":
                if (player.randomCode == null || form["randomCode"] != player.randomCode)
                    return new { code = 3, msg = "randomCode is not the last one given" };
                player.coins += int.Parse(form["gold_coin_win"]) * int.Parse(form["diploid_coin"]);
                if (form["game_schema"] == "1") player.level = Math.Max(player.level, int.Parse(form["game_level"]));
                return new { code = 0, info = new { cumulative_gold_coin = player.coins, game_level = player.level } };
            case "/api/levelRanking":
                return Ranking(player, p => p.level, "game_level");
            case "/api/goldCoinRanking":
                return Ranking(player, p => p.coins, "goldCoin");
            default:
                return new { code = 4, msg = "no such endpoint" };
        }
    }

    /// <summary>Every player by the score, highest first, and the asking player's own row.</summary>
    object Ranking(Player me, Func<Player, int> score, string scoreName)
    {
        List<Player> order = players.Values.OrderByDescending(score).ThenBy(p => p.id).ToList();
        var top = order.Select((p, i) => new Dictionary<string, object>
        {
            ["player_id"] = p.id, ["ranking"] = i + 1, ["head_portrait"] = p.headPortrait,
            ["nickname"] = p.nickname, [scoreName] = score(p),
        });
        var mine = new Dictionary<string, object> { ["ranking"] = order.IndexOf(me) + 1, [scoreName] = score(me) };
        return new { code = 0, myRanking = mine, topRanking = top };
    }
}
