// Stands in for the VelbeTo game server: the tournaments' HTTP API. A call names the tournament
// by "TourId" and the player by "UserId". An entry's chips and table are its seat at one of the
// tournament's TourneyTables while it plays, none once it is out, the starting chips before the
// start.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Api
    {
        private Tournament TourOf(JObject body)
        {
            return Room.Tournaments.FirstOrDefault(t => t.TourID.ToString() == (string)body["TourId"])
                ?? throw new InvalidOperationException("Unknown tournament: " + body["TourId"]);
        }

        private IEnumerable<TourneyTable> TablesOf(Tournament tour)
        {
            return Room.TourneyTables.Where(t => t.Tournamentid == tour.TourID.ToString());
        }

        private class Standing
        {
            public TourneyEntry Entry;
            public double Chips;
            public string TableId;
        }

        /// <summary>The entries best placed first: those playing by their chips, then those out by their place.</summary>
        private List<Standing> Standings(Tournament tour)
        {
            List<Standing> standings = tour.Entries.Select(entry =>
            {
                TourneyTable table = TablesOf(tour).FirstOrDefault(t => t.Seats.Any(s => s.Player == entry.Player));
                double chips = table != null ? table.Seats.First(s => s.Player == entry.Player).Chips
                    : entry.Place > 0 || tour.Status != "Registering" ? 0 : tour.StartingChips;
                return new Standing { Entry = entry, Chips = chips, TableId = table?.TableId };
            }).ToList();
            return standings.Where(s => s.Entry.Place == 0).OrderByDescending(s => s.Chips)
                .Concat(standings.Where(s => s.Entry.Place > 0).OrderBy(s => s.Entry.Place)).ToList();
        }

        // GetTourneyLobbyData {GameType: AT|TX|OH, TourneyType: ALL|SNG|MTT, BuyInType: ALL|FREE|PAID} -> the tournaments, soonest first
        public object GetTourneyLobbyData(JObject body)
        {
            string gameType = (string)body["GameType"] ?? "AT";
            string tourneyType = (string)body["TourneyType"] ?? "ALL";
            string buyInType = (string)body["BuyInType"] ?? "ALL";
            return Room.Tournaments
                .Where(t => gameType == "AT" || t.GameType == gameType)
                .Where(t => tourneyType == "ALL" || t.IsSTT == (tourneyType == "SNG"))
                .Where(t => buyInType == "ALL" || (t.EntryFee == 0) == (buyInType == "FREE"))
                .OrderBy(t => t.StartAndTime)
                .Select(t => new
                {
                    t.TourID, t.TourName, t.ColorCode, t.Password, t.GameID, t.IsSTT, t.IsLateReg, t.IsTourbo, t.IsFast, t.IsReEntry,
                    t.IsBounty, t.IsDoubleUp, t.StartAndTime, t.Status, t.WinningAmt, t.BuyIn, t.HeaderImageURL, t.ReBuys, t.AddOns,
                    Players = t.Entries.Count + "/" + t.MaxPlayers
                }).ToList();
        }

        // GetTournamentInfo {TourId} -> the tournament's details and ways to enter
        public object GetTournamentInfo(JObject body)
        {
            Tournament tour = TourOf(body);
            return new
            {
                Tournamentid = tour.TourID.ToString(),
                TournamentName = tour.TourName,
                tour.LevelTime,
                StartDateTime = tour.StartAndTime,
                tour.Password, tour.Status, tour.BuyIn, tour.TourneyChips, tour.VipPoints, tour.IsFreeRoll, tour.AcceptTicket,
                tour.IsAllowRegWithTournyChip, tour.IsAllowRegWithVIPPoints, tour.GenericTicket, tour.SpecificTicket, tour.IsBounty
            };
        }

        // GetTourneyInfoData {TourId} -> the game and its state, every value as text
        public object GetTourneyInfoData(JObject body)
        {
            Tournament tour = TourOf(body);
            List<double> stacks = Standings(tour).Where(s => s.Chips > 0).Select(s => s.Chips).ToList();
            return new
            {
                Gametype = tour.GameType == "OH" ? "Omaha" : "Texas Hold'em",
                tour.Limit,
                MoveTime = tour.MoveTime + " sec",
                BonusTime = tour.BonusTime + " sec",
                CurrentLevel = tour.Blinds(tour.CurrentLevel),
                NextLevel = tour.Blinds(tour.CurrentLevel + 1),
                CurrentPlacesPaid = tour.PlacesPaid.ToString(),
                TotalPrize = Tournament.Number(tour.PrizePool),
                LargestStack = stacks.Count == 0 ? "-" : Tournament.Number(stacks.Max()),
                AverageStack = stacks.Count == 0 ? "-" : Tournament.Number(Math.Round(stacks.Average()))
            };
        }

        // GetRegAllowedStatus {TourId, UserId} -> {REGALWD, MinLimit, Bounty...}: Y while registration is open and the
        // player is not in; MinLimit is the least an entry costs in the ways the tournament takes (the app checks the
        // balance of the way chosen against it; REGISTERPLAYER charges that way's own price)
        public object GetRegAllowedStatus(JObject body)
        {
            Tournament tour = TourOf(body);
            string email = EmailOf(body);
            bool pool = tour.BountyType == "KNOCKOUT" || tour.BountyType == "PROGRESSIVE";
            return new
            {
                REGALWD = tour.IsRegistrationOpen && !tour.Entries.Any(e => e.Player == email) ? "Y" : "N",
                MinLimit = Math.Min(tour.EntryFee, Math.Min(tour.IsAllowRegWithTournyChip ? tour.TourneyChips : tour.EntryFee, tour.IsAllowRegWithVIPPoints ? tour.VipPoints : tour.EntryFee)),
                tour.BountyType,
                tour.BountyFee,
                BountyPool = pool ? tour.Entries.Count * tour.BountyFee : 0,
                tour.BountyDesc,
                tour.BountyPlayer
            };
        }

        // GetTourneyPlayers {TourId} -> the entries best placed first
        public object GetTourneyPlayers(JObject body)
        {
            Tournament tour = TourOf(body);
            return Standings(tour).Select((s, i) =>
            {
                Player player = Room.Players.FirstOrDefault(p => p.UserEmail == s.Entry.Player);
                return new
                {
                    Sr = s.Entry.Place > 0 ? s.Entry.Place : i + 1,
                    Players = player?.NickName ?? s.Entry.Player,
                    s.Chips,
                    TicketPayout = string.IsNullOrEmpty(s.Entry.Payout) ? "-" : s.Entry.Payout,
                    ProfileImageURL = player?.ProfileImage,
                    ShowTableId = s.TableId ?? "-",
                    s.Entry.Bounty,
                    tour.IsBounty
                };
            }).ToList();
        }

        // GetTourneyTables {TourId, UserId} -> the running tables
        public object GetTourneyTables(JObject body)
        {
            Tournament tour = TourOf(body);
            string email = EmailOf(body);
            return TablesOf(tour).Select(t => new
            {
                TableID = t.TableId,
                Cnt = t.Seats.Count,
                TTChips = t.Seats.Sum(s => s.Chips),
                CurrentLevel = tour.Blinds(tour.CurrentLevel),
                IsPlayerSeated = t.Seats.Any(s => s.Player == email)
            }).ToList();
        }

        // GetTourneyBlindStructure {TourId} -> the levels, the one played marked CurrentLevel
        public object GetTourneyBlindStructure(JObject body)
        {
            Tournament tour = TourOf(body);
            return tour.BlindLevels.Select(l => new
            {
                l.LevelNo,
                BBlinds = tour.Blinds(l.LevelNo),
                l.Ante,
                CurrentLevel = l.LevelNo == tour.CurrentLevel
            }).ToList();
        }

        // GetTourTicketList {TourId, UserId, GenericTicket, SpecificTicket} -> the player's unused tickets of those kinds, as "number | name"
        public object GetTourTicketList(JObject body)
        {
            string email = EmailOf(body);
            string[] kinds = { (string)body["GenericTicket"], (string)body["SpecificTicket"] };
            return Room.TourneyTickets.Where(t => !t.Used && t.UserEmail == email && kinds.Contains(t.Kind))
                .Select(t => new { TicketNo = t.TicketNo + " | " + t.Name }).ToList();
        }
    }
}
