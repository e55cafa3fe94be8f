// The servers the game talks to, all on 127.0.0.1: starts each service, prints one line for it and runs until
// killed or stdin closes. Flags: --photon-port N, --weltafen-port N, --web-port N, --weltafen-seed FILE.
using System;
using System.Collections.Generic;

namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Dictionary<string, string> flags = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                flags[args[i]] = args[i + 1];
            int Port(string flag, int fallback) { return flags.TryGetValue(flag, out string v) ? int.Parse(v) : fallback; }

            var relay = new PhotonRelay { Log = Console.Out };
            relay.Start(Port("--photon-port", 5055));
            Console.WriteLine("Photon relay on 127.0.0.1:" + relay.Port);

            var weltafen = new WeltafenServer(flags.GetValueOrDefault("--weltafen-seed")) { Log = Console.Out };
            weltafen.Start(Port("--weltafen-port", 4000));
            Console.WriteLine("Weltafen JSON-RPC on http://localhost:" + weltafen.Port + "/rpc (application " + weltafen.ApplicationId + ")");

            var web = new WebServer { Log = Console.Out };
            web.Start(Port("--web-port", 4001));
            Console.WriteLine("Mailing list and GIF endpoints on http://127.0.0.1:" + web.Port + " (/3.0/lists/LIST/members/, /v1/gifs/translate)");

            while (Console.In.ReadLine() != null) { }
            web.Stop();
            weltafen.Stop();
            relay.Stop();
            return 0;
        }
    }
}
