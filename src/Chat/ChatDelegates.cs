using System.Threading.Tasks;
using VelbeTo.Models;

namespace VelbeTo.Views.Chat
{
    /// <summary>A line for the dealer chat list.</summary>
    public delegate Task ChatAddDelegate(AdminMessage message);

    /// <summary>A chat command for the table to send: {"SENDCHAT", text}.</summary>
    public delegate void ChatCommandDelegate(string[] command);
}
