// Stand-in for Microsoft SQL Server: a TDS server over SQLite, used because SQL Server cannot
// run on these machines. Command line: --port N (default 14330), --data DIR (default
// ./sqlserver-data), --init DB=FILE.sql (repeatable).
namespace SqlServerStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 14330;
        string data = "./sqlserver-data";
        var inits = new List<(string Db, string File)>();
        for (int i = 0; i < args.Length; i++)
        {
            string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException($"{args[i]} needs a value");
            switch (args[i])
            {
                case "--port": port = int.Parse(Next()); break;
                case "--data": data = Next(); break;
                case "--init":
                    var spec = Next();
                    int eq = spec.IndexOf('=');
                    if (eq <= 0) { Console.Error.WriteLine("--init expects DB=FILE.sql"); return 2; }
                    inits.Add((spec[..eq], spec[(eq + 1)..]));
                    break;
                default: Console.Error.WriteLine($"unknown argument {args[i]}"); return 2;
            }
        }
        using var server = new TdsServer(data, port);
        foreach (var (db, file) in inits) server.RunScript(db, file);
        server.Start();
        Console.WriteLine($"listening on 127.0.0.1:{server.Port}");
        var stop = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stop.Set();
        stop.Wait();
        return 0;
    }
}
