// Stands in for the VelbeTo game server: another player's profile as a player sees it at a table,
// with the player's note on him, whether his chat is muted, his report, and the emojis there are.
// The other player is named as his seat is (a room player's e-mail or a house player's name).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Api
    {
        // GetOtherPlayerProfile {UserId, Player} -> his name, image and stats (VPIP: the share of his
        // hands where he put chips in before the flop of his own will), the note and the mute
        public object GetOtherPlayerProfile(JObject body)
        {
            int userId = (int)body["UserId"];
            string key = (string)body["Player"];
            Player other = Room.Players.FirstOrDefault(p => p.UserEmail == key);
            PlayerNote note = Room.PlayerNotes.FirstOrDefault(n => n.UserId == userId && n.Player == key);
            var hands = Room.HandHistories.Where(h => h.Cards.ContainsKey(key)).ToList();
            int voluntary = hands.Count(h => h.Stages.First().GHH.Any(a => a.Player == key && (a.ActionType == "Call" || a.ActionType == "Raise" || a.ActionType == "Bet")));
            var sessions = Room.CareerSessions.Where(s => other != null && s.UserId == other.UserId).ToList();
            return new
            {
                UserId = other?.UserId ?? 0,
                NickName = Room.NickNameOf(key),
                ProfileImage = other?.ProfileImage,
                VPIP = hands.Count == 0 ? 0 : Math.Round(100.0 * voluntary / hands.Count, 1),
                TotalHands = sessions.Sum(s => s.HandsCount),
                TotalGames = sessions.Count,
                note?.TagText,
                NoteColor = note?.NoteColor ?? 0,
                IsMute = Room.ChatMutes.Any(m => m.UserId == userId && m.Player == key)
            };
        }

        // SavePlayerNote {UserId, Player, TagText, NoteColor}: the note replaces the one he had
        public object SavePlayerNote(JObject body)
        {
            int userId = (int)body["UserId"];
            string key = (string)body["Player"];
            Room.PlayerNotes.RemoveAll(n => n.UserId == userId && n.Player == key);
            Room.PlayerNotes.Add(new PlayerNote { UserId = userId, Player = key, TagText = (string)body["TagText"], NoteColor = (int)body["NoteColor"] });
            return true;
        }

        // MutePlayerChat {UserId, Player, IsMute}: while muted, the player's chat lines are not sent to him
        public object MutePlayerChat(JObject body)
        {
            int userId = (int)body["UserId"];
            string key = (string)body["Player"];
            Room.ChatMutes.RemoveAll(m => m.UserId == userId && m.Player == key);
            if ((bool)body["IsMute"])
                Room.ChatMutes.Add(new ChatMute { UserId = userId, Player = key });
            return true;
        }

        // ReportPlayer {UserId, Player} -> the answer to show
        public object ReportPlayer(JObject body)
        {
            string key = (string)body["Player"];
            Room.PlayerReports.Add(new PlayerReport { UserId = (int)body["UserId"], Player = key, ReportedAt = DateTime.UtcNow });
            return Room.NickNameOf(key) + " has been reported";
        }

        // GetEmojiList {} -> the emojis there are
        public object GetEmojiList(JObject body)
        {
            return Room.Emojis;
        }
    }
}
