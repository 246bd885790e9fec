// Part of the stand-in game server: one client link (a lobby or map TCP connection, or one HTTP request) and
// what the server knows of its player.
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace StandIn
{
    public abstract class Connection
    {
        public readonly int Id;
        public readonly string Link;
        /// <summary>The client's address, as the login reply hands it back (S2CLogin.ip).</summary>
        public readonly string RemoteAddress;

        /// <summary>Set by GetRoles and CreatRole.</summary>
        public AccountRecord Account;
        /// <summary>Set by EnterGame.</summary>
        public RoleRecord Role;

        // What the current request sent and noted, for its log line.
        private readonly List<string> _sent = new List<string>();
        private string _note;

        protected Connection(int id, string link, string remoteAddress)
        {
            Id = id;
            Link = link;
            RemoteAddress = remoteAddress;
        }

        /// <summary>Sends a message; a null message is an empty payload.</summary>
        public void Send(ProtocolCommand command, IExtensible message)
        {
            byte[] body;
            using (MemoryStream stream = new MemoryStream())
            {
                if (message != null)
                {
                    Serializer.NonGeneric.Serialize(stream, message);
                }
                body = stream.ToArray();
            }
            lock (_sent)
            {
                _sent.Add(command.ToString());
            }
            Write(command, body);
        }

        /// <summary>An error the client shows from its error table (Assets/Data/Raw/error.json).</summary>
        public void SendError(int errorCode)
        {
            Note("error " + errorCode);
            Send(ProtocolCommand.protobuf_ErrorCode, new ProtoCode.S2CErrorCode { errorCode = errorCode });
        }

        /// <summary>A fact for the request's log line.</summary>
        public void Note(string note)
        {
            _note = _note == null ? note : _note + "; " + note;
        }

        public static T Read<T>(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }

        protected abstract void Write(ProtocolCommand command, byte[] body);

        internal void BeginRequest()
        {
            lock (_sent)
            {
                _sent.Clear();
            }
            _note = null;
        }

        internal string Outcome()
        {
            string outcome;
            lock (_sent)
            {
                outcome = _sent.Count == 0 ? "no reply" : "-> " + string.Join(", ", _sent);
            }
            return _note == null ? outcome : outcome + " (" + _note + ")";
        }

        public override string ToString()
        {
            return Link + "#" + Id;
        }
    }
}
