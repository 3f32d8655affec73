// Stands in for the VelbeTo game server: the rewards page offered to the players.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class RoomData
    {
        public Reward Rewards { get; set; } = new Reward();
    }

    public class Reward
    {
        public string Title { get; set; }
        /// <summary>The page's path on the server's web site.</summary>
        public string Page { get; set; }
        public int Version { get; set; }
    }

    public partial class Api
    {
        // { UserId, SkinId } -> { Title, PageLink, Version }
        public object GetRewardDetails(JObject body)
        {
            return new
            {
                Room.Rewards.Title,
                PageLink = "http://127.0.0.1:" + server.HttpPort + Room.Rewards.Page,
                Version = Room.Rewards.Version.ToString()
            };
        }
    }
}
