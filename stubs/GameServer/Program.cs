// Part of the stand-in game server: the console entry. Ports come from Assets/Resources/ServerSettings.json,
// each overridable by --http N, --lobby N, --map N, --udp N (0 = any free port).
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Settings settings;
            using (FileStream stream = File.OpenRead(Path.Combine(GameServer.FindRoot(), "Assets", "Resources", "ServerSettings.json")))
            {
                settings = (Settings)new DataContractJsonSerializer(typeof(Settings)).ReadObject(stream);
            }
            int http = settings.httpPort, lobby = settings.lobbyTcpPort, map = settings.mapTcpPort, udp = settings.mapUdpPort;

            for (int i = 0; i < args.Length; i += 2)
            {
                int port;
                if (i + 1 >= args.Length || !int.TryParse(args[i + 1], out port))
                {
                    return Usage();
                }
                switch (args[i])
                {
                    case "--http": http = port; break;
                    case "--lobby": lobby = port; break;
                    case "--map": map = port; break;
                    case "--udp": udp = port; break;
                    default: return Usage();
                }
            }

            GameServer server = new GameServer(http, lobby, map, udp);
            server.Start();
            Console.WriteLine("GameServer on 127.0.0.1: http {0}, lobby {1}, map {2}, udp {3}",
                server.HttpPort, server.LobbyPort, server.MapPort, server.UdpPort);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static int Usage()
        {
            Console.Error.WriteLine("usage: GameServer.exe [--http N] [--lobby N] [--map N] [--udp N]");
            return 2;
        }

        /// <summary>The keys of the settings file that the server reads.</summary>
        [DataContract]
        class Settings
        {
            [DataMember] public int httpPort;
            [DataMember] public int lobbyTcpPort;
            [DataMember] public int mapTcpPort;
            [DataMember] public int mapUdpPort;
        }
    }
}
