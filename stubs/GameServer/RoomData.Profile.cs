// Stands in for the VelbeTo game server: the profile's part of the room: the settings menu, the
// players' feedback, their bound e-mails and uploaded avatars.
using System.Collections.Generic;

namespace GameServer
{
    public partial class RoomData
    {
        public List<SettingsMenuRow> SettingsMenu { get; set; } = new List<SettingsMenuRow>();

        public List<Feedback> Feedback { get; set; } = new List<Feedback>();

        /// <summary>The avatar images players uploaded, by player id.</summary>
        public Dictionary<int, byte[]> UploadedAvatars { get; set; } = new Dictionary<int, byte[]>();
    }

    public partial class Player
    {
        public string BoundEmail { get; set; }
    }

    public class SettingsMenuRow
    {
        public string SMenuName { get; set; }
        public string SettingMenuName { get; set; }
        public string ImageUrl { get; set; }
    }

    public class Feedback
    {
        public int FeedbackId { get; set; }
        public int UserId { get; set; }
        public string FeedbackTypeDetail { get; set; }
        public string Message { get; set; }
    }
}
