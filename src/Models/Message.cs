namespace VelbeTo.Models
{
    /// <summary>One chat line: incoming from another player or the dealer, or outgoing.</summary>
    public class Message
    {
        public string Text { get; set; }
        public bool IsIncoming { get; set; }
        public string PlayerAvatar { get; set; }
        public string ChatFontSize { get; set; }
        public string TimeNPlayerName { get; set; }
        public string PlayerChatColor { get; set; }
    }

    /// <summary>One line of the dealer chat: a game event, or a player's line echoed there.</summary>
    public class AdminMessage
    {
        public string Text { get; set; }
        public string AdminText { get; set; }
        public string TimeNPlayerName { get; set; }
        public bool IsAdminMessage { get; set; }
        public string MessageColor { get; set; }
        public string AdminMessageFontSize { get; set; }
    }
}
