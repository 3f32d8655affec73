using System;
using System.Collections.Generic;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;

namespace VelbeTo.Splashpage.Classes
{
    /// <summary>A game the hand replayer filters on: 0 for the type or the category means any.</summary>
    public class GameType
    {
        public string GameName { get; set; }
        public int GameTypeId { get; set; }
        public int GameCategoryTypeId { get; set; }
    }

    /// <summary>A day of the hand replayer's list and the hands played on it.</summary>
    public class VisualizerHandDetail
    {
        public DateTime HandDate { get; set; }
        public List<PlayerHandDetailVisualizer> FilteredList { get; set; }
    }

    /// <summary>One hand as the replayer shows it: who won what, every player's cards and the stages played.</summary>
    public class PlayerHandDetailVisualizer
    {
        public int HandID { get; set; }
        public DateTime? HandDate { get; set; }
        public string WinnerName { get; set; }
        public double PotValue { get; set; }
        public string WinnerCards { get; set; }
        /// <summary>Each player's nickname and cards ("Ah,Kd").</summary>
        public Dictionary<string, string> PlayerCards { get; set; } = new Dictionary<string, string>();
        public List<HandHDetails> ObjGamestatus { get; set; } = new List<HandHDetails>();
    }

    /// <summary>The signed-in player as the replayer's web calls name him.</summary>
    public class LoginDetails
    {
        public int UserUniqueId { get; set; }
        public string UserTokan { get; set; }
    }
}
