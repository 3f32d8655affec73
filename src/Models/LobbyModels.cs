using System.Collections.Generic;
using System.Globalization;
using VelbeTo.UtilityClasses;

namespace VelbeTo.Models
{
    /// <summary>The cash lobby's answer: the ring-game tables that pass the lobby filters.</summary>
    public class LobbyTables
    {
        public List<RingGameTable> RingGameTables { get; set; }
    }

    /// <summary>
    /// One cash table of the lobby, as the server sends it, with the texts and sizes the list row
    /// and the grid tile bind.
    /// </summary>
    public class RingGameTable : TableTileSizes
    {
        public int TableId { get; set; }
        public string TableName { get; set; }
        /// <summary>TX, OH, HILO, 5CARD, 6CARD or 7CARD.</summary>
        public string GameType { get; set; }
        public int GameID { get; set; }
        public string ColorCode { get; set; }
        public double SmallBlind { get; set; }
        public double BigBlind { get; set; }
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public int Maxplayers { get; set; }
        public int AvlPlayers { get; set; }
        public int WaitingPlrs { get; set; }
        public string Password { get; set; }
        public bool IsBadBeatJackpot { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsRITTable { get; set; }
        public bool IsFast { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsBombPot { get; set; }
        /// <summary>The table needs the player's location.</summary>
        public bool IsLocation { get; set; }

        public bool IsPassword => !string.IsNullOrEmpty(Password);
        public string Blinds => Number(SmallBlind) + "/" + Number(BigBlind);
        public string MinMax => Number(Min_Limit) + "/" + Number(Max_Limit);
        public string TotalPlayers => AvlPlayers + "/" + Maxplayers;

        public double GLListR1Height => AnimationCLS.GLListRow1Height;
        public double GLListR2Height => AnimationCLS.GLListRow2Height;

        static string Number(double value) => value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The sizes a table's tile and row bind.</summary>
    public class TableTileSizes
    {
        public double GTypeImgWidth => AnimationCLS.GameTypeIconWidth;
        public double GTypeImgHeight => AnimationCLS.GameTypeIconHeight;
        public double GTInfoImgWidth => AnimationCLS.GameStatusImageWidth;
        public double GTInfoImgHeight => AnimationCLS.GameStatusImageHeight;
        public double GLTViewRHeight => 60;
        public double LTViewImgWidth => 170;
        public double LTViewImgHeight => 120;
    }

    /// <summary>A tournament: its details and ways to enter, and the table the player follows when handed on to the watched tables.</summary>
    public class TournamentInfo
    {
        public string Tournamentid { get; set; }
        public string TableId { get; set; }
        public string TournamentName { get; set; }
        public int LevelTime { get; set; }
        public string StartDateTime { get; set; }
        public string Password { get; set; }
        /// <summary>Registering, Running or Completed.</summary>
        public string Status { get; set; }
        /// <summary>The buy-in and the fee as "a-b", or "FREEROLL".</summary>
        public string BuyIn { get; set; }
        public double TourneyChips { get; set; }
        public double VipPoints { get; set; }
        public string IsFreeRoll { get; set; }
        public string AcceptTicket { get; set; }
        public bool IsAllowRegWithTournyChip { get; set; }
        public bool IsAllowRegWithVIPPoints { get; set; }
        /// <summary>The kinds of ticket the tournament takes: any tournament's, and its own.</summary>
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public bool IsBounty { get; set; }
    }

    /// <summary>The rewards page the gift opens: its title, address and version.</summary>
    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public string Version { get; set; }
    }
}
