using System;

namespace VelbeTo.ViewModels.Lobby
{
    /// <summary>
    /// The cash lobby's filters: the game type of the selected tab and the hide-full / hide-empty
    /// choices, which the table request carries. The filter panel marks a game type of its own
    /// that ApplyFilters makes the lobby's.
    /// </summary>
    public class LobbyFilters
    {
        /// <summary>AT (all), TX, OH, HILO, 5CARD, 6CARD or 7CARD.</summary>
        public string GameType { get; set; } = "AT";
        public bool HideFullTables { get; set; }
        public bool HideEmptyTables { get; set; }

        /// <summary>The game type marked in the filter panel.</summary>
        public string PanelGameType { get; private set; } = "AT";

        /// <summary>Raised when the panel's mark moves.</summary>
        public event Action PanelChanged;

        public void SetGameType() => MarkPanel("AT");
        public void SetTexasTab() => MarkPanel("TX");
        public void SetOmahaTab() => MarkPanel("OH");
        public void SetOmahaHILOTab() => MarkPanel("HILO");
        public void SetOmaha5CardTab() => MarkPanel("5CARD");
        public void SetOmaha6CardTab() => MarkPanel("6CARD");
        public void SetOmaha7CardTab() => MarkPanel("7CARD");

        public void MarkPanel(string gameType)
        {
            PanelGameType = gameType;
            PanelChanged?.Invoke();
        }

        public void ApplyFilters()
        {
            GameType = PanelGameType;
        }

        /// <summary>Drops the panel's unapplied choice: its mark goes back to the lobby's game type.</summary>
        public void ResetFilters()
        {
            MarkPanel(GameType);
        }
    }
}
