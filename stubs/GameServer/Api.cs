// Stands in for the VelbeTo game server: the HTTP API. Each API method is a public method
// `public object Name(JObject body)` in a part of this partial class, found by its exact name.
// Methods run under Server.Lock; the returned object is serialized with Newtonsoft as the reply.
namespace GameServer
{
    public partial class Api
    {
        private readonly Server server;

        internal Api(Server server)
        {
            this.server = server;
        }

        private RoomData Room
        {
            get { return server.Room; }
        }
    }
}
