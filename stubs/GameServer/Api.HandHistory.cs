// Stands in for the VelbeTo game server: the hand history's HTTP API. A hand's details come
// stage by stage; a table's list holds the hands the player played there; the hand replayer
// lists the player's hands (he is named by the UserUniqueId header) by day, game and outcome.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Api
    {
        // GetHandDetailsData {HandId, GameId} -> {ObjGamestatus: the cash hand's stages}
        public object GetHandDetailsData(JObject body)
        {
            return HandDetails(body, 0);
        }

        // GetTourneyHandDetailsData {HandId, GameId, TournamentId} -> the same for a tournament's hand
        public object GetTourneyHandDetailsData(JObject body)
        {
            return HandDetails(body, (int)body["TournamentId"]);
        }

        private object HandDetails(JObject body, int tournamentId)
        {
            PlayedHand hand = Room.HandHistories.FirstOrDefault(h => h.HandId == (int)body["HandId"]
                && h.GameId == (int)body["GameId"] && h.TournamentId == tournamentId);
            return new { ObjGamestatus = hand == null ? null : Stages(hand) };
        }

        private List<object> Stages(PlayedHand hand)
        {
            return hand.Stages.Select(stage => (object)new
            {
                stage.GameStatus,
                stage.ActionValues,
                stage.ActionAmount,
                TransDate = hand.At(stage).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture),
                GHH = stage.GHH.Select(action => new
                {
                    Userid = Room.Players.FirstOrDefault(p => p.UserEmail == action.Player)?.UserId.ToString(),
                    Nickname = Room.NickNameOf(action.Player),
                    action.PlayerPosition,
                    action.PlayerCurrentCredit,
                    action.ActionType,
                    action.ActionAmount
                }).ToList()
            }).ToList();
        }

        private Player PlayerOf(JToken userId)
        {
            return Room.Players.FirstOrDefault(p => p.UserId == (int)userId)
                ?? throw new InvalidOperationException("Unknown player: " + userId);
        }

        // GetTableHandHistory {TableId, UserId} -> {GameId, Blinds, Hands}: the hands he played there, last first
        public object GetTableHandHistory(JObject body)
        {
            Player player = PlayerOf(body["UserId"]);
            List<PlayedHand> hands = Room.HandHistories
                .Where(h => h.TableId == (string)body["TableId"] && h.Cards.ContainsKey(player.UserEmail))
                .OrderByDescending(h => h.HandId).ToList();
            return new
            {
                GameId = hands.FirstOrDefault()?.GameId ?? 0,
                Blinds = hands.FirstOrDefault()?.Blinds ?? "",
                Hands = hands.Select(h => new
                {
                    HandNumber = h.HandId,
                    PlayerName = player.NickName,
                    HHCurentHandGameID = h.GameId,
                    MyCards = h.Cards[player.UserEmail].Split(','),
                    OpenCards = (h.Board ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
                }).ToList()
            };
        }

        // UserWithHandsVisualizer {HandDateFrom, HandDateTo, GameTypeId, GameCategoryTypeId, IsWonHand,
        // IsLostHand, IsAllHand} -> the player's hands played on those days (dates as the device writes
        // them), of that game (0: any) and won, lost or either; the last played first
        public object UserWithHandsVisualizer(JObject body)
        {
            Player player = PlayerOf(body["UserUniqueId"]);
            DateTime from = DateTime.Parse((string)body["HandDateFrom"], CultureInfo.CurrentCulture).Date;
            DateTime to = DateTime.Parse((string)body["HandDateTo"], CultureInfo.CurrentCulture).Date;
            int gameType = (int)body["GameTypeId"];
            int category = (int)body["GameCategoryTypeId"];
            bool won = (bool)body["IsWonHand"];
            bool lost = (bool)body["IsLostHand"];
            return Room.HandHistories
                .Where(h => h.Cards.ContainsKey(player.UserEmail))
                .Where(h => h.At(h.Stages[0]).Date >= from && h.At(h.Stages[0]).Date <= to)
                .Where(h => (gameType == 0 || h.GameId == gameType) && (category == 0 || h.GameCategoryTypeId == category))
                .Where(h => won ? h.Winner == player.UserEmail : !lost || h.Winner != player.UserEmail)
                .OrderByDescending(h => h.At(h.Stages[0]))
                .Select(h => new
                {
                    HandID = h.HandId,
                    HandDate = h.At(h.Stages[0]),
                    WinnerName = Room.NickNameOf(h.Winner),
                    h.PotValue,
                    WinnerCards = h.Cards[h.Winner],
                    PlayerCards = h.Cards.ToDictionary(c => Room.NickNameOf(c.Key), c => c.Value),
                    ObjGamestatus = Stages(h)
                }).ToList();
        }

        // GetGameTypes {CallFrom} -> the games a list offers to pick from
        public object GetGameTypes(JObject body)
        {
            return Room.GameTypes;
        }
    }
}
