// Runs the host as a player would: the server stand-in (or a scripted server) on a free loopback
// port, then the host in its own process with the commands typed in, and its output read.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;

public sealed class ServerStandIn : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly GameServer.Server server;
    public int Port { get; } = Play.FreePort();

    public ServerStandIn()
    {
        server = new GameServer.Server(Port, log);
        server.Start();
    }

    public string Log { get { lock (log) return log.ToString(); } }

    public string Run(string device, params string[] commands) => Play.Host(Port, device, commands);

    /// <summary>A new player with that control mode (ClickModeBtn1-3) who has asked for a game, in a running host.</summary>
    public Session Game(int mode, string modeButton = "ClickEntertainmentModeBtn", params string[] then)
    {
        string device = Play.Device();
        Run(device, Play.Register.Concat(new[] { "click ClickSettingBtn", "wait 1", "click ClickModeBtn" + mode, "wait 1" }).ToArray());
        Session s = new Session(Port, device);
        s.Do(new[] { "wait 1", "click " + modeButton, "wait 1" }.Concat(then).ToArray());
        return s;
    }

    public void Dispose() => server.Stop();
}

/// <summary>A server that answers each endpoint as the test says: HTTP status and body.</summary>
public sealed class ScriptedServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public int Port { get; } = Play.FreePort();

    public ScriptedServer(Func<string, (int status, string body)> answer)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch (Exception) { return; }
                var (status, body) = answer(c.Request.Url.AbsolutePath);
                c.Response.StatusCode = status;
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                c.Response.OutputStream.Write(bytes);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    public void Dispose() => listener.Close();
}

public static class Play
{
    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>The host's output for these commands, typed in one a line.</summary>
    public static string Host(int port, string device, string[] commands, string screen = "1080x1920")
    {
        using Session session = new Session(port, device, screen);
        session.Do(commands);
        return session.Output;
    }

    /// <summary>What each show printed, in order, from the scene's name on.</summary>
    public static string[] Shows(string output) => output.Split("== scene ").Skip(1).ToArray();

    /// <summary>The lines printed by the last show.</summary>
    public static string LastShow(string output) => output.Substring(output.LastIndexOf("== scene", StringComparison.Ordinal));

    public static string Device() => "device-" + Guid.NewGuid().ToString("N").Substring(0, 8);

    public static readonly string[] Register = { "wait 1", "type playerNameUI Ann", "click ClickRegisterBtn", "wait 1" };

    public static int Count(string text, string part)
    {
        int n = 0;
        for (int i = text.IndexOf(part, StringComparison.Ordinal); i >= 0; i = text.IndexOf(part, i + 1, StringComparison.Ordinal)) n++;
        return n;
    }
}

/// <summary>A run of the host that the test types into as it goes, reading what each command printed.</summary>
public sealed class Session : IDisposable
{
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();

    public Session(int port, string device, string screen = "1080x1920", string hostFolder = null)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = Encoding.UTF8, UseShellExecute = false,
        };
        foreach (string a in new[] { Path.Combine(hostFolder ?? AppContext.BaseDirectory, "Host.dll"), "--server", "127.0.0.1:" + port, "--device", device, "--screen", screen })
            start.ArgumentList.Add(a);
        process = Process.Start(start);
        process.OutputDataReceived += (_, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
        process.ErrorDataReceived += (_, e) => { if (e.Data != null) lock (output) output.Append(e.Data).Append('\n'); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    public string Output { get { lock (output) return output.ToString(); } }

    /// <summary>Types the commands and returns what they printed, once the host has run them all.</summary>
    public string Do(params string[] commands)
    {
        int from = Output.Length;
        const string marker = "> wait 0\n";
        foreach (string c in commands) process.StandardInput.WriteLine(c);
        process.StandardInput.WriteLine("wait 0");
        Stopwatch clock = Stopwatch.StartNew();
        while (Output.IndexOf(marker, from, StringComparison.Ordinal) < 0 && !process.HasExited)
        {
            if (clock.Elapsed > TimeSpan.FromMinutes(3)) throw new TimeoutException("host did not finish " + string.Join("; ", commands));
            Thread.Sleep(5);
        }
        if (process.HasExited) process.WaitForExit();
        string all = Output;
        int end = all.IndexOf(marker, from, StringComparison.Ordinal);
        return end < 0 ? all.Substring(from) : all.Substring(from, end - from);
    }

    public void Dispose()
    {
        if (!process.HasExited)
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(60_000)) process.Kill();
        }
        process.WaitForExit();
        process.Dispose();
    }
}

public static class Screen
{
    /// <summary>The canvas position that show prints for the first object of that name, if shown.</summary>
    public static (float x, float y)? Pos(string show, string name)
    {
        foreach (string line in show.Split('\n'))
        {
            string l = line.Trim();
            int at = l.IndexOf(" pos=(", StringComparison.Ordinal);
            if (!l.StartsWith(name, StringComparison.Ordinal) || at < 0) continue;
            string[] xy = l.Substring(at + 6).TrimEnd(')').Split(", ");
            return (float.Parse(xy[0]), float.Parse(xy[1]));
        }
        return null;
    }

    /// <summary>The screen pixel (from the bottom left of a 1080x1920 screen) of a canvas position.</summary>
    public static string Pixel((float x, float y) p) => $"{p.x + 540:0} {p.y + 960:0}";

    /// <summary>Drags the plane shown to the top of the screen, where the viruses come in.</summary>
    public static void FlyIntoTheViruses(Session s, string show) =>
        s.Do("touch " + Pixel(Pos(show, "Airplane").Value), "wait 0.1", "touch 540 1900");

    /// <summary>Waits a second at a time until the show holds that text, for at most that many seconds.</summary>
    public static string Until(Session s, string text, int seconds)
    {
        for (int i = 0; i < seconds; i++)
        {
            string show = s.Do("wait 1", "show");
            if (show.Contains(text)) return show;
        }
        throw new Xunit.Sdk.XunitException("never shown: " + text + "\n" + s.Output);
    }
}
