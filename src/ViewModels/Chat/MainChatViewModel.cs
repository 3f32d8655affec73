/*
 * Holds what a table's chat box binds to: one observable list of player messages, one of admin
 * messages, and the line being typed, whose changes raise PropertyChanged; the font size and
 * colour are plain properties.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VelbeTo.Models;

namespace VelbeTo.ViewModels.Chat
{
    /// <summary>The chat box of a game table: the players' lines, the dealer's lines and the line being typed.</summary>
    public class MainChatViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string ChatFontSize { get; set; }
        public string PlayerChatColor { get; set; }
        public ObservableCollection<Message> Messages { get; } = new ObservableCollection<Message>();
        public ObservableCollection<AdminMessage> AdminMessages { get; } = new ObservableCollection<AdminMessage>();

        /// <summary>
        /// Starts as an empty string so the entry binds to text, not null.
        /// </summary>
        string outGoingText = "";
        public string OutGoingText
        {
            get => outGoingText;
            set { outGoingText = value; OnPropertyChanged(); }
        }

        void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
