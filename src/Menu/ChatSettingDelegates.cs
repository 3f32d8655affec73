namespace VelbeTo.Views.Menu
{
    /// <summary>Raised by the chat-setting slides with the picked colour ("#RRGGBB") or font size ("Small", "Medium", "Large").</summary>
    public delegate void DealerColorCommandDelegate(object colour);
    public delegate void PlayerColorCommandDelegate(object colour);
    public delegate void WinningTextColorCommandDelegate(object colour);
    public delegate void FontSizeCommandDelegate(object fontSize);
}
