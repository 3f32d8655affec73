// Stands in for the VelbeTo game server: the cash lobby's tables and the player's active and
// watched tables.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Api
    {
        // { GameType: "AT"|"TX"|..., HideFullTables, HideEmptyTables } -> { RingGameTables: [...] }
        public object GetLobbyTables(JObject body)
        {
            string gameType = (string)body["GameType"] ?? "AT";
            bool hideFull = (bool?)body["HideFullTables"] ?? false;
            bool hideEmpty = (bool?)body["HideEmptyTables"] ?? false;
            List<JObject> tables = Room.CashTables
                .Where(t => gameType == "AT" || t.GameType == gameType)
                .Where(t => !hideFull || t.Seats.Count < t.Maxplayers)
                .Where(t => !hideEmpty || t.Seats.Count > 0)
                .Select(t =>
                {
                    JObject row = JObject.FromObject(t);
                    row.Remove("Seats");
                    row.Remove("Watchers");
                    row["AvlPlayers"] = t.Seats.Count;
                    return row;
                }).ToList();
            return new { RingGameTables = tables };
        }

        // { UserId } -> { ActiveTables: [...], WatcherTables: [...] }, the cards of the active list
        public object GetActiveTables(JObject body)
        {
            string email = EmailOf(body);
            return new
            {
                ActiveTables = Cards(email, t => t.Seats.Any(s => s.Player == email), false),
                WatcherTables = Cards(email, t => t.Watchers.Contains(email), true)
            };
        }

        // { UserId } -> { Count }: the tables the player sits at or watches
        public object GetActiveTablesCount(JObject body)
        {
            string email = EmailOf(body);
            int count = Room.CashTables.Cast<TableData>().Concat(Room.TourneyTables)
                .Count(t => t.Watchers.Contains(email) || t.Seats.Any(s => s.Player == email));
            return new { Count = count };
        }

        private string EmailOf(JObject body)
        {
            int userId = (int?)body["UserId"] ?? 0;
            return Room.Players.FirstOrDefault(p => p.UserId == userId)?.UserEmail;
        }

        private List<object> Cards(string email, System.Func<TableData, bool> listed, bool watcher)
        {
            IEnumerable<object> cash = Room.CashTables.Where(t => listed(t)).Select(t => new
            {
                IsTable = true,
                IsWatcher = watcher,
                tableid = t.TableId.ToString(),
                ImageUrl = "GameTableBG" + t.GameID,
                DisplayTableName = t.TableName,
                Blinds = System.FormattableString.Invariant($"{t.SmallBlind}/{t.BigBlind}"),
                TotalPlayers = t.Seats.Count + "/" + t.Maxplayers,
                ShowGameType = "GameTypeIcon" + t.GameID
            });
            IEnumerable<object> tourney = Room.TourneyTables.Where(t => listed(t)).Select(t => new
            {
                IsTable = false,
                IsWatcher = watcher,
                tableid = t.TableId,
                t.Tournamentid,
                ImageUrl = "GameTableBG" + t.GameID,
                DisplayTournamentName = t.TournamentName,
                t.LevelTime,
                ShowStartDateTime = t.StartDateTime
            });
            return cash.Concat(tourney).ToList();
        }
    }
}
