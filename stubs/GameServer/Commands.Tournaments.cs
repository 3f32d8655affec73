// Stands in for the VelbeTo game server: registering for a tournament and leaving it. A
// registration takes the entry's price as its payment code says; leaving, while the tournament
// has not started, gives it back. Neither replies: the client asks CREDITINFO next. Every signed-in
// connection is told of the change (TOURNEYUPDATE\t{tourId}).
using System;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private Tournament FindTournament(string tourId)
        {
            return Room.Tournaments.FirstOrDefault(t => t.TourID.ToString() == tourId);
        }

        private TourneyTicket FindTicket(Tournament tour, string email, string ticketNo)
        {
            return Room.TourneyTickets.FirstOrDefault(t => t.UserEmail == email && t.TicketNo == ticketNo
                && (t.Kind == tour.GenericTicket || t.Kind == tour.SpecificTicket));
        }

        // REGISTERPLAYER\t{tourId}\t{email}\t{ticketNo}\tR\t{ip}\t{code}[\t{device}]: code O enters a free
        // roll free, RM pays the buy-in and fee in cash, TC the tourney chips price, VP the VIP points
        // price, TK gives up the ticket. Refused (nothing changes) when the player is in already, the
        // registration is closed or the price can't be paid.
        public void REGISTERPLAYER(Session session, string[] fields)
        {
            Player player = session.Player;
            Tournament tour = FindTournament(fields[1]);
            if (tour == null || fields.Length < 7 || !string.Equals(fields[2], player.UserEmail, StringComparison.OrdinalIgnoreCase)
                || !tour.IsRegistrationOpen || tour.Entries.Any(e => e.Player == player.UserEmail))
            {
                return;
            }
            var entry = new TourneyEntry { Player = player.UserEmail, PaidWith = fields[6], Bounty = tour.BountyFee };
            switch (fields[6])
            {
                case "O" when tour.EntryFee == 0:
                    break;
                case "RM" when player.PlayerChip >= tour.EntryFee:
                    player.PlayerChip -= entry.Paid = tour.EntryFee;
                    break;
                case "TC" when tour.IsAllowRegWithTournyChip && player.PlayerTourneyChips >= tour.TourneyChips:
                    player.PlayerTourneyChips -= entry.Paid = tour.TourneyChips;
                    break;
                case "VP" when tour.IsAllowRegWithVIPPoints && player.VIPChips >= tour.VipPoints:
                    player.VIPChips -= entry.Paid = tour.VipPoints;
                    break;
                case "TK" when tour.AcceptTicket == "Y" && FindTicket(tour, player.UserEmail, fields[3]) is TourneyTicket ticket && !ticket.Used:
                    ticket.Used = true;
                    entry.TicketNo = ticket.TicketNo;
                    break;
                default:
                    return;
            }
            tour.Entries.Add(entry);
            server.TourneyChanged(tour.TourID);
        }

        // UNREGISTERPLAYER\t{tourId}\tM: the player leaves a tournament that has not started and gets
        // back what he paid (the ticket, if he entered with one).
        public void UNREGISTERPLAYER(Session session, string[] fields)
        {
            Player player = session.Player;
            Tournament tour = FindTournament(fields[1]);
            TourneyEntry entry = tour?.Entries.FirstOrDefault(e => e.Player == player.UserEmail);
            if (entry == null || tour.Status != "Registering")
            {
                return;
            }
            switch (entry.PaidWith)
            {
                case "RM":
                    player.PlayerChip += entry.Paid;
                    break;
                case "TC":
                    player.PlayerTourneyChips += entry.Paid;
                    break;
                case "VP":
                    player.VIPChips += entry.Paid;
                    break;
                case "TK":
                    FindTicket(tour, player.UserEmail, entry.TicketNo).Used = false;
                    break;
            }
            tour.Entries.Remove(entry);
            server.TourneyChanged(tour.TourID);
        }
    }
}
