using System.Collections.Generic;

namespace VelbeTo.Models
{
    /// <summary>The player's feedback messages, as the server lists them.</summary>
    public class FeedBackData
    {
        public List<FeedBackItem> ObjFeedBackList { get; set; }
    }

    public class FeedBackItem
    {
        public string FeedbackTypeDetail { get; set; }
        public string Message { get; set; }
    }

    /// <summary>The server's answer to a profile change: "OK" or "FAIL", its message, and the new profile image.</summary>
    public class ProfileReply
    {
        public string Status { get; set; }
        public string Message { get; set; }
        public string ProfileImage { get; set; }

        public bool IsSuccess => Status == "OK";
    }
}
