/*
 * Shows the game types returned by a server call as a list of text cells. A tap hides the view and
 * passes the tapped GameType to OnSelectGameType subscribers. The list stays empty until
 * Initialize fills it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using VelbeTo.Splashpage.Classes;
using VelbeTo.UtilityClasses;
using VelbeTo.WebCall;
using Xamarin.Forms;

namespace VelbeTo.Views.Menu
{
    public delegate void SelectGameTypeDelegate(GameType SelectedGameType);

    /// <summary>The room's games as a list to pick one from; the pick is raised and the list closes.</summary>
    public class GameTypeList : ContentView
    {
        readonly ListView list = new ListView { BackgroundColor = Color.FromHex("#212029"), SeparatorColor = Color.FromHex("#303030") };

        public event SelectGameTypeDelegate OnSelectGameType;

        public GameTypeList()
        {
            list.ItemTemplate = new DataTemplate(() =>
            {
                TextCell cell = new TextCell { TextColor = Color.White };
                cell.SetBinding(TextCell.TextProperty, nameof(GameType.GameName));
                return cell;
            });
            list.ItemTapped += (sender, e) =>
            {
                // The view is hidden before the event, so a handler may show it again.
                IsVisible = false;
                OnSelectGameType?.Invoke((GameType)e.Item);
            };
            Content = list;
        }

        /// <summary>Loads the games the caller ("VisualizerFilters") offers.</summary>
        public async void Initialize(string CallFrom)
        {
            try
            {
                // Each call replaces the whole list. A failed call or unreadable JSON is logged,
                // and the earlier items stay. Callers cannot await this async void method.
                list.ItemsSource = JsonConvert.DeserializeObject<List<GameType>>(await WebServiceCall.GetDataFromAPI("GetGameTypes", new { CallFrom }));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTypeList-Initialize " + ex.Message);
            }
        }
    }
}
