// Stand-in for PHC's REST API, which cannot be had here (see PhcApiServer). Command line:
// --port N (default 8089), --login L and --password P (default track/track), --data FILE.json
// (default phc-api.json; created when missing).
namespace PhcApiStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 8089;
        string login = "track", password = "track", data = "phc-api.json";
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
            switch (args[i])
            {
                case "--port": port = int.Parse(Next()); break;
                case "--login": login = Next(); break;
                case "--password": password = Next(); break;
                case "--data": data = Next(); break;
                default: Console.Error.WriteLine($"unknown argument {args[i]}"); return 2;
            }
        }
        using var server = new PhcApiServer(port, login, password, data);
        server.Start();
        Console.WriteLine($"listening on http://127.0.0.1:{port}/");
        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
        stop.Wait();
        return 0;
    }
}
