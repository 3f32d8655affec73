using System.Collections.Generic;
using VelbeTo.UtilityClasses;
using Xamarin.Forms;

namespace VelbeTo.Models
{
    /// <summary>The hand asked for: its id, the game and, for a tournament hand, the tournament.</summary>
    public class HandHistoryFilter
    {
        public int HandId { get; set; }
        public int GameId { get; set; }
        public int TournamentId { get; set; }
    }

    /// <summary>The hands a player has played at a table, last first, with the table's game and blinds.</summary>
    public class TableHandHistory
    {
        public int GameId { get; set; }
        public string Blinds { get; set; }
        public List<HandHistoryItem> Hands { get; set; } = new List<HandHistoryItem>();
    }

    /// <summary>One row of a table's hand list: the hand, the player's cards and the board (card codes such as "Ah").</summary>
    public class HandHistoryItem
    {
        public int HandNumber { get; set; }
        public string PlayerName { get; set; }
        public int HHCurentHandGameID { get; set; }
        public List<string> MyCards { get; set; } = new List<string>();
        public List<string> OpenCards { get; set; } = new List<string>();

        public ImageSource MyCard1 => MyCard(0);
        public ImageSource MyCard2 => MyCard(1);
        public ImageSource MyCard3 => MyCard(2);
        public ImageSource MyCard4 => MyCard(3);
        public ImageSource MyCard5 => MyCard(4);
        public ImageSource MyCard6 => MyCard(5);
        public ImageSource MyCard7 => MyCard(6);

        public string OpenCard1 => OpenCard(0);
        public string OpenCard2 => OpenCard(1);
        public string OpenCard3 => OpenCard(2);
        public string OpenCard4 => OpenCard(3);
        public string OpenCard5 => OpenCard(4);

        ImageSource MyCard(int index) => index < MyCards.Count ? CardConverter.CardImage(MyCards[index]) : null;

        string OpenCard(int index) => index < OpenCards.Count ? OpenCards[index] : null;
    }

    /// <summary>Another player as his profile shows him to the player, with the player's note on him.</summary>
    public class OtherPlayerProfile
    {
        public int UserId { get; set; }
        public string NickName { get; set; }
        public string ProfileImage { get; set; }
        public double VPIP { get; set; }
        public int TotalHands { get; set; }
        public int TotalGames { get; set; }
        public string TagText { get; set; }
        public int NoteColor { get; set; }
        public bool IsMute { get; set; }
    }

    /// <summary>An emoji one player can throw at another at the table.</summary>
    public class Emoji
    {
        public string EmojiName { get; set; }
        public string ImageName { get; set; }
    }
}
