// Stand-in for the game server, which can't be had here: it takes the client's requests and keeps
// them, in the order they came, to be read.
using System.Collections.Generic;

namespace GameServerStub
{
    public static class GameServer
    {
        public static readonly List<string> Requests = new List<string>();

        public static void Send(string request)
        {
            Requests.Add (request);
        }
    }
}
