// Stands in for the VelbeTo game server: the career sessions the players have played.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class RoomData
    {
        public List<CareerSession> CareerSessions { get; set; } = new List<CareerSession>();
    }

    public class CareerSession
    {
        public int UserId { get; set; }
        /// <summary>The career menu's key of the game: CashGameTexas, CashGameOmaha, ..., GlobalSNG, GlobalMTT.</summary>
        public string GameType { get; set; }
        public DateTime StartDate { get; set; }
        public string Sessionid { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
    }
}
