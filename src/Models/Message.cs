namespace VelbeTo.Models
{
    /// <summary>One chat line: incoming from another player or the dealer, or outgoing.</summary>
    public class Message
    {
        public string Text { get; set; }
        public bool IsIncoming { get; set; }
        public string PlayerAvatar { get; set; }
        public double ChatFontSize { get; set; }
        public string TimeNPlayerName { get; set; }
    }
}
