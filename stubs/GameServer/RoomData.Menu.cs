// Stands in for the VelbeTo game server: what a play-money refill tops a player's chips up to.
namespace GameServer
{
    public partial class RoomData
    {
        public double PlayMoneyRefill { get; set; } = 10000;
    }
}
