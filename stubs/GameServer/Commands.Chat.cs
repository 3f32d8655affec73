// Stands in for the VelbeTo game server: a table's chat, its dealer lines, who sits there and the
// emojis thrown across it. Every line goes to all at the table (seated or watching).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GameServer
{
    public partial class Commands
    {
        /// <summary>The connections of all at a table: seated players and watchers.</summary>
        private IEnumerable<Session> SessionsAt(TableData table)
        {
            return table.Seats.Select(s => s.Player).Concat(table.Watchers).Distinct().SelectMany(server.SessionsOf).ToList();
        }

        private static bool IsAt(TableData table, string email)
        {
            return table.Seats.Any(s => s.Player == email) || table.Watchers.Contains(email);
        }

        // SENDCHAT\t{tableId}\t{text} -> CHAT\t{tableId}\t{sender's e-mail}\t{text}\t{sender's image}
        // to all at the table but those who muted the sender.
        public void SENDCHAT(Session session, string[] fields)
        {
            TableData table = FindTable(fields[1]);
            Player sender = session.Player;
            if (table == null || !IsAt(table, sender.UserEmail))
                return;
            foreach (Session to in SessionsAt(table).Where(s => !Room.ChatMutes.Any(m => m.UserId == s.Player.UserId && m.Player == sender.UserEmail)))
                to.Send(string.Join("\t", "CHAT", fields[1], sender.UserEmail, fields[2], sender.ProfileImage ?? ""));
        }

        /// <summary>DEALER\t{tableId}\t{text}: the dealer tells all at the table of a hand's event.</summary>
        private void DealerLine(string id, TableData table, string text)
        {
            foreach (Session to in SessionsAt(table))
                to.Send("DEALER\t" + id + "\t" + text);
        }

        // TABLEPLAYERS\t{tableId} -> PLAYERS\t{tableId}\t[{Player, NickName, Chips}] of the seats
        public void TABLEPLAYERS(Session session, string[] fields)
        {
            TableData table = FindTable(fields[1]);
            if (table == null)
                return;
            var seats = table.Seats.Select(s => new { s.Player, NickName = Room.NickNameOf(s.Player), s.Chips });
            session.Send("PLAYERS\t" + fields[1] + "\t" + JsonConvert.SerializeObject(seats));
        }

        // SENDEMOJI\t{tableId}\t{player}\t{emoji} -> EMOJI\t{tableId}\t{sender}\t{player}\t{emoji's image} to all at the table
        public void SENDEMOJI(Session session, string[] fields)
        {
            TableData table = FindTable(fields[1]);
            EmojiData emoji = Room.Emojis.FirstOrDefault(e => e.EmojiName == fields[3]);
            if (table == null || emoji == null || !IsAt(table, session.Player.UserEmail) || table.Seats.All(s => s.Player != fields[2]))
                return;
            foreach (Session to in SessionsAt(table))
                to.Send(string.Join("\t", "EMOJI", fields[1], session.Player.UserEmail, fields[2], emoji.ImageName));
        }
    }
}
