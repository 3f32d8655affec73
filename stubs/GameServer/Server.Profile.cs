// Stands in for the VelbeTo game server: a nickname changed on the room's side (its web site or
// console) is pushed to the player's connections as NICKNAME\t{nickname}.
namespace GameServer
{
    public partial class Server
    {
        public void SetNickName(string email, string nickName)
        {
            lock (Lock)
            {
                Player player = Room.Players.Find(p => string.Equals(p.UserEmail, email, System.StringComparison.OrdinalIgnoreCase));
                if (player == null)
                {
                    return;
                }
                player.NickName = nickName;
                foreach (Session session in SessionsOf(email))
                {
                    session.Send("NICKNAME\t" + nickName);
                }
            }
        }
    }
}
