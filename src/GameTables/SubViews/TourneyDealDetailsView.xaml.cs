/*
 * Shows a tournament deal popup with a countdown. LoadTourneyDealInfo parses a '|'-separated deal
 * string into list rows, marking the signed-in user's row, and starts a one-second timer from
 * PopupTime minus ElapsedTime. UpdateTime takes one second off the shared timeLeft on each tick
 * and closes the popup when minutes and seconds reach zero. Accept raises PopupCommand with
 * ICMACCEPT, while reject and the close button raise ICMDECLINED. Each then calls ClosePopup,
 * which hides the view and stops and drops the timer, so the next load builds a new one.
 */
using System;
using System.Collections.ObjectModel;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.CocossharpGameTable.POPUPPAGES;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyDealDetailsView : ContentView
    {
        /// <summary>
        /// Carries a one-element string array naming the user's choice; the ?.Invoke calls skip it
        /// when nothing is subscribed.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// Bound countdown text: the first value set by a load reads "N sec", and later ticks write
        /// "mm:ss sec".
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create("TimerCount", typeof(string), typeof(TourneyDealDetailsView), "0", BindingMode.OneWay);
        public string TimerCount
        {
            get {return (string)GetValue(TimerCountProperty);}
            set {  SetValue(TimerCountProperty, value); }
        }
        public static readonly BindableProperty ReadyToDealProperty = BindableProperty.Create("ReadyToDeal", typeof(string), typeof(TourneyDealDetailsView), "0", BindingMode.OneWay);
        public string ReadyToDeal
        {
            get { return (string)GetValue(ReadyToDealProperty); }
            set { SetValue(ReadyToDealProperty, value); }
        }

        /// <summary>
        /// Reused across loads: cleared at the start of each load and then set as the list's
        /// ItemsSource.
        /// </summary>
        ObservableCollection<DealDataClass> TourneyDealPlayerlist = new ObservableCollection<DealDataClass>();
        /// <summary>
        /// Shared between the load and the timer ticks; both change it only inside main-thread
        /// callbacks.
        /// </summary>
        TimeSpan timeLeft = new TimeSpan();
        /// <summary>
        /// ClosePopup sets this to null, and LoadTourneyDealInfo recreates it when it finds null.
        /// </summary>
        System.Timers.Timer DealPopupOpenTimer = new System.Timers.Timer();
        public TourneyDealDetailsView()
        {
            // Making the view its own binding context lets the XAML bindings read TimerCount from
            // this instance.
            this.BindingContext = this;
            InitializeComponent();
        }

        public void LoadTourneyDealInfo(string DealData, int PopupTime, int ElapsedTime)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    TourneyDealPlayerlist.Clear();
                    // An empty string leaves the list cleared and skips the ItemsSource
                    // assignment; a null string passes this check, throws on Split, and the catch
                    // logs it.
                    if (DealData != "")
                    {
                        string[] DealDataList = DealData.Split(new char[] { '|' });

                        if (DealDataList != null && DealDataList.Length > 0)
                        {
                            for (int i = 0; i < DealDataList.Length; i++)
                            {
                                // Each entry is "serial]player-payout": piece 0 is the serial
                                // number, piece 1 the player, piece 2 the payout after the last
                                // '-', so a '-' in the name stays in the name. An entry without
                                // ']' or '-' throws, and the catch below ends the load with only
                                // the rows added so far.
                                string[] MyDealData = DealDataList[i].Split(new char[] { ']' }, 2);
                                // For "3]bob-ann-120", piece 1 is "bob-ann-120" and the last '-'
                                // sits at index 7, which gives the name "bob-ann" and the payout
                                // "120".
                                int iPayoutAt = MyDealData[1].LastIndexOf('-');
                                MyDealData = new string[] { MyDealData[0], MyDealData[1].Substring(0, iPayoutAt), MyDealData[1].Substring(iPayoutAt + 1) };
                                // The row is yellow only when the trimmed name exactly matches the
                                // user's email, including case, and white otherwise.
                                string PlayerColor = MyDealData[1].Trim() == App.objMainUserViewModel.UserEmail ? "#FFFF00" : "#FFFFFF";
                                
                                TourneyDealPlayerlist.Add(new DealDataClass
                                {
                                    PlayerSrNo = MyDealData[0].Trim(),
                                    PlayerName = MyDealData[1].Trim(),
                                    PlayerPayout = MyDealData[2].Trim(),
                                    PlayerColor = PlayerColor
                                });
                            }
                        }
                        TourneyDealPlayerList.ItemsSource = TourneyDealPlayerlist;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 1]" + ex.Message.ToString() + ex.StackTrace);
                }

                // Kept as a separate try, so the countdown still starts when the deal string
                // failed to parse.
                try
                {
                    // For example, PopupTime 30 and ElapsedTime 12 give 18, shown as "18 sec".
                    int iTimeLeft = PopupTime - ElapsedTime;
                    if (DealPopupOpenTimer == null)
                    {
                        DealPopupOpenTimer = new System.Timers.Timer();
                    }
                    TimerCount = string.Format("{0} sec", iTimeLeft);

                    timeLeft = TimeSpan.FromSeconds(iTimeLeft);
                    // The round trip through hh:mm:ss text keeps only hours, minutes and seconds,
                    // so whole days are dropped; 90000 seconds comes back as one hour.
                    String timeLeftText = timeLeft.ToString(@"hh\:mm\:ss");
                    timeLeft = TimeSpan.ParseExact(timeLeftText, @"hh\:mm\:ss", System.Globalization.CultureInfo.InvariantCulture);


                    DealPopupOpenTimer.Interval = 1000;
                    // Removing the handler before adding it keeps a single subscription when the
                    // same timer is loaded again, so each tick subtracts only one second.
                    DealPopupOpenTimer.Elapsed -= UpdateTime;
                    DealPopupOpenTimer.Elapsed += UpdateTime;
                    DealPopupOpenTimer.Start();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 2]" + ex.Message.ToString() + ex.StackTrace);
                }
            });
        }

        private void UpdateTime(object sender, EventArgs e)
        {
            // Elapsed comes on a pool thread, so the countdown is updated on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    timeLeft = timeLeft.Subtract(TimeSpan.FromSeconds(1));
                    // After the first tick the text changes format, so 18 seconds becomes "00:17
                    // sec".
                    TimerCount = timeLeft.ToString(@"mm\:ss") + " sec";

                    // The check ignores hours, so it fires whenever both the minutes and the
                    // seconds parts are zero.
                    if (timeLeft.Minutes == 0 && timeLeft.Seconds == 0)
                    {
                        ClosePopup();
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo-UpdateTime " + ex.Message.ToString());
                }
            });
        }

        private void OnBtnAccept(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "ICMACCEPT" });
                // Closing goes through the posted ClosePopup, so the view hides after this handler
                // returns.
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnAccept " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnBtnReject(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnReject " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        
        public void ClosePopup()
        {
            try
            {
                // Posting to the main thread lets the timer callback and the button handlers call
                // this from any thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsVisible = false;
                        if (DealPopupOpenTimer != null)
                        {
                            DealPopupOpenTimer.Stop();
                        }
                        // Dropping the stopped timer makes the next LoadTourneyDealInfo create a
                        // fresh one with its own Elapsed subscription.
                        DealPopupOpenTimer = null;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup INNER " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
