// Stands in for the VelbeTo game server: the cash tables and tournament tables of the room, with
// who sits and who watches at each.
using System.Collections.Generic;

namespace GameServer
{
    public partial class RoomData
    {
        public List<CashTable> CashTables { get; set; } = new List<CashTable>();

        public List<TourneyTable> TourneyTables { get; set; } = new List<TourneyTable>();

        /// <summary>A tournament table offers an ICM deal at a hand start once this many players or fewer are left.</summary>
        public int IcmDealPlayers { get; set; } = 3;

        /// <summary>How long the players have to answer a deal.</summary>
        public int IcmDealSeconds { get; set; } = 30;
    }

    /// <summary>What cash and tournament tables share: the seats, the watchers and the hands played.</summary>
    public abstract class TableData
    {
        public List<Seat> Seats { get; set; } = new List<Seat>();
        public List<string> Watchers { get; set; } = new List<string>();
        public int HandNo { get; set; }
        public bool IsLocation { get; set; }
    }

    public class Seat
    {
        /// <summary>A room player's e-mail, or the name of a house player.</summary>
        public string Player { get; set; }
        public double Chips { get; set; }
        public bool SittingOut { get; set; }
    }

    public class CashTable : TableData
    {
        public int TableId { get; set; }
        public string TableName { get; set; }
        public string GameType { get; set; }
        public int GameID { get; set; }
        public string ColorCode { get; set; }
        public double SmallBlind { get; set; }
        public double BigBlind { get; set; }
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public int Maxplayers { get; set; }
        public int WaitingPlrs { get; set; }
        public string Password { get; set; }
        public bool IsBadBeatJackpot { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsRITTable { get; set; }
        public bool IsFast { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsBombPot { get; set; }
    }

    public class TourneyTable : TableData
    {
        public string Tournamentid { get; set; }
        public string TableId { get; set; }
        public string TournamentName { get; set; }
        public int GameID { get; set; }
        public int LevelTime { get; set; }
        public string StartDateTime { get; set; }
        /// <summary>The prizes still to be paid, first place first.</summary>
        public List<double> Prizes { get; set; } = new List<double>();
        public bool DealDeclined { get; set; }
        /// <summary>The deal on offer (player to payout), null when none is.</summary>
        public Dictionary<string, double> DealOffer { get; set; }
        public List<string> DealAccepted { get; set; } = new List<string>();
    }
}
