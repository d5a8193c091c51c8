// Stand-in for the game server: it receives the requests the client sends, prints and keeps them.
using System;
using System.Collections.Generic;
using System.Linq;

public static class GameServer
{
    public static readonly List<object> requests = new List<object>();

    public static void Send(object request)
    {
        requests.Add(request);
        Console.WriteLine("server received " + request.GetType().Name + " "
            + string.Join(", ", request.GetType().GetFields().Select(f => f.Name + "=" + f.GetValue(request))));
    }
}
