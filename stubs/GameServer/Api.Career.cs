// Stands in for the VelbeTo game server: the career report of the HTTP API.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Api
    {
        // GetCareerReport {UserId, GameType} -> the player's sessions of that game, newest first.
        public object GetCareerReport(JObject body)
        {
            int userId = (int)body["UserId"];
            string gameType = (string)body["GameType"];
            return Room.CareerSessions
                .Where(s => s.UserId == userId && s.GameType == gameType)
                .OrderByDescending(s => s.StartDate)
                .Select(s => new { s.StartDate, s.Sessionid, s.HandsCount, s.Balance })
                .ToList();
        }
    }
}
