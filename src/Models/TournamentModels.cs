using System;
using System.Collections.Generic;

namespace VelbeTo.Models
{
    /// <summary>
    /// The tournament calls' filter: one tournament (TourId) for the signed-in player (UserId), or,
    /// for the tourney lobby, the game type of the chosen tab (AT, TX or OH) and the filter
    /// panel's choices (TourneyType: ALL, SNG or MTT; BuyInType: ALL, FREE or PAID).
    /// </summary>
    public class TourneyLobbyFilter
    {
        public string TourId { get; set; }
        public int UserId { get; set; }
        public string GameType { get; set; }
        public string TourneyType { get; set; }
        public string BuyInType { get; set; }
    }

    /// <summary>
    /// Whether the player may register (REGALWD "Y"; anything else once he is registered or
    /// registration is closed), the least balance an entry needs (0 for a free roll), and the
    /// tournament's bounty.
    /// </summary>
    public class TourRegData
    {
        public string REGALWD { get; set; }
        public double MinLimit { get; set; }
        /// <summary>KNOCKOUT and PROGRESSIVE pay from a pool; PLAYER puts the bounty on one player.</summary>
        public string BountyType { get; set; }
        public double BountyFee { get; set; }
        public double BountyPool { get; set; }
        public string BountyDesc { get; set; }
        public string BountyPlayer { get; set; }
    }

    /// <summary>A tournament's entries, best placed first.</summary>
    public class TourneyPlayersData : List<TourneyPlayer>
    {
    }

    /// <summary>
    /// One entry: its place (Sr), its chips (0 once out) and table, what it won (TicketPayout) and
    /// the bounty on its head in a bounty tournament.
    /// </summary>
    public class TourneyPlayer
    {
        public int Sr { get; set; }
        public string Players { get; set; }
        public double Chips { get; set; }
        public string TicketPayout { get; set; }
        public string ProfileImageURL { get; set; }
        public string ShowTableId { get; set; }
        public double Bounty { get; set; }
        public bool IsBounty { get; set; }
    }

    /// <summary>A tournament's blind levels, the one being played marked CurrentLevel.</summary>
    public class TourneyTablesBlindStructure : List<TourneyBlindLevel>
    {
    }

    public class TourneyBlindLevel
    {
        public int LevelNo { get; set; }
        /// <summary>The small and big blind, e.g. "50/100".</summary>
        public string BBlinds { get; set; }
        public double Ante { get; set; }
        public bool CurrentLevel { get; set; }
    }

    /// <summary>A running table of a tournament: its players (Cnt), their chips and the level played.</summary>
    public class TourneyTableData
    {
        public string TableID { get; set; }
        public int Cnt { get; set; }
        public double TTChips { get; set; }
        public string CurrentLevel { get; set; }
        public bool IsPlayerSeated { get; set; }
    }

    /// <summary>A tournament ticket the player holds, as "number | name".</summary>
    public class TourTicket
    {
        public string TicketNo { get; set; }
    }

    /// <summary>A tournament's game and its state, every value as the server words it.</summary>
    public class GetTourneyData
    {
        public string Gametype { get; set; }
        public string Limit { get; set; }
        public string MoveTime { get; set; }
        public string BonusTime { get; set; }
        public string CurrentLevel { get; set; }
        public string NextLevel { get; set; }
        public string CurrentPlacesPaid { get; set; }
        public string TotalPrize { get; set; }
        public string LargestStack { get; set; }
        public string AverageStack { get; set; }
    }

    /// <summary>A tournament of the tourney lobby's list and grid.</summary>
    public class TourneyLobbyData
    {
        public int TourID { get; set; }
        public string TourName { get; set; }
        public string ColorCode { get; set; }
        public string Password { get; set; }
        public int GameID { get; set; }
        /// <summary>A sit and go: it starts when it fills.</summary>
        public bool IsSTT { get; set; }
        public bool IsLateReg { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsFast { get; set; }
        public bool IsReEntry { get; set; }
        public bool IsBounty { get; set; }
        public bool IsDoubleUp { get; set; }
        public DateTime StartAndTime { get; set; }
        public string Status { get; set; }
        public double WinningAmt { get; set; }
        /// <summary>The buy-in and the fee as "a-b", or "FREEROLL".</summary>
        public string BuyIn { get; set; }
        public string HeaderImageURL { get; set; }
        public int ReBuys { get; set; }
        public int AddOns { get; set; }
        /// <summary>The entries and the most the tournament takes, e.g. "12/100".</summary>
        public string Players { get; set; }

        public bool IsPassword => !string.IsNullOrEmpty(Password);
        public string ShowGameType => "GameTypeIcon" + GameID;
        public string BuyInPts => BuyIn == "FREEROLL" ? BuyIn : BuyIn?.Replace("-", " + ");
    }
}
