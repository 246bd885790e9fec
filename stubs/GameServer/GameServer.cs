// Part of the stand-in game server: the listeners on 127.0.0.1 (HTTP, lobby TCP, map TCP, map UDP) and the
// handler tables, one keyed by ProtocolCommand for HTTP and both TCP links, one keyed by UdpProtocolCommand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIn
{
    /// <summary>Handles one request; replies and errors go through conn.Send.</summary>
    public delegate void Handler(Connection conn, byte[] data);

    /// <summary>A request that needs the link's role (set by EnterGame).</summary>
    public delegate void RoleHandler(Connection conn, RoleRecord role, byte[] data);

    /// <summary>Handles one datagram (header already read).</summary>
    public delegate void UdpHandler(IPEndPoint from, uint seq, byte[] data);

    public class GameServer
    {
        // Handlers run one at a time under this lock, so the state needs no locking of its own.
        private readonly object _gate = new object();
        private readonly Dictionary<ProtocolCommand, Handler> _handlers = new Dictionary<ProtocolCommand, Handler>();
        private readonly Dictionary<UdpProtocolCommand, UdpHandler> _udpHandlers = new Dictionary<UdpProtocolCommand, UdpHandler>();
        private readonly List<TcpConnection> _connections = new List<TcpConnection>();
        private HttpListener _http;
        private TcpListener _lobby;
        private TcpListener _map;
        private UdpClient _udp;
        private volatile bool _running;
        private int _nextConnectionId;

        /// <summary>The bound ports; before Start they are the asked ones (0 = any free port).</summary>
        public int HttpPort { get; private set; }
        public int LobbyPort { get; private set; }
        public int MapPort { get; private set; }
        public int UdpPort { get; private set; }

        public ServerState State { get; private set; }
        public GameTables Tables { get; private set; }
        /// <summary>The log uploads and hot-update bundles (plain HTTP paths); made by Start.</summary>
        public WebFiles Web { get; private set; }

        /// <summary>Raised when a TCP connection ends, under the handlers' lock, after it left the open list.</summary>
        public event Action<TcpConnection> ConnectionClosed;

        public GameServer(int httpPort, int lobbyPort, int mapPort, int udpPort)
        {
            HttpPort = httpPort;
            LobbyPort = lobbyPort;
            MapPort = mapPort;
            UdpPort = udpPort;
            State = new ServerState();
            Tables = new GameTables(Path.Combine(FindRoot(), "Assets", "Data", "Raw"));

            new LoginHandlers(this);
            new LobbyHandlers(this);
            new SocialHandlers(this);
            new ProfileHandlers(this);
            new StoreHandlers(this);
            new RoomHandlers(this);
            new MapHandlers(this);
        }

        /// <summary>The repository: the nearest folder above the working directory that holds Game.sln.</summary>
        public static string FindRoot()
        {
            for (string dir = Environment.CurrentDirectory; dir != null; dir = Path.GetDirectoryName(dir))
            {
                if (File.Exists(Path.Combine(dir, "Game.sln")))
                {
                    return dir;
                }
            }
            throw new DirectoryNotFoundException("No Game.sln above " + Environment.CurrentDirectory);
        }

        public void On(ProtocolCommand command, Handler handler)
        {
            _handlers[command] = handler;
        }

        /// <summary>Without a role on the link the client hears RoleNotFound and fetches its roles again.</summary>
        public void On(ProtocolCommand command, RoleHandler handler)
        {
            On(command, (conn, data) =>
            {
                if (conn.Role == null)
                {
                    conn.SendError(ErrorCodes.RoleNotFound);
                    return;
                }
                handler(conn, conn.Role, data);
            });
        }

        public void OnUdp(UdpProtocolCommand command, UdpHandler handler)
        {
            _udpHandlers[command] = handler;
        }

        /// <summary>Runs work that no request started (a room's timer) under the handlers' lock.</summary>
        public void RunLocked(Action work)
        {
            lock (_gate)
            {
                work();
            }
        }

        /// <summary>Sends one datagram from the map UDP port: command, sequence number, protobuf.</summary>
        public void SendUdp(IPEndPoint to, UdpProtocolCommand command, uint seq, byte[] payload)
        {
            byte[] datagram = new byte[6 + payload.Length];
            datagram[0] = (byte)((int)command >> 8);
            datagram[1] = (byte)command;
            datagram[2] = (byte)(seq >> 24);
            datagram[3] = (byte)(seq >> 16);
            datagram[4] = (byte)(seq >> 8);
            datagram[5] = (byte)seq;
            Array.Copy(payload, 0, datagram, 6, payload.Length);
            try
            {
                _udp.Send(datagram, datagram.Length, to);
            }
            catch (Exception)
            {
                // The port was closed by Stop.
            }
        }

        public void Start()
        {
            _lobby = new TcpListener(IPAddress.Loopback, LobbyPort);
            _lobby.Start();
            LobbyPort = ((IPEndPoint)_lobby.LocalEndpoint).Port;
            _map = new TcpListener(IPAddress.Loopback, MapPort);
            _map.Start();
            MapPort = ((IPEndPoint)_map.LocalEndpoint).Port;
            _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, UdpPort));
            UdpPort = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;

            // HttpListener takes no port 0: borrow a free one from the system first.
            if (HttpPort == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                HttpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Web = new WebFiles(Path.Combine(Path.GetTempPath(), "gameserver-" + HttpPort), Path.Combine(FindRoot(), "Assets", "Data", "Raw"));
            _http = new HttpListener();
            _http.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", HttpPort));
            _http.Start();

            _running = true;
            StartThread(() => AcceptLoop(_lobby, "lobby"));
            StartThread(() => AcceptLoop(_map, "map"));
            StartThread(UdpLoop);
            StartThread(HttpLoop);
        }

        public void Stop()
        {
            _running = false;
            _http.Close();
            if (Directory.Exists(Web.Folder))
                Directory.Delete(Web.Folder, true);
            _lobby.Stop();
            _map.Stop();
            _udp.Close();
            lock (_connections)
            {
                foreach (TcpConnection conn in _connections.ToArray())
                {
                    conn.Close();
                }
            }
        }

        private static void StartThread(ThreadStart loop)
        {
            Thread thread = new Thread(loop);
            thread.IsBackground = true;
            thread.Start();
        }

        private int NextConnectionId()
        {
            return Interlocked.Increment(ref _nextConnectionId);
        }

        public static void Log(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + line);
        }

        /// <summary>Runs the handler of the command and logs one line; false when none ran to its end.</summary>
        internal bool Dispatch(Connection conn, ProtocolCommand command, byte[] data)
        {
            bool handled = false;
            string outcome;
            lock (_gate)
            {
                conn.BeginRequest();
                Handler handler;
                if (!_handlers.TryGetValue(command, out handler))
                {
                    outcome = "no handler";
                }
                else
                {
                    try
                    {
                        handler(conn, data);
                        handled = true;
                        outcome = conn.Outcome();
                    }
                    catch (Exception e)
                    {
                        outcome = "failed: " + e.GetType().Name + ": " + e.Message;
                    }
                }
            }
            Log(conn + " " + command + " " + outcome);
            return handled;
        }

        private void AcceptLoop(TcpListener listener, string link)
        {
            while (_running)
            {
                Socket socket;
                try
                {
                    socket = listener.AcceptSocket();
                }
                catch (Exception)
                {
                    break;
                }
                TcpConnection conn = new TcpConnection(this, NextConnectionId(), link, socket);
                lock (_connections)
                {
                    _connections.Add(conn);
                }
                Log(conn + " connected from " + socket.RemoteEndPoint);
                StartThread(conn.Run);
            }
        }

        internal void Closed(TcpConnection conn)
        {
            lock (_connections)
            {
                _connections.Remove(conn);
            }
            lock (_gate)
            {
                if (ConnectionClosed != null)
                {
                    ConnectionClosed(conn);
                }
            }
            Log(conn + " closed");
        }

        /// <summary>The open TCP connections of a link ("lobby" or "map").</summary>
        public List<TcpConnection> OpenConnections(string link)
        {
            lock (_connections)
            {
                return _connections.FindAll(conn => conn.Link == link);
            }
        }

        private void HttpLoop()
        {
            while (_running)
            {
                HttpListenerContext context;
                try
                {
                    context = _http.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(_ => ServeHttp(context));
            }
        }

        // The body is a TCP frame (length, command, protobuf); the reply body is the bare protobuf.
        // The plain paths (WebFiles) are answered first.
        private void ServeHttp(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                byte[] body;
                using (MemoryStream stream = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(stream);
                    body = stream.ToArray();
                }
                if (Web.Serve(context.Request, body, response))
                {
                    return;
                }
                HttpConnection conn = new HttpConnection(NextConnectionId(), context.Request.RemoteEndPoint.Address.ToString());
                if (context.Request.HttpMethod != "POST" || body.Length < Constants.HEAD_LEN || BitConverterBigEndian.ToInt32(body, 0) != body.Length)
                {
                    Log(conn + " " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " bad request");
                    response.StatusCode = 400;
                    return;
                }
                ProtocolCommand command = (ProtocolCommand)BitConverterBigEndian.ToInt16(body, Constants.HEAD_DATA_LEN);
                byte[] data = new byte[body.Length - Constants.HEAD_LEN];
                Array.Copy(body, Constants.HEAD_LEN, data, 0, data.Length);

                if (!Dispatch(conn, command, data) || conn.Body == null)
                {
                    response.StatusCode = _handlers.ContainsKey(command) ? 500 : 404;
                    return;
                }
                response.StatusCode = 200;
                response.ContentType = "application/octet-stream";
                response.ContentLength64 = conn.Body.Length;
                response.OutputStream.Write(conn.Body, 0, conn.Body.Length);
            }
            catch (Exception e)
            {
                Log("http failed: " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                try
                {
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        // A datagram: command (BE ushort), sequence number (BE uint), protobuf.
        private void UdpLoop()
        {
            while (_running)
            {
                IPEndPoint from = null;
                byte[] datagram;
                try
                {
                    datagram = _udp.Receive(ref from);
                }
                catch (Exception)
                {
                    if (!_running)
                    {
                        break;
                    }
                    continue;
                }
                if (datagram.Length < 6)
                {
                    Log("udp " + from + " short datagram");
                    continue;
                }
                UdpProtocolCommand command = (UdpProtocolCommand)((datagram[0] << 8) | datagram[1]);
                uint seq = (uint)((datagram[2] << 24) | (datagram[3] << 16) | (datagram[4] << 8) | datagram[5]);
                byte[] data = new byte[datagram.Length - 6];
                Array.Copy(datagram, 6, data, 0, data.Length);

                string outcome = "ok";
                lock (_gate)
                {
                    UdpHandler handler;
                    if (!_udpHandlers.TryGetValue(command, out handler))
                    {
                        outcome = "no handler";
                    }
                    else
                    {
                        try
                        {
                            handler(from, seq, data);
                        }
                        catch (Exception e)
                        {
                            outcome = "failed: " + e.GetType().Name + ": " + e.Message;
                        }
                    }
                }
                Log("udp " + from + " " + command + " seq " + seq + " " + outcome);
            }
        }
    }
}
