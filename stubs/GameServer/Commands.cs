// Stands in for the VelbeTo game server: the socket commands. Each command is a public method
// `public void NAME(Session session, string[] fields)` in a part of this partial class, found by its
// exact name (fields[0] is the command). Commands run under Server.Lock; only LOGIN runs unsigned.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private readonly Server server;

        internal Commands(Server server)
        {
            this.server = server;
        }

        private RoomData Room
        {
            get { return server.Room; }
        }

        // LOGIN\t{email}\t{password}\t{appVersion}
        public void LOGIN(Session session, string[] fields)
        {
            string email = fields.Length > 1 ? fields[1] : "";
            string password = fields.Length > 2 ? fields[2] : "";
            Player player = Room.Players.FirstOrDefault(p => string.Equals(p.UserEmail, email, StringComparison.OrdinalIgnoreCase));
            if (player == null || player.Password != password)
            {
                session.Send("LOGIN\tFAIL\tInvalid e-mail or password");
                return;
            }
            foreach (Session older in server.SessionsOf(player.UserEmail).Where(s => s != session))
            {
                older.Send("LOGOUT");
                older.Player = null;
            }
            session.Player = player;
            JObject json = JObject.FromObject(player);
            json.Remove("Password");
            json["AppVersion"] = Room.AppVersion;
            json["IsMaintenance"] = Room.IsMaintenance;
            session.Send("LOGIN\tOK\t" + json.ToString(Formatting.None));
        }

        // CREDITINFO -> CREDITINFO\t{chips}\t{tourneyChips}\t{vipChips}
        public void CREDITINFO(Session session, string[] fields)
        {
            Player player = session.Player;
            session.Send(string.Join("\t", "CREDITINFO",
                player.PlayerChip.ToString(CultureInfo.InvariantCulture),
                player.PlayerTourneyChips.ToString(CultureInfo.InvariantCulture),
                player.VIPChips.ToString(CultureInfo.InvariantCulture)));
        }

        // LOGOUT: no reply; the session is forgotten and the connection closed.
        public void LOGOUT(Session session, string[] fields)
        {
            session.Player = null;
            server.Forget(session);
            session.Close();
        }
    }
}
