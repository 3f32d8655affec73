/*
 * Holds layout sizes and image sources as static fields that views read by name, so changing one
 * value changes every place that uses it. The fields are public and writable, not constants, and
 * get their values when the class is first used.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>Shared sizes and images of the popups and lists.</summary>
    public static class AnimationCLS
    {
        /// <summary>
        /// These sizes are Xamarin.Forms device-independent units, not pixels, even where a name
        /// says PX.
        /// </summary>
        public static double PopupHederHeight = 45;
        public static double PopupClosebtnWidth = 30;
        public static double PopupClosebtnHeight = 30;
        public static double BtnBlankWidth = 110;
        public static double BtnBlankHeight = 40;
        /// <summary>
        /// Fixed heights for list and grid rows; the number in each RowHeight...PX name equals its
        /// value.
        /// </summary>
        public static double RowHeight70PX = 70;
        public static double CareerRepoRowHeight = 40;
        public static double RowHeight150PX = 150;
        public static double RowHeight200PX = 200;
        public static double CommonIconWidth = 30;
        public static double CommonIconHeight = 30;
        public static double ImgLogoWidth = 150;
        public static double ImgLogoHeight = 100;
        /// <summary>
        /// Each Theame height is an independent constant; none is computed from another.
        /// </summary>
        public static double TheameHeaderRowHeight = 30;
        public static double TheameTableSECRowHeight = 280;
        public static double TheameFacecardSECRowHeight = 240;
        public static double TheameBackcardSECRowHeight = 240;
        public static double TheameBlankRowSpacing = 5;
        public static double TheameSpacingRowHeight = 5;
        public static double TheameTableRowHeight = 90;
        public static double TheameFacecardRowHeight = 70;
        public static double TheameBackcardRowHeight = 70;
        /// <summary>
        /// The avatar row is 80 high around a 70 by 70 avatar, which leaves 10 units of room.
        /// </summary>
        public static double SETAvatarRowHeight = 80;
        public static double SETAvatarHeight = 70;
        public static double SETAvatarWidth = 70;
        public static double SETCamiconWidth = 40;
        public static double SETCamiconHeight = 40;

        /// <summary>
        /// ImageSource.FromFile takes a name that each platform resolves in its own resources, so
        /// these names carry no file extension.
        /// </summary>
        public static ImageSource Icon_PopupBackground = ImageSource.FromFile("Icon_PopupBackground");
        public static ImageSource Icon_PopupHeader = ImageSource.FromFile("Icon_PopupHeader");
        public static ImageSource Icon_PopupPageClose = ImageSource.FromFile("Icon_PopupPageClose");
        public static ImageSource Icon_PopupFooter = ImageSource.FromFile("Icon_PopupFooter");
        public static ImageSource newrowbg = ImageSource.FromFile("newrowbg");

        /// <summary>The default avatars a player can pick: the avatar's name and its image.</summary>
        public static Dictionary<string, ImageSource> ObjDefaultAvatar = Enumerable.Range(1, 8)
            .ToDictionary(i => "DefaultAvatar" + i, i => ImageSource.FromFile("DefaultAvatar" + i));

        public static double EyeIconWidth = 30;
        public static double EyeIconHeight = 30;
        /// <summary>
        /// Each image field holds its own ImageSource; several views bound to one field share that
        /// object.
        /// </summary>
        public static ImageSource Image_Badbeat = ImageSource.FromFile("Icon_IsBadbeat");
        public static ImageSource Image_Private = ImageSource.FromFile("Icon_IsPrivate");
        public static ImageSource Image_Anonymous = ImageSource.FromFile("Icon_IsAnonymous");
        public static ImageSource Image_Runittwice = ImageSource.FromFile("Icon_Runittwice");
        public static ImageSource Image_Fast = ImageSource.FromFile("Icon_Fast");
        public static ImageSource Image_Turbo = ImageSource.FromFile("Icon_Turbo");
        public static ImageSource Image_Waiting = ImageSource.FromFile("Icon_Waiting");
        public static ImageSource Image_BombPot = ImageSource.FromFile("Icon_BombPot");
        /// <summary>
        /// Image_User1 and Image_User further down both load IconUser, as two separate sources.
        /// </summary>
        public static ImageSource Image_User1 = ImageSource.FromFile("IconUser");
        public static ImageSource IconCircle_PopupPageClose = ImageSource.FromFile("IconCircle_PopupPageClose");
        public static double DHistoryListRowHeight = 50;
        public static double DashDateBGWidth = 70;
        public static double DashDateBGHeight = 40;
        public static double RowHeight40PX = 40;
        public static double RowHeight12PX = 12;
        public static double Height500PX = 500;
        /// <summary>
        /// BtnWidth200 holds 100 and BtnHeight80 holds 40; go by the values, not by the numbers in
        /// the names.
        /// </summary>
        public static double BtnWidth200 = 100;
        public static double BtnHeight80 = 40;
        public static double Radiobtn1Width = 20;
        public static double Radiobtn1Height = 20;
        public static double TUserIconWidth = 16;
        public static double TUserIconHeight = 16;
        public static double RArrowWidth = 16;
        public static double RArrowHeight = 16;
        public static double IconSortWidth = 16;
        public static double IconSortHeight = 16;
        /// <summary>
        /// HandHistoryCardPOSX spreads a hand's cards over two of these widths: for four cards, the
        /// third card sits (3 - 1) * 28 * 2 / 4 = 28 units from the left.
        /// </summary>
        public static double CardHeight = 40;
        public static double CardWidth = 28;
        public static double RowHeight47PX = 47;
        public static double RowHeight300PX = 300;
        public static double GLobbyImgBtnsWidth = 70;
        public static double GLobbyImgBtnsHeight = 35;
        public static double GLobbyFilterImgHW = 30;
        public static double GLListRow1Height = 30;
        public static double GLListRow2Height = 25;
        public static double TCupImageHW = 16;
        public static double TStatusImageHW = 40;
        public static double GameTypeIconWidth = 40;
        public static double GameTypeIconHeight = 20;
        public static double GameStatusImageWidth = 14;
        public static double GameStatusImageHeight = 14;
        public static double TTblTopSpace = 4;
        public static double TTblImageRow = 75;
        public static double TTblNameRow = 30;
        public static double TTblCommonRow = 20;
        public static double TTblViewStatusRow = 22;
        public static ImageSource Image_SNG = ImageSource.FromFile("Icon_SNG");
        public static ImageSource Image_LateReg = ImageSource.FromFile("Icon_LateReg");
        public static ImageSource Image_Reentry = ImageSource.FromFile("Icon_Reentry");
        public static ImageSource Image_Bounty = ImageSource.FromFile("Icon_Bounty");
        public static ImageSource Image_DoubleUp = ImageSource.FromFile("Icon_DoubleUp");
        public static ImageSource Image_Cup = ImageSource.FromFile("Icon_Cup");
        public static ImageSource Image_User = ImageSource.FromFile("IconUser");
        public static ImageSource Image_Clock = ImageSource.FromFile("IconClock");
        public static ImageSource Image_TourneyR = ImageSource.FromFile("Icon_TourneyR");
        public static ImageSource Image_TourneyA = ImageSource.FromFile("Icon_TourneyA");
        public static ImageSource HomeLobbyBG = ImageSource.FromFile("HomeLobbyBG");
    }
}
