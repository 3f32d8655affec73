// Stands in for the VelbeTo game server: the hands played in the room (their players' cards and
// every stage's actions), the games the hand replayer filters on, and what players keep on each
// other: notes, chat mutes and reports; and the emojis one can throw at another.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public partial class RoomData
    {
        public List<PlayedHand> HandHistories { get; set; } = new List<PlayedHand>();

        public List<VisualizerGame> GameTypes { get; set; } = new List<VisualizerGame>();

        public List<PlayerNote> PlayerNotes { get; set; } = new List<PlayerNote>();

        public List<ChatMute> ChatMutes { get; set; } = new List<ChatMute>();

        public List<PlayerReport> PlayerReports { get; set; } = new List<PlayerReport>();

        public List<EmojiData> Emojis { get; set; } = new List<EmojiData>();

        /// <summary>A seat's name as the others see it: a room player's nickname, a house player's name.</summary>
        public string NickNameOf(string player)
        {
            return Players.FirstOrDefault(p => p.UserEmail == player)?.NickName ?? player;
        }
    }

    /// <summary>
    /// A hand played at a table ("12" or "4-2"). It was played DaysAgo days before today, at its
    /// stages' times. Players are named as seats name them (a room player's e-mail or a house
    /// player's name); cards are written "Ah,Kd".
    /// </summary>
    public class PlayedHand
    {
        public int HandId { get; set; }
        public string TableId { get; set; }
        public int GameId { get; set; }
        /// <summary>1 for a cash game, 2 for a tournament.</summary>
        public int GameCategoryTypeId { get; set; }
        public int TournamentId { get; set; }
        public int DaysAgo { get; set; }
        public string Blinds { get; set; }
        public string Winner { get; set; }
        public double PotValue { get; set; }
        public Dictionary<string, string> Cards { get; set; } = new Dictionary<string, string>();
        public string Board { get; set; }
        public List<HandStage> Stages { get; set; } = new List<HandStage>();

        /// <summary>When a stage was played (the device's time of day on the hand's day).</summary>
        public DateTime At(HandStage stage)
        {
            return DateTime.Today.AddDays(-DaysAgo).Add(TimeSpan.Parse(stage.Time, CultureInfo.InvariantCulture));
        }
    }

    public class HandStage
    {
        /// <summary>0 pre-flop, 1 flop, 2 turn, 3 river, 4 showdown.</summary>
        public string GameStatus { get; set; }
        /// <summary>The cards the stage deals, or at the showdown the winning hand's strength.</summary>
        public string ActionValues { get; set; }
        public double ActionAmount { get; set; }
        public string Time { get; set; }
        public List<HandAction> GHH { get; set; } = new List<HandAction>();
    }

    public class HandAction
    {
        public string Player { get; set; }
        public string PlayerPosition { get; set; }
        public double PlayerCurrentCredit { get; set; }
        public string ActionType { get; set; }
        public double ActionAmount { get; set; }
    }

    public class VisualizerGame
    {
        public string GameName { get; set; }
        public int GameTypeId { get; set; }
        public int GameCategoryTypeId { get; set; }
    }

    /// <summary>A room player's note on another player (named as his seat is), in one of six colours.</summary>
    public class PlayerNote
    {
        public int UserId { get; set; }
        public string Player { get; set; }
        public string TagText { get; set; }
        public int NoteColor { get; set; }
    }

    /// <summary>A room player who no longer reads another player's chat.</summary>
    public class ChatMute
    {
        public int UserId { get; set; }
        public string Player { get; set; }
    }

    public class PlayerReport
    {
        public int UserId { get; set; }
        public string Player { get; set; }
        public DateTime ReportedAt { get; set; }
    }

    public class EmojiData
    {
        public string EmojiName { get; set; }
        public string ImageName { get; set; }
    }
}
