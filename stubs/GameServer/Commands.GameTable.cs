// Stands in for the VelbeTo game server: joining and leaving a table, the hand start, sitting out
// and the ICM deal of a tournament's last players. Table ids are "12" for a cash table and
// "4-2" for table 2 of tournament 4.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // JOINTABLE\t{tableId} -> JOINTABLE\t{tableId}\tOK\t{table json} or JOINTABLE\t{tableId}\tFAIL\t{reason}.
        // A cash table seats the player for its minimum buy-in while a seat is free, else the player
        // watches; a tournament table seats only its own players. Two seated players start a hand.
        public void JOINTABLE(Session session, string[] fields)
        {
            string id = fields[1];
            Player player = session.Player;
            TableData table = FindTable(id);
            if (table == null)
            {
                session.Send("JOINTABLE\t" + id + "\tFAIL\tThe table is closed");
                return;
            }
            bool seated = table.Seats.Any(s => s.Player == player.UserEmail);
            if (!seated && table is CashTable cash && cash.Seats.Count < cash.Maxplayers)
            {
                if (player.PlayerChip < cash.Min_Limit)
                {
                    session.Send("JOINTABLE\t" + id + "\tFAIL\tYou don't have enough chips for this table");
                    return;
                }
                player.PlayerChip -= cash.Min_Limit;
                cash.Seats.Add(new Seat { Player = player.UserEmail, Chips = cash.Min_Limit });
                seated = true;
            }
            if (!seated && !table.Watchers.Contains(player.UserEmail))
                table.Watchers.Add(player.UserEmail);
            TourneyTable tourney = table as TourneyTable;
            JObject json = new JObject
            {
                ["IsWatcher"] = !seated,
                ["IsLocation"] = table.IsLocation,
                ["Tournamentid"] = tourney?.Tournamentid,
                ["TableId"] = tourney?.TableId,
                ["TournamentName"] = tourney?.TournamentName,
                ["LevelTime"] = tourney?.LevelTime ?? 0,
                ["StartDateTime"] = tourney?.StartDateTime
            };
            session.Send("JOINTABLE\t" + id + "\tOK\t" + json.ToString(Formatting.None));
            if (table.Seats.Count >= 2)
                StartHand(id, table);
        }

        // CLOSETABLE\t{tableId}: the player stops watching; at a cash table the seat is given up
        // and its chips go back to the player. A tournament seat stays.
        public void CLOSETABLE(Session session, string[] fields)
        {
            TableData table = FindTable(fields[1]);
            if (table == null)
                return;
            Player player = session.Player;
            table.Watchers.Remove(player.UserEmail);
            Seat seat = table.Seats.FirstOrDefault(s => s.Player == player.UserEmail);
            if (seat != null && table is CashTable)
            {
                table.Seats.Remove(seat);
                player.PlayerChip += seat.Chips;
            }
        }

        // SITOUT\t{tableId}: the player's seat sits out the next hands.
        public void SITOUT(Session session, string[] fields)
        {
            Seat seat = FindTable(fields[1])?.Seats.FirstOrDefault(s => s.Player == session.Player.UserEmail);
            if (seat != null)
                seat.SittingOut = true;
        }

        // ICMACCEPT\t{tableId}: once every room player at the table has accepted (house players
        // always do), each is paid the deal and the table's tournament ends. No reply: the client
        // asks CREDITINFO next.
        public void ICMACCEPT(Session session, string[] fields)
        {
            TourneyTable table = FindTable(fields[1]) as TourneyTable;
            if (table?.DealOffer == null || !table.DealOffer.ContainsKey(session.Player.UserEmail))
                return;
            if (!table.DealAccepted.Contains(session.Player.UserEmail))
                table.DealAccepted.Add(session.Player.UserEmail);
            List<Player> players = Room.Players.Where(p => table.DealOffer.ContainsKey(p.UserEmail)).ToList();
            if (players.Any(p => !table.DealAccepted.Contains(p.UserEmail)))
                return;
            foreach (Player player in players)
                player.PlayerChip += table.DealOffer[player.UserEmail];
            // Those who accepted earlier are told their balance; the last one asks for his.
            foreach (Session other in players.Where(p => p != session.Player).SelectMany(p => server.SessionsOf(p.UserEmail)).ToList())
                CREDITINFO(other, fields);
            Room.TourneyTables.Remove(table);
            Tournament tour = Room.Tournaments.FirstOrDefault(t => t.TourID.ToString() == table.Tournamentid);
            if (tour == null)
                return;
            tour.Status = "Finished";
            int place = 1;
            foreach (string email in table.DealOffer.OrderByDescending(d => d.Value).Select(d => d.Key))
            {
                TourneyEntry entry = tour.Entries.FirstOrDefault(e => e.Player == email);
                if (entry != null)
                    entry.Place = place;
                place++;
            }
        }

        // ICMDECLINED\t{tableId}: the deal is off and play goes on; none is offered again.
        public void ICMDECLINED(Session session, string[] fields)
        {
            if (FindTable(fields[1]) is TourneyTable table && table.DealOffer != null)
            {
                table.DealOffer = null;
                table.DealAccepted.Clear();
                table.DealDeclined = true;
            }
        }

        private TableData FindTable(string id)
        {
            TableData cash = Room.CashTables.FirstOrDefault(t => t.TableId.ToString() == id);
            return cash ?? Room.TourneyTables.FirstOrDefault(t => t.Tournamentid + "-" + t.TableId == id);
        }

        /// <summary>
        /// HANDSTART\t{tableId}\t{handNo} to all at the table; at a tournament's last table the
        /// seated players are offered the ICM deal: ICMDEAL\t{tableId}\t{1]player-payout|...}\t{seconds}\t0.
        /// </summary>
        private void StartHand(string id, TableData table)
        {
            table.HandNo++;
            List<string> present = table.Seats.Select(s => s.Player).Concat(table.Watchers).ToList();
            foreach (string email in present)
                foreach (Session session in server.SessionsOf(email))
                    session.Send("HANDSTART\t" + id + "\t" + table.HandNo);
            DealerLine(id, table, "Dealing hand #" + table.HandNo);
            if (!(table is TourneyTable tourney) || tourney.DealDeclined || tourney.DealOffer != null
                || tourney.Seats.Count > Room.IcmDealPlayers)
                return;
            double[] payouts = Icm(tourney.Seats.Select(s => s.Chips).ToArray(), tourney.Prizes.ToArray());
            tourney.DealOffer = new Dictionary<string, double>();
            for (int i = 0; i < payouts.Length; i++)
                tourney.DealOffer[tourney.Seats[i].Player] = System.Math.Round(payouts[i], 2);
            string deal = string.Join("|", tourney.DealOffer.OrderByDescending(d => d.Value)
                .Select((d, i) => (i + 1) + "]" + d.Key + "-" + d.Value.ToString(CultureInfo.InvariantCulture)));
            foreach (Seat seat in tourney.Seats)
                foreach (Session session in server.SessionsOf(seat.Player))
                    session.Send("ICMDEAL\t" + id + "\t" + deal + "\t" + Room.IcmDealSeconds + "\t0");
        }

        /// <summary>
        /// Each stack's share of the prizes by the independent chip model: a stack finishes first
        /// with the chance of its share of the chips, and so on for the places after.
        /// </summary>
        private static double[] Icm(double[] stacks, double[] prizes)
        {
            double[] equity = new double[stacks.Length];
            void Place(bool[] out_, int place, double chance)
            {
                if (place >= prizes.Length)
                    return;
                double left = stacks.Where((s, i) => !out_[i]).Sum();
                for (int i = 0; i < stacks.Length; i++)
                {
                    if (out_[i] || left <= 0)
                        continue;
                    double finishes = chance * stacks[i] / left;
                    equity[i] += finishes * prizes[place];
                    out_[i] = true;
                    Place(out_, place + 1, finishes);
                    out_[i] = false;
                }
            }
            Place(new bool[stacks.Length], 0, 1);
            return equity;
        }
    }
}
