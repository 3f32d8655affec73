namespace VelbeTo.Views.GlobalTournaments
{
    /// <summary>Raised when a registration popup is done (registered, unregistered or left), so its host loads the tournament again.</summary>
    public delegate void RegisterCommandDelegate();
}
