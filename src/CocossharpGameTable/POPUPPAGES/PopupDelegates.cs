using System.Threading.Tasks;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>Raised when a popup is confirmed; a subscriber may do its work asynchronously.</summary>
    public delegate Task PopupCloseDelegate();

    /// <summary>Raised by a game-table view with the command for its host, e.g. {"CLOSETABLE"}.</summary>
    public delegate void PopupCommandDelegate(string[] command);

    /// <summary>One row of an ICM deal: the seat's number, the player and the payout offered.</summary>
    public class DealDataClass
    {
        public string PlayerSrNo { get; set; }
        public string PlayerName { get; set; }
        public string PlayerPayout { get; set; }
        public string PlayerColor { get; set; }
    }
}
