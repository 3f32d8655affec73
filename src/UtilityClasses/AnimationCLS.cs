using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>Shared sizes and images of the popups and lists.</summary>
    public static class AnimationCLS
    {
        public static double PopupHederHeight = 45;
        public static double PopupClosebtnWidth = 30;
        public static double PopupClosebtnHeight = 30;
        public static double BtnBlankWidth = 110;
        public static double BtnBlankHeight = 40;
        public static double RowHeight70PX = 70;

        public static ImageSource Icon_PopupBackground = ImageSource.FromFile("Icon_PopupBackground");
        public static ImageSource Icon_PopupHeader = ImageSource.FromFile("Icon_PopupHeader");
        public static ImageSource Icon_PopupPageClose = ImageSource.FromFile("Icon_PopupPageClose");
        public static ImageSource Icon_PopupFooter = ImageSource.FromFile("Icon_PopupFooter");
        public static ImageSource IconCircle_PopupPageClose = ImageSource.FromFile("IconCircle_PopupPageClose");
        public static double DHistoryListRowHeight = 50;
        public static double DashDateBGWidth = 70;
        public static double DashDateBGHeight = 40;
    }
}
