// Plain stand-in of the game's web server (in-memory, for running the game's scripts here).
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: server PORT [FOLDER]");
            return 2;
        }
        var server = new GameServer(args.Length > 1 ? args[1] : null);
        int actual = server.Start(port);
        Console.WriteLine("listening on http://127.0.0.1:" + actual + "/");
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
