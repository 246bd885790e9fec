// Part of the stand-in game server: one HTTP request; the reply it sends becomes the response body.
namespace StandIn
{
    public class HttpConnection : Connection
    {
        /// <summary>The bare protobuf of the reply.</summary>
        public byte[] Body;

        public HttpConnection(int id, string remoteAddress)
            : base(id, "http", remoteAddress)
        {
        }

        protected override void Write(ProtocolCommand command, byte[] body)
        {
            Body = body;
        }
    }
}
