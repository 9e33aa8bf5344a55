// Stand-in for the two web services that the game's scripts reach: the dreamlo leaderboard
// (http://dreamlo.com/lb/) and the page that TimeGetScript reads the time from. It listens on
// 127.0.0.1 only; the engine stand-in's WWW and UnityWebRequest reach it as their http_proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class WebStandIn
{
    private class Entry
    {
        public string name, text, date;
        public int score, seconds;
    }

    public static void Main(string[] args)
    {
        Start(int.Parse(args[0])).WaitForShutdown();
    }

    /// <summary>
    /// Starts the server on 127.0.0.1:port. Every leaderboard code shares one board in memory that
    /// keeps each name's best score; any other GET answers 200 with the Date header that the server sets.
    /// </summary>
    public static WebApplication Start(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        WebApplication app = builder.Build();
        Dictionary<string, Entry> board = new Dictionary<string, Entry>();

        app.MapGet("/lb/{code}/add/{name}/{score:int}/{seconds:int}/{text}", (string name, int score, int seconds, string text) =>
        {
            lock (board)
            {
                Entry old;
                if (!board.TryGetValue(name, out old) || score > old.score)
                {
                    string date = DateTime.Now.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture);
                    board[name] = new Entry { name = name, score = score, seconds = seconds, text = text, date = date };
                }
            }
            return "OK";
        });
        app.MapGet("/lb/{code}/pipe/{n:int}", (int n) =>
        {
            lock (board)
            {
                IEnumerable<Entry> best = board.Values.OrderByDescending(e => e.score).ThenBy(e => e.seconds).Take(n);
                return string.Concat(best.Select((e, i) => string.Join("|", e.name, e.score, e.seconds, e.text, e.date, i) + "\n"));
            }
        });
        app.MapGet("/{**path}", () => "OK");
        app.Start();
        return app;
    }
}
