// Stands in for the VelbeTo game server: the profile's API: the avatar, the settings menu, the
// password, the bound e-mail and the feedback. Each call names the player by UserId; a change
// answers { Status: "OK" | "FAIL", Message, ProfileImage }.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Api
    {
        private Player PlayerOf(JObject body)
        {
            return PlayerOf(body["UserId"]);
        }

        private static object Reply(bool ok, string message, string profileImage = null)
        {
            return new { Status = ok ? "OK" : "FAIL", Message = message, ProfileImage = profileImage };
        }

        public object GetProfileImage(JObject body)
        {
            return new { PlayerOf(body).ProfileImage };
        }

        public object GetSettingsList(JObject body)
        {
            return Room.SettingsMenu;
        }

        public object SavePlayerAvatar(JObject body)
        {
            Player player = PlayerOf(body);
            string avatar = (string)body["AvatarName"];
            if (string.IsNullOrEmpty(avatar))
            {
                return Reply(false, "Please choose an avatar");
            }
            player.ProfileImage = avatar;
            return Reply(true, "Avatar saved successfully", avatar);
        }

        /// <summary>Keeps the image and gives it a new address, so the app shows the new one.</summary>
        public object UploadProfileImage(JObject body)
        {
            Player player = PlayerOf(body);
            byte[] image;
            try
            {
                image = Convert.FromBase64String((string)body["ImageData"] ?? "");
            }
            catch (FormatException)
            {
                image = new byte[0];
            }
            if (image.Length == 0)
            {
                return Reply(false, "The image could not be read");
            }
            Room.UploadedAvatars[player.UserId] = image;
            player.ProfileImage = "http://127.0.0.1:" + server.HttpPort + "/avatars/" + player.UserId + ".png?v=" + Guid.NewGuid().ToString("N");
            return Reply(true, "Profile image uploaded successfully", player.ProfileImage);
        }

        public object ChangePassword(JObject body)
        {
            Player player = PlayerOf(body);
            string newPassword = (string)body["NewPassword"];
            if ((string)body["OldPassword"] != player.Password)
            {
                return Reply(false, "The old password is wrong");
            }
            if (string.IsNullOrEmpty(newPassword))
            {
                return Reply(false, "Please enter a new password");
            }
            player.Password = newPassword;
            return Reply(true, "Password changed successfully");
        }

        public object BindEmail(JObject body)
        {
            Player player = PlayerOf(body);
            string email = ((string)body["Email"] ?? "").Trim();
            int at = email.IndexOf('@');
            if (at < 1 || email.IndexOf('.', at) < 0)
            {
                return Reply(false, "Please enter a valid e-mail");
            }
            if (Room.Players.Any(p => p != player && (string.Equals(p.BoundEmail, email, StringComparison.OrdinalIgnoreCase)
                || string.Equals(p.UserEmail, email, StringComparison.OrdinalIgnoreCase))))
            {
                return Reply(false, "This e-mail belongs to another account");
            }
            player.BoundEmail = email;
            return Reply(true, "E-mail bound successfully");
        }

        public object SendFeedback(JObject body)
        {
            Player player = PlayerOf(body);
            string type = (string)body["FeedbackType"];
            string message = (string)body["Message"];
            if (string.IsNullOrWhiteSpace(type) || string.IsNullOrWhiteSpace(message))
            {
                return Reply(false, "Please choose a type and write your feedback");
            }
            Room.Feedback.Add(new Feedback
            {
                FeedbackId = Room.Feedback.Select(f => f.FeedbackId).DefaultIfEmpty(0).Max() + 1,
                UserId = player.UserId,
                FeedbackTypeDetail = type,
                Message = message
            });
            return Reply(true, "Thank you for your feedback");
        }

        /// <summary>The player's own feedback, newest first.</summary>
        public object GetFeedbackList(JObject body)
        {
            Player player = PlayerOf(body);
            return new { ObjFeedBackList = Room.Feedback.Where(f => f.UserId == player.UserId).OrderByDescending(f => f.FeedbackId) };
        }
    }
}
