using System.ComponentModel;
using Xamarin.Forms;

namespace VelbeTo.ViewModels.Profile
{
    /// <summary>One row of the settings menu: SMenuName picks the settings page, SettingMenuName is shown.</summary>
    public class SettingsMenuItem
    {
        public string SMenuName { get; set; }
        public string SettingMenuName { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>A choice in a list of choices; ImageOpacity2 is 1 for the chosen one, else 0.</summary>
    public class SelectableItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        double imageOpacity2;
        public double ImageOpacity2
        {
            get => imageOpacity2;
            set { imageOpacity2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity2))); }
        }
    }

    public class TableItem : SelectableItem
    {
        public string TableName { get; set; }
        public ImageSource TableImage { get; set; }
        public string TableDisplayName { get; set; }
    }

    public class FaceCardItem : SelectableItem
    {
        public string CardName { get; set; }
        public ImageSource FaceCardImage { get; set; }
        public string FaceCardDisplayName { get; set; }
    }

    public class BackCardItem : SelectableItem
    {
        public string BackCardName { get; set; }
        public ImageSource BackCardImage { get; set; }
        public string BackCardDisplayName { get; set; }
    }

    /// <summary>A chat colour swatch: its id and its colour.</summary>
    public class ColorItem : SelectableItem
    {
        public string ColorID { get; set; }
        public string BackColor { get; set; }
    }
}
