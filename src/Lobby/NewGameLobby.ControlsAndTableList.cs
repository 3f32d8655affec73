/*
 * Declares the lobby page's views and state, and handles three lobby actions: opening a tapped
 * ring table, hiding full or empty tables, and building a sortable column header. A tap opens a
 * table only if the open-table limit allows it. A password-protected table first shows a popup,
 * and its handler takes over from there. The hide-full and hide-empty choices are written into the
 * view model's filters, and then the lobby reloads. The list rows and the grid tiles each have a
 * small loader class that builds their template.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DLToolkit.Forms.Controls;
using Microsoft.Win32.SafeHandles;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Lobby;
using VelbeTo.Views.GameTables.SubViews;
using VelbeTo.Views.IPhone;
using VelbeTo.Views.Menu;
using Xamarin.Forms;

namespace VelbeTo.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        private ContentPage ContentPageLobby;
        private Grid MainGrid;
        private Image BackgroungBG;
        private WebView CV_TopAdvertiseBanner;
        private Image GameMenuBG;
        private Image BtnAllGames, BtnTexasGames, BtnPLOGames, BtnHILOGames, Btn5CardsGames, Btn6CardsGames, Btn7CardsGames, BtnFilterGames;
        private ListView GameTableList;
        private FlowListView GameTableList2;
        private BoxView FrameTest;
        private Image lblGameLobbyNoDataFound;
        private MainLobbyFilters FilterOption;
        private MenuOption MenuOption;
        private IPhoneMenuOption IPhoneMenuOption;
        private ActivityIndicator ActPageLoder;
        private NativeLabel lblGeastureLable;
        private Image IconSwipeDownGesture;

        /// <summary>
        /// The view model is created once with the page, and LobbyFilters reads its filters, so
        /// filter changes made here persist in the view model across reloads.
        /// </summary>
        private readonly GameLobbyViewModel vm = new GameLobbyViewModel();
        private LobbyTables ObjLobbyTables;
        /// <summary>
        /// OnTapOpenGameTable casts this to RingGameTable. Any other value throws there, and the
        /// catch block logs the error.
        /// </summary>
        private object ObjLobbyData;
        /// <summary>
        /// Cleared when the limit refuses the table or an error occurs, so the next tap can be
        /// handled.
        /// </summary>
        private bool IsTapped;
        private bool isBuyInAscDscClicked, isBlindsAscDscClicked;
        private bool disposed;
        private readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        private LobbyFilters LobbyFilters => vm.LobbyFilters;

        /// <summary>The game type codes of the filters by the tab names SetGameType takes.</summary>
        private static readonly Dictionary<string, string> TabOfGameType = new Dictionary<string, string>
        {
            { "AT", "ALL" }, { "TX", "NLH" }, { "OH", "PLO" }, { "HILO", "HILO" }, { "5CARD", "5CARD" }, { "6CARD", "6CARD" }, { "7CARD", "7CARD" }
        };

        /// <summary>
        /// Opens the tapped table when the open-table limit allows it; a password-protected table
        /// asks for its password first.
        /// </summary>
        private async void OnTapOpenGameTable()
        {
            try
            {
                RingGameTable table = (RingGameTable)ObjLobbyData;
                // The table id is passed as a string, and false means the limit is reached. For
                // example, with MaxTableOpenCount at 4, the toast reads "You can open only 4
                // tables at a time".
                if (!SetOpenTableLimit(table.TableId.ToString()))
                {
                    IsTapped = false;
                    CustomToast.ShortMessage("You can open only " + ModCommon.MaxTableOpenCount + " tables at a time");
                    return;
                }
                if (table.IsPassword)
                {
                    PasswordProtectedPanel panel = new PasswordProtectedPanel(table);
                    // The method returns right after pushing the popup, so GetProtectedCommand
                    // handles what follows. IsTapped is not reset on this path.
                    panel.ProtectedTableCommand += GetProtectedCommand;
                    await PopupNavigation.Instance.PushAsync(panel);
                    return;
                }
                OpenTappedGameTable();
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error Lobby-OnTapOpenGameTable " + ex.Message);
            }
        }

        /// <summary>Hide full / hide empty tables: the lobby loads again with the choice.</summary>
        private void CSTCheckBox_OnCheckedChanged(object sender, EventArgs e)
        {
            CSTCheckBox checkBox = (CSTCheckBox)sender;
            // A CheckID other than these two leaves the filters unchanged, but the lobby still
            // reloads.
            if (checkBox.CheckID == "HideFullTbl")
                LobbyFilters.HideFullTables = checkBox.IsChecked;
            else if (checkBox.CheckID == "HideEmptyTbl")
                LobbyFilters.HideEmptyTables = checkBox.IsChecked;
            LoadLobbydata();
        }

        /// <summary>The column heads above both table views; a tap on Blinds or Buy-In sorts by it.</summary>
        private View CreateSortHeader()
        {
            Grid header = new Grid { Margin = new Thickness(2, 0, 2, 4) };
            // These are star weights that sum to 116, so Blinds in column 2 gets 27/116 of the
            // width and Buy-In in column 3 gets 20/116. Columns 0, 1 and 4 stay empty.
            foreach (int width in new[] { 37, 14, 27, 20, 18 })
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            header.Children.Add(SortLabel("Blinds", OnBlindAscDescTap), 2, 0);
            header.Children.Add(SortLabel("Buy-In", OnBuyInAscDescTap), 3, 0);
            return header;
        }

        /// <summary>
        /// Wraps the text in a grey label whose tap gesture raises the given handler.
        /// </summary>
        private static Label SortLabel(string text, EventHandler tapped)
        {
            Label label = new Label { Text = text, TextColor = Color.FromHex("#B9B9B9"), FontSize = App.DefaultFontSize13, HorizontalOptions = LayoutOptions.Center };
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            label.GestureRecognizers.Add(tap);
            return label;
        }

        /// <summary>The list row loader.</summary>
        private sealed class GameTableListTemplate
        {
            internal object[] parentValues;
            internal NewGameLobby root;

            /// <summary>
            /// Each call builds a new LobbyRowTemplate for the page, whereas the grid loader below
            /// calls the page's own LoadDataTemplate.
            /// </summary>
            internal object LoadDataTemplate() => new LobbyRowTemplate(root).LoadDataTemplate();
        }

        /// <summary>The grid tile loader.</summary>
        private sealed class GameTableGridTemplate
        {
            internal object[] parentValues;
            internal NewGameLobby root;

            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }
    }
}
