// Stands in for the VelbeTo game server: the room's tournaments (their entries, blind levels and
// ways to enter) and the tournament tickets the players hold. A running tournament's tables and
// seats are the room's TourneyTables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public partial class RoomData
    {
        public List<Tournament> Tournaments { get; set; } = new List<Tournament>();

        public List<TourneyTicket> TourneyTickets { get; set; } = new List<TourneyTicket>();
    }

    public class Tournament
    {
        public int TourID { get; set; }
        public string TourName { get; set; }
        /// <summary>TX or OH.</summary>
        public string GameType { get; set; }
        public int GameID { get; set; }
        public string Limit { get; set; }
        public string ColorCode { get; set; }
        public string Password { get; set; }
        public string HeaderImageURL { get; set; }
        public bool IsSTT { get; set; }
        public bool IsLateReg { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsFast { get; set; }
        public bool IsReEntry { get; set; }
        public bool IsDoubleUp { get; set; }
        public DateTime StartAndTime { get; set; }
        /// <summary>Registering, Running or Completed.</summary>
        public string Status { get; set; }
        /// <summary>The guaranteed prize pool.</summary>
        public double WinningAmt { get; set; }
        /// <summary>The buy-in and the fee as "a-b", or "FREEROLL".</summary>
        public string BuyIn { get; set; }
        public string IsFreeRoll { get; set; } = "N";
        public bool IsAllowRegWithTournyChip { get; set; }
        public double TourneyChips { get; set; }
        public bool IsAllowRegWithVIPPoints { get; set; }
        public double VipPoints { get; set; }
        public string AcceptTicket { get; set; } = "N";
        /// <summary>The ticket kinds taken: any tournament's, and this one's own.</summary>
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public int MaxPlayers { get; set; }
        public int ReBuys { get; set; }
        public int AddOns { get; set; }
        public double StartingChips { get; set; }
        public int MoveTime { get; set; }
        public int BonusTime { get; set; }
        /// <summary>The minutes of a level.</summary>
        public int LevelTime { get; set; }
        /// <summary>The level played, 0 before the start.</summary>
        public int CurrentLevel { get; set; }
        public int PlacesPaid { get; set; }
        public List<BlindLevel> BlindLevels { get; set; } = new List<BlindLevel>();
        public bool IsBounty { get; set; }
        /// <summary>KNOCKOUT and PROGRESSIVE pay from a pool; PLAYER puts the bounty on one player.</summary>
        public string BountyType { get; set; }
        public double BountyFee { get; set; }
        public string BountyDesc { get; set; }
        public string BountyPlayer { get; set; }
        public List<TourneyEntry> Entries { get; set; } = new List<TourneyEntry>();

        /// <summary>What an entry costs in cash: the buy-in and the fee; nothing for a free roll.</summary>
        public double EntryFee
        {
            get { return BuyIn == "FREEROLL" ? 0 : BuyIn.Split('-').Sum(part => double.Parse(part, CultureInfo.InvariantCulture)); }
        }

        public bool IsRegistrationOpen
        {
            get { return Status == "Registering" || (Status == "Running" && IsLateReg); }
        }

        /// <summary>The guarantee, or the entries' buy-ins once they pay more.</summary>
        public double PrizePool
        {
            get { return BuyIn == "FREEROLL" ? WinningAmt : Math.Max(WinningAmt, Entries.Count * double.Parse(BuyIn.Split('-')[0], CultureInfo.InvariantCulture)); }
        }

        public string Blinds(int levelNo)
        {
            BlindLevel level = BlindLevels.FirstOrDefault(l => l.LevelNo == levelNo);
            return level == null ? "-" : Number(level.SmallBlind) + "/" + Number(level.BigBlind);
        }

        public static string Number(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    public class BlindLevel
    {
        public int LevelNo { get; set; }
        public double SmallBlind { get; set; }
        public double BigBlind { get; set; }
        public double Ante { get; set; }
    }

    /// <summary>A player in a tournament: a room player's e-mail or a house player's name.</summary>
    public class TourneyEntry
    {
        public string Player { get; set; }
        /// <summary>How the entry was paid: O (free), RM (cash), TC (tourney chips), VP (VIP points) or TK (a ticket).</summary>
        public string PaidWith { get; set; }
        public double Paid { get; set; }
        public string TicketNo { get; set; }
        /// <summary>The place the entry finished in, 0 while it plays.</summary>
        public int Place { get; set; }
        /// <summary>What a finished entry won, e.g. "2000" or a ticket's name.</summary>
        public string Payout { get; set; }
        public double Bounty { get; set; }
    }

    public class TourneyTicket
    {
        public string TicketNo { get; set; }
        public string Name { get; set; }
        /// <summary>A tournament takes the tickets whose kind is its GenericTicket or SpecificTicket.</summary>
        public string Kind { get; set; }
        public string UserEmail { get; set; }
        public bool Used { get; set; }
    }
}
