using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.WebCall;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Career
{
    /// <summary>
    /// The player's career: the sessions played in the game picked in the career menu, newest
    /// first, one row each through RowTemplate.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Career : ContentPage
    {
        // The career menu starts with Texas Hold'em picked.
        string gameType = "CashGameTexas";

        public Career()
        {
            InitializeComponent();
            CareerReportList.ItemTemplate = new DataTemplate(new RowTemplate { parentValues = new object[] { CareerReportList, this } }.LoadDataTemplate);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadSessions();
        }

        private void OnCareerMenuClicked(string GameType)
        {
            gameType = GameType;
            LoadSessions();
        }

        async void LoadSessions()
        {
            string requested = gameType;
            try
            {
                string json = await WebServiceCall.GetDataFromAPI("GetCareerReport", new { App.objMainUserViewModel.UserId, GameType = requested });
                // A later pick may have been answered first; only its sessions stay listed.
                if (requested == gameType)
                {
                    CareerReportList.ItemsSource = JsonConvert.DeserializeObject<List<CareerReport>>(json);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career LoadSessions " + ex.Message);
            }
        }

        private async void OnCareerNoticeClick(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new CareerNotice(), true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career OnCareerNoticeClick " + ex.Message);
            }
        }

        private sealed partial class RowTemplate
        {
            internal object[] parentValues;
        }
    }
}
