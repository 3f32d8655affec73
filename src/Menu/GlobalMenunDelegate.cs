namespace VelbeTo.Views.Menu
{
    /// <summary>A side menu asks its host to show it (true) or close it (false).</summary>
    public delegate void GlobalMenunDelegate(bool IsClick);
}
