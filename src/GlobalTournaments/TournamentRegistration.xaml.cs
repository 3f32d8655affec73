/*
 * Shows a tournament registration popup where the player pays by cash, tourney chips, VIP points
 * or a ticket, then sends a tab-separated REGISTERPLAYER command through the app's socket client.
 * OnAppearing copies the caller's tournamentInfo into the bound TournamentViewModel, starts the
 * registration-status and ticket lookups without awaiting them, and enables the payment buttons
 * the player can afford. Each method is a pair of buttons whose opacities swap to mark the chosen
 * one. The initial setup and SetTab set these marks, and OnOK reads them back through
 * CheckRegistrationType before building the command. Close, cancel, deposit, back and a sent
 * registration each raise TournyRegisterCommand.
 */
using VelbeTo.Models;
using VelbeTo.UtilityClasses;
using VelbeTo.ViewModels.Tournament;
using VelbeTo.Views.Cashier;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentRegistration : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// View model bound to the page. It holds the ticket list, the player's registration status
        /// and the TicketName and RegisterTicketNote texts the page displays.
        /// </summary>
        TournamentViewModel tvm;
        /// <summary>
        /// Must be assigned before the popup appears. Otherwise OnAppearing throws on its first
        /// read, the exception is logged, and the page is left unfilled.
        /// </summary>
        public TournamentInfo tournamentInfo;
        /// <summary>
        /// One of "R", "TC", "VP" or "TK". SetTab and CheckRegistrationType write it, and OnOK
        /// reads it.
        /// </summary>
        private string RegistrationType;
        /// <summary> To check the page is open/close </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Only GetTourTicketList sets this to true, when the first ticket number is non-null.
        /// Nothing here resets it, so it stays true for the life of this page instance.
        /// </summary>
        private bool IsTicketExists = false;
        /// <summary>
        /// Raised on close, cancel, deposit, back and successful send, so the opener can react to
        /// the popup ending.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;

        public TournamentRegistration()
        {
            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against tvm as soon as the page is built.
            tvm = new TournamentViewModel(0);
            BindingContext = tvm;

            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                tvm.GenericTicket = tournamentInfo.GenericTicket;
                tvm.SpecificTicket = tournamentInfo.SpecificTicket;
                // A non-numeric Tournamentid throws here, and everything after it in this block is
                // skipped.
                tvm.TourID = Convert.ToInt32(tournamentInfo.Tournamentid);
                tvm.BuyIn = tournamentInfo.BuyIn;
                tvm.TourneyChips = tournamentInfo.TourneyChips;
                tvm.VipPoints = tournamentInfo.VipPoints;
                tvm.IsFreeRoll = tournamentInfo.IsFreeRoll;

                tvm.RegisterTicketNote = "";
                // Not awaited. OnOK later reads tvm.playerRegStatus, which this request fills.
                GetTourRegStatus(tvm.TourID);

                // GetTourTicketList runs after this and is not awaited. SetRegistrationList
                // therefore sees IsTicketExists as it stood before the ticket request returns, and
                // GetTourTicketList may overwrite the ticket texts afterwards.
                SetRegistrationList();
                if (tournamentInfo.AcceptTicket == "Y")
                    GetTourTicketList();
                else
                    tvm.TicketName = "No Ticket Found";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnAppearing " + ex.Message);
            }
        }
        /// <summary>
        /// async void, so callers carry on at the first await. Failures of the status request are
        /// caught and logged here, never thrown to OnAppearing.
        /// </summary>
        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                await tvm.GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourRegStatus " + ex.Message);
            }
        }
        public async void GetTourTicketList()
        {
            try
            {
                // The fetched list is stored on the view model, because OnTapSelectTicket checks
                // it for null before opening the picker.
                tvm.tourTickets = await tvm.TourTicketList();

                if (tvm.tourTickets != null)
                {
                    // The picker shows only the ticket numbers. An empty or null list leaves
                    // IsTicketExists false and falls through to the "No Ticket Found" texts.
                    List<string> ticket = tvm.tourTickets.Select(x => x.TicketNo).ToList();
                    if (ticket.Count > 0)
                    {
                        TicketPicker.ItemsSource = ticket;
                        tvm.TicketName = ticket[0];
                        if (tvm.TicketName != null)
                        {
                            IsTicketExists = true;
                            // A found ticket marks the ticket button as chosen. This replaces
                            // whatever method SetRegistrationList marked.
                            SetTab("TICKETS");
                        }
                    }
                }
                if (!IsTicketExists)
                {
                    tvm.TicketName = "No Ticket Found";
                    tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourTicketList " + ex.Message);
            }
        }
        /// <summary>
        /// Enables only the methods the tournament allows and the player can afford. In a free roll
        /// the allowed methods are also marked, while in a paid event only cash is marked.
        /// </summary>
        private void SetRegistrationList()
        {
            try
            {
                if (tournamentInfo.BuyIn == "FREEROLL")
                {
                    tournamentInfo.BuyIn = "FREEROLL";
                }
                else
                {
                    // BuyIn is "a-b" and the fee is the sum of both parts, e.g. "10-1" gives 11. A
                    // BuyIn without '-' throws here, and none of the button setup below runs.
                    tvm.TourFeeTotal = Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToDouble(tournamentInfo.BuyIn.Split('-')[1]);
                }
                // Free roll: every allowed method gets its "2" button shown. If several are
                // marked, CheckRegistrationType picks the first in its order.
                if (tvm.IsFreeRoll == "Y")
                {
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        // Btn1 hidden and Btn2 shown is the "marked" state that
                        // CheckRegistrationType tests.
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;

                        // The ticket picker trigger, its label and the sort icon appear only for
                        // tournaments that accept tickets.
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                    // In a free roll cash is shown unmarked, though its buttons are not enabled in
                    // this branch.
                    PayCashBtn1.Opacity = 1;
                    PayCashBtn2.Opacity = 0;
                }
                else
                {
                    // Paid event: tourney chips and VIP points become tappable but are not marked
                    // until the player taps them.
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    // Cash is enabled and pre-marked only when PlayerChip covers the full fee,
                    // e.g. a balance of 11 against "10-1".
                    if (App.objMainUserViewModel.PlayerChip >= tvm.TourFeeTotal)
                    {
                        PayCashBtn1.IsEnabled = true;
                        PayCashBtn2.IsEnabled = true;
                        LblPayCash.IsEnabled = true;
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        LblPayCash.TextColor = Color.White;
                        tvm.RegisterTicketNote = "Do you wish to pay $" + tournamentInfo.BuyIn + " for this event?";
                    }
                    else
                    {
                        tvm.RegisterTicketNote = "Not enough balance to register.";
                    }
                    // This can overwrite the cash note above with the no-ticket note, even when
                    // cash is affordable.
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;

                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetRegistrationList " + ex.Message);
            }
        }
        /// <summary>
        /// These four handlers forward to SetTab, which marks the tapped method and sets the
        /// matching prompt.
        /// </summary>
        public void OnPayCash(object sender, EventArgs args)
        {
            try
            {
                SetTab("CASH");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayCash " + ex.Message);
            }
        }
        public void OnPayTourneyChips(object sender, EventArgs args)
        {
            try
            {
                SetTab("TOURNEYCHIPS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayTourneyChips " + ex.Message);
            }
        }
        public void OnPayVIPPoints(object sender, EventArgs args)
        {
            try
            {
                SetTab("VIPPOINTS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayVIPPoints " + ex.Message);
            }
        }
        public void OnUseTickets(object sender, EventArgs args)
        {
            try
            {
                SetTab("TICKETS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnUseTickets " + ex.Message);
            }
        }
        /// <summary>
        /// The picker opens only once a ticket list has been fetched. A null list leaves the tap
        /// with no effect.
        /// </summary>
        public void OnTapSelectTicket(object sender, EventArgs args)
        {
            try
            {
                if (tvm.tourTickets != null)
                {
                    TicketPicker.Focus();
                    TicketPicker.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnTapSelectTicket " + ex.Message);
            }
        }
        /// <summary>
        /// Marks one method by showing its Btn2 and showing Btn1 for the other three. It also
        /// records RegistrationType and sets the prompt. An unknown value matches no case and
        /// changes nothing.
        /// </summary>
        private void SetTab(string RegisterOn)
        {
            try
            {
                switch (RegisterOn)
                {
                    case "CASH":
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        RegistrationType = "R";
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                        break;
                    case "TOURNEYCHIPS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        RegistrationType = "TC";
                        tvm.RegisterTicketNote = "Do you wish to pay by Tournament chips " + tournamentInfo.TourneyChips.ToString() + " for this event?";
                        break;
                    case "VIPPOINTS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        RegistrationType = "VP";
                        tvm.RegisterTicketNote = "Do you wish to pay by VIP Points " + tournamentInfo.VipPoints.ToString() + " for this event?";
                        break;
                    case "TICKETS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        RegistrationType = "TK";
                        // Without a ticket, the earlier "no ticket" note stays in place.
                        if (IsTicketExists)
                        {
                            tvm.RegisterTicketNote = "Congratulations!!! You already have a ticket for this tournament.";
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetTab " + ex.Message);
            }
        }
        /// <summary>
        /// Raises the event before closing the popup.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            TournyRegisterCommand?.Invoke();
            ClosePopup();
        }
        /// <summary>
        /// A "2" button at opacity 1 marks the chosen method. The checks run cash, tourney chips,
        /// VIP points, then ticket, so when several are marked the first one wins. If none is
        /// marked, RegistrationType keeps its previous value.
        /// </summary>
        public void CheckRegistrationType()
        {
            //Cash
            if (PayCashBtn2.Opacity == 1)
                RegistrationType = "R";
            //Tourney chips
            else if (TourneyChipsBtn2.Opacity == 1)
                RegistrationType = "TC";
            //vip points
            else if (VIPPointsBtn2.Opacity == 1)
                RegistrationType = "VP";
            //Ticket
            else if (UseTicketsBtn2.Opacity == 1)
                RegistrationType = "TK";
        }
        private void OnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The marks on the buttons take precedence over the value SetTab stored.
                CheckRegistrationType();
                // A free roll is entered free unless the player chose to use a ticket.
                tvm.WithOutTicket = RegistrationType == "TK" ? "false" : "true";

                // Any REGALWD other than "Y" is treated as already registered.
                if (tvm.playerRegStatus.REGALWD == "Y")
                {
                    string RegisterPlayerdata = string.Empty;
                    //Normal freeroll and without ticket registration 
                    if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) == 0 && tvm.WithOutTicket == "true")
                    {
                        // Tab-separated fields: command, tournament id, user email, ticket field,
                        // "R", IP address, method code, device, newline-terminated.
                        RegisterPlayerdata = $"REGISTERPLAYER\t{ tvm.TourID }\t{ App.objMainUserViewModel.UserEmail }\tFREEROLLTICKET\tR\t{ ModCommon.MyIPAddress }\tO\t{ ModCommon.CurrentDevice }\n";
                    }
                    //Paid Registration
                    else if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) >= 0 && RegistrationType == "R")
                    {
                        // Each balance check compares against MinLimit, not TourFeeTotal. If the
                        // check fails, RegisterPlayerdata stays empty and the toasts below explain
                        // why.
                        if (App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                            RegisterPlayerdata = $"REGISTERPLAYER\t{ tvm.TourID }\t{ App.objMainUserViewModel.UserEmail }\t\tR\t{ ModCommon.MyIPAddress }\tRM\t{ ModCommon.CurrentDevice }\n";
                    }
                    //Registration by Tourney chips
                    else if (RegistrationType == "TC")
                    {
                        if (App.objMainUserViewModel.PlayerTourneyChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                            RegisterPlayerdata = $"REGISTERPLAYER\t{ tvm.TourID }\t{ App.objMainUserViewModel.UserEmail }\t\tR\t{ ModCommon.MyIPAddress }\tTC\t{ ModCommon.CurrentDevice }\n";
                    }
                    //Registration by VIP POints
                    else if (RegistrationType == "VP")
                    {
                        if (App.objMainUserViewModel.VIPChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                            RegisterPlayerdata = $"REGISTERPLAYER\t{ tvm.TourID }\t{ App.objMainUserViewModel.UserEmail }\t\tR\t{ ModCommon.MyIPAddress }\tVP\t{ ModCommon.CurrentDevice }\n";
                    }
                    //Registration by Ticket
                    else if (RegistrationType == "TK" && tvm.TicketName != "Select Ticket" && tvm.TicketName != "No Ticket Found" && !string.IsNullOrEmpty(tvm.TicketName))
                    {
                        // The ticket number is the text before the first '|', trimmed. For
                        // example, "T100 | Daily" gives "T100", and a name without '|' is used
                        // whole.
                        string TicketNo = tvm.TicketName.Split('|')[0].ToString().Trim();
                        RegisterPlayerdata = $"REGISTERPLAYER\t{ tvm.TourID }\t{ App.objMainUserViewModel.UserEmail }\t{ TicketNo }\tR\t{ ModCommon.MyIPAddress }\tTK\t{ ModCommon.CurrentDevice }\n";
                    }

                    if (!string.IsNullOrWhiteSpace(RegisterPlayerdata))
                    {
                        // With no SendCommand nothing is sent and the popup stays open with no
                        // message.
                        if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(RegisterPlayerdata);
                            // A CREDITINFO request is sent straight after the registration
                            // command.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format($"CREDITINFO\n"));
                            TournyRegisterCommand?.Invoke();
                            ClosePopup();
                        }
                    }
                    else if (RegistrationType == "TK" && (string.IsNullOrEmpty(tvm.TicketName) || tvm.TicketName == "Select Ticket" || tvm.TicketName == "No Ticket Found"))
                    {
                        CustomToast.ShortMessage("You don't have any ticket for this tournament");
                    }
                    else if (RegistrationType == "TC" && App.objMainUserViewModel.PlayerTourneyChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage("Not enough tourney chips to register");
                    }
                    else if (RegistrationType == "VP" && App.objMainUserViewModel.VIPChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage("Not enough VIP points to register");
                    }
                    else
                    {
                        CustomToast.ShortMessage("Not Enough Balance to register");
                    }
                }
                else
                {
                    CustomToast.ShortMessage("You are already Registered for this tournament");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnOK " + ex.Message);
            }
        }
        private void OnBtnCancel(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Cancel behaves like close: it notifies the opener, then pops the popup.
                TournyRegisterCommand?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnCancel " + ex.Message);
            }
        }
        private void OnBtnDepositClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Pushing the cashier page is posted to the main thread, and the popup close and
                // event below are issued without waiting for it.
                Device.BeginInvokeOnMainThread(() => {
                    try
                    {
                        // To open a single instance throughout the APP
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            // Set before the push so the cashier page opens with its back button
                            // visible.
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
                ClosePopup();
                TournyRegisterCommand?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnDeposit " + ex.Message);
            }
        }

        /// <summary>
        /// A SelectedIndex of -1, as when the selection is cleared, is ignored. A real pick copies
        /// the ticket text and hides the picker again.
        /// </summary>
        private void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (TicketPicker.SelectedIndex >= 0)
                {
                    tvm.TicketName = TicketPicker.Items[TicketPicker.SelectedIndex];
                    TicketPicker.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration TicketPicker_SelectedIndexChanged " + ex.Message);
            }
        }
        /// <summary>
        /// Pops whichever popup is on top of the stack, with animation, and only if the stack is
        /// not empty. Callers do not wait for it.
        /// </summary>
        public async void ClosePopup()
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
        /// <summary>
        /// Notifies the opener. Returning false leaves the back press to the default handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared here so the flag reports the popup as closed once it is no longer shown.
            IsPageOpen = false;
        }
    }
}
