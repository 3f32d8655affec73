// Stands in for the VelbeTo game server: the room it keeps in memory, seeded from room.json.
// The other areas keep their own lists in their own files, as more parts of this partial class.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace GameServer
{
    public partial class RoomData
    {
        public List<Player> Players { get; set; } = new List<Player>();

        public string AppVersion { get; set; } = "1.0.0";

        public bool IsMaintenance { get; set; }

        public static RoomData Load(string path)
        {
            return JsonConvert.DeserializeObject<RoomData>(File.ReadAllText(path)) ?? new RoomData();
        }
    }

    public partial class Player
    {
        public int UserId { get; set; }
        public int SkinID { get; set; }
        public string UserEmail { get; set; }
        public string Password { get; set; }
        public string NickName { get; set; }
        public double PlayerChip { get; set; }
        public double PlayerTourneyChips { get; set; }
        public double VIPChips { get; set; }
        public bool IsPlayMoneyUser { get; set; }
        public bool IsNotification { get; set; }
        public string ProfileImage { get; set; }
    }
}
