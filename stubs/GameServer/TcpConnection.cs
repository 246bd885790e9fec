// Part of the stand-in game server: a lobby or map TCP connection, framed as the client frames it
// (BE int length including the 6-byte header, BE short command, protobuf), one frame per message.
using System;
using System.Net.Sockets;

namespace StandIn
{
    public class TcpConnection : Connection
    {
        private readonly GameServer _server;
        private readonly Socket _socket;
        private readonly object _sendLock = new object();

        public TcpConnection(GameServer server, int id, string link, Socket socket)
            : base(id, link, ((System.Net.IPEndPoint)socket.RemoteEndPoint).Address.ToString())
        {
            _server = server;
            _socket = socket;
        }

        /// <summary>The receive loop: joins the stream into frames and dispatches each in order.</summary>
        public void Run()
        {
            byte[] buffer = new byte[4096];
            DataBuffer frames = new DataBuffer(1024);
            try
            {
                while (true)
                {
                    int length = _socket.Receive(buffer);
                    if (length <= 0)
                    {
                        break;
                    }
                    frames.AddBuffer(buffer, length);
                    SocketData frame;
                    while (frames.GetData(out frame))
                    {
                        _server.Dispatch(this, frame._protocallType, frame._data);
                    }
                }
            }
            catch (Exception)
            {
                // A reset, a close from Stop, or a malformed frame: the connection ends.
            }
            Close();
            _server.Closed(this);
        }

        protected override void Write(ProtocolCommand command, byte[] body)
        {
            byte[] frame = new byte[Constants.HEAD_LEN + body.Length];
            Array.Copy(BitConverterBigEndian.GetBytes(frame.Length), 0, frame, 0, Constants.HEAD_DATA_LEN);
            Array.Copy(BitConverterBigEndian.GetBytes((short)command), 0, frame, Constants.HEAD_DATA_LEN, Constants.HEAD_TYPE_LEN);
            Array.Copy(body, 0, frame, Constants.HEAD_LEN, body.Length);
            lock (_sendLock)
            {
                try
                {
                    _socket.Send(frame);
                }
                catch (Exception)
                {
                    // The client went away; its receive loop ends the connection.
                }
            }
        }

        public void Close()
        {
            try
            {
                _socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            _socket.Close();
        }
    }
}
