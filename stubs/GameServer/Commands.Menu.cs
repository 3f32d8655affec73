// Stands in for the VelbeTo game server: the side menu's socket commands.
using System;

namespace GameServer
{
    public partial class Commands
    {
        // REFILLPLAYMONEY\t{email}\t{skinId}: a play-money player's chips are topped up to the room's
        // refill amount. No reply: the client asks CREDITINFO next.
        public void REFILLPLAYMONEY(Session session, string[] fields)
        {
            Player player = session.Player;
            if (player.IsPlayMoneyUser && fields.Length > 1
                && string.Equals(fields[1], player.UserEmail, StringComparison.OrdinalIgnoreCase)
                && player.PlayerChip < Room.PlayMoneyRefill)
            {
                player.PlayerChip = Room.PlayMoneyRefill;
            }
        }
    }
}
