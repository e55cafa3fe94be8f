// The servers the game talks to, all on 127.0.0.1: starts each service, prints one line for it and runs until
// killed or stdin closes.
using System;

namespace Servers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int photonPort = 5055;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--photon-port")
                    photonPort = int.Parse(args[++i]);

            var relay = new PhotonRelay { Log = Console.Out };
            relay.Start(photonPort);
            Console.WriteLine("Photon relay on 127.0.0.1:" + relay.Port);

            while (Console.In.ReadLine() != null) { }
            relay.Stop();
            return 0;
        }
    }
}
