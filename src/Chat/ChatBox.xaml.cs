/*
 * Code-behind for a chat popup page that shows two lists bound to one MainChatViewModel: player
 * chat in vm.Messages and a combined log in vm.AdminMessages. Incoming chat arrives through
 * ReceiveChat and game text through AddMessagesToChat. Both build an AdminMessage and raise
 * ChatMsgUpdate, which the constructor wires to ChatBox_ChatMsgUpdate, so the log is appended and
 * trimmed in one place. Outgoing text leaves through OnMessageSend as a SENDCHAT command raised on
 * ChatCommand. Two tab buttons swap which list is visible, and on Android each collection change
 * scrolls its list to the newest item.
 */
using VelbeTo.UtilityClasses;
using VelbeTo.Models;
using VelbeTo.ViewModels.Chat;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.NativeControls;
using Rg.Plugins.Popup.Pages;

namespace VelbeTo.Views.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBox : PopupPage, IDisposable
    {
        public bool IsPageOpen = false;
        private double MaxScreenHeight;
        /// <summary>
        /// Cap on vm.AdminMessages, set only on Android in the constructor; elsewhere it stays 0
        /// and ChatBox_ChatMsgUpdate skips trimming.
        /// </summary>
        private int MaxMsgCount;
        /// <summary>
        /// Set by the first Dispose(bool) call so later calls return at once.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Bound as the page's BindingContext; all list and entry state lives here.
        /// </summary>
        MainChatViewModel vm = new MainChatViewModel();
        private string outgoingText = string.Empty;
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        public ChatBox()
        {
            // Font size and colour are copied onto the view model before it becomes the
            // BindingContext, so the first binding pass already sees them.
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.PlayerChatColor = SettingsImplementationChanges.PColor;
            BindingContext = vm;
            // Subscribed before InitializeComponent, so messages raised while the page is still
            // loading already reach vm.AdminMessages.
            ChatMsgUpdate += ChatBox_ChatMsgUpdate;
            InitializeComponent();
            if (Device.RuntimePlatform == Device.Android)
            {
                // Any change, including the oldest-item removal done by trimming, posts a scroll
                // to the last item on the main thread; failures are only logged.
                vm.Messages.CollectionChanged += (sender, e) => {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            var item = vm.Messages.LastOrDefault();
                            MessagesListView.ScrollTo(item, ScrollToPosition.End, false);
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error Messages CollectionChanged " + ex.Message + ex.StackTrace);
                        }
                    });
                };
                vm.AdminMessages.CollectionChanged += (s, e) => {
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                var item = vm.AdminMessages.LastOrDefault();
                                AdminChatListView.ScrollTo(item, ScrollToPosition.End, false);
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error ChatBox CollectionChanged " + ex.Message + ex.StackTrace);
                            }
                        });
                    }
                };
                // Worked example: a computed height of 800 gives 800 / 20 = 40 rows, doubled to
                // MaxMsgCount = 80.
                MaxScreenHeight = App.DisplayScreenHeight / App.DSF;
                MaxMsgCount = ((int)MaxScreenHeight / 20) * 2;
            }
        }
        /// <summary>
        /// Adds the message to the log, then removes at most one item from the front. This keeps
        /// the count at MaxMsgCount only as long as every add passes through here one at a time.
        /// </summary>
        private Task ChatBox_ChatMsgUpdate(AdminMessage aMessage)
        {
            try
            {
                vm.AdminMessages.Add(aMessage);
                try
                {
                    if (MaxMsgCount > 0 && vm.AdminMessages.Count > MaxMsgCount)
                    {
                        vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate[INNER] " + ex.Message + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate " + ex.Message + ex.StackTrace);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Each time the popup appears, it returns to the player tab if the dealer tab was showing,
        /// then scrolls both lists to their last item.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                        // The tab images' opacity doubles as the record of which tab is active; an
                        // opacity of 1 marks the selected one.
                        if (ImgDealerChatTabBG.Opacity == 1)
                        {
                                ImgPlayerChatTabBG.Opacity = 1;
                                ImgDealerChatTabBG.Opacity = 0;

                                MessagesListView.IsVisible = true;
                                AdminChatListView.IsVisible = false;
                        }
                        if (vm.Messages.Count > 0)
                        {
                            var item = vm.Messages[vm.Messages.Count - 1];
                            MessagesListView.ScrollTo(item, ScrollToPosition.End, false);
                        }
                        if (vm.AdminMessages.Count > 0)
                        {
                            var item = vm.AdminMessages[vm.AdminMessages.Count - 1];
                            AdminChatListView.ScrollTo(item, ScrollToPosition.End, false);
                        }
                }
                catch(Exception e)
                {
                    ModCommon.TraceLog("Error Chatbox OnAppearing " + e.Message + e.StackTrace);
                }
            });
        }

        /// <summary>
        /// Sends the trimmed entry text as {"SENDCHAT", text} to ChatCommand subscribers, then
        /// clears the entry whether or not anything was sent.
        /// </summary>
        public void OnMessageSend(object sender, EventArgs args)
        {
            try
            {
                if (!string.IsNullOrEmpty(vm.OutGoingText.ToString().Trim()))
                {
                    if (vm.OutGoingText.Contains("\n"))
                    {
                        // Line breaks are replaced by the two characters "//n", so the text goes
                        // out on one line; for example "hi\nthere" becomes "hi//nthere".
                        vm.OutGoingText = vm.OutGoingText.Replace("\n", "//n");
                    }
                    string[] command = { "SENDCHAT", vm.OutGoingText.ToString().Trim() };
                    ChatCommand?.Invoke(command);
                }
                vm.OutGoingText = string.Empty;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMessageSend " + ex.Message + ex.StackTrace);
            }

        }

        public event ChatAddDelegate ChatMsgUpdate;
        public event ChatCommandDelegate ChatCommand;

        /// <summary>
        /// Expects cmdArray as [sender, text, avatar]. A shorter array throws inside the object
        /// initializer before anything is added, and the catch only logs it.
        /// </summary>
        public void ReceiveChat(string[] cmdArray)
        {
            try
            {
                bool isIncoming = false;
                string time = "";
                // A message from the signed-in user is marked as not incoming and stamped only
                // with the time. Others get the time followed by three spaces and the sender, for
                // example "14:05   sender".
                if ((App.objMainUserViewModel.UserEmail == cmdArray[0].ToString().Trim()))
                {
                    isIncoming = false;
                    time = String.Format("{0:HH:mm}", DateTime.Now);
                }
                else
                {
                    isIncoming = true;
                    time = String.Format("{0:HH:mm}" + "   " + "{1}", DateTime.Now, cmdArray[0].Trim());
                }
                var message = new Message()
                {
                    Text = cmdArray[1].ToString(),
                    IsIncoming = isIncoming,
                    TimeNPlayerName = time,
                    PlayerAvatar = cmdArray[2],
                    ChatFontSize = SettingsImplementationChanges.ChatFontSize,
                    PlayerChatColor = SettingsImplementationChanges.PColor
                    
                };
                vm.Messages.Add(message);
                // Every player chat line is also copied into the log as "sender : text", so the
                // dealer tab shows player chat mixed with game messages.
                var adminMessage = new AdminMessage
                {

                    TimeNPlayerName = cmdArray[0].Trim(),
                    Text = cmdArray[0].Trim() + " : " + cmdArray[1].ToString(),
                    IsAdminMessage = false,
                    MessageColor = SettingsImplementationChanges.PColor,
                    AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize
                };
                ChatMsgUpdate?.Invoke(adminMessage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-ReceiveChat " + ex.Message);
            }
        }
        /// <summary>
        /// Routes a game message into the log, picking its colour from case-sensitive substring
        /// checks in a fixed order.
        /// </summary>
        public void AddMessagesToChat(string message)
        {
            try
            {
                AdminMessage adminMessage = new AdminMessage();
                // "Dealing" counts only without an asterisk; "Dealing * x" with no "shows" falls
                // through to the win test and, failing that, gets the player colour.
                if ((message.Contains("Dealing") && !message.Contains('*')) || message.Contains("shows"))
                {
                    adminMessage.MessageColor = SettingsImplementationChanges.DColor;
                }
                else if (message.Contains("win") || message.Contains("won"))
                {
                    adminMessage.MessageColor = SettingsImplementationChanges.WColor;
                }
                else
                {
                    adminMessage.MessageColor = SettingsImplementationChanges.PColor;
                }
                adminMessage.AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize;
                adminMessage.AdminText = message;
                adminMessage.Text = message;
                adminMessage.IsAdminMessage = true;
                ChatMsgUpdate?.Invoke(adminMessage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-AddMessagesToChat " + ex.Message);
            }
        }
        /// <summary>
        /// Same trimming rule as ChatBox_ChatMsgUpdate, but it derives the cap from the list's
        /// RowHeight. For example, 800 / 40 = 20 rows gives a cap of 40. A cap of zero or less
        /// removes nothing.
        /// </summary>
        private void RemoveExtraMessages()
        {
            try
            {
                int maxMsgCount = (int)(App.DisplayScreenHeight / App.DSF) / AdminChatListView.RowHeight;
                maxMsgCount = maxMsgCount * 2;
                if (maxMsgCount > 0 && vm.AdminMessages.Count > maxMsgCount)
                {
                    vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-RemoveExtraMessages " + ex.Message);
            }
        }

        /// <summary>
        /// Pops the top popup only when the stack is non-empty; the returned task is not awaited.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Shows player chat and hides the log; the opacity swap is the state OnAppearing reads
        /// back.
        /// </summary>
        private void PlayerChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgPlayerChatTabBG.Opacity = 1;
                ImgDealerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = true;
                AdminChatListView.IsVisible = false;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Mirror of PlayerChat_Clicked, showing the log and hiding player chat.
        /// </summary>
        private void AdminChat_Clicked(object sender, EventArgs e)
        {
            try
            {
                ImgDealerChatTabBG.Opacity = 1;
                ImgPlayerChatTabBG.Opacity = 0;
                MessagesListView.IsVisible = false;
                AdminChatListView.IsVisible = true;
            }
            catch (Exception)
            {
            }
        }

        private void TxtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Caps the entry at 65 characters by cutting the bound text. For example, pasting
                // 70 characters leaves the first 65.
                if ((e.NewTextValue != null) && e.NewTextValue.Length > 65)
                {
                    vm.OutGoingText = vm.OutGoingText.Remove(65);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatBox-TxtMessage_TextChanged " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled here, so the default handling
            // applies.
            return false;
        }


        /// <summary>
        /// Executes when the page is going away
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsPageOpen is public and is cleared here each time the page leaves view.
            IsPageOpen = false;
        }


        #region Dispose
        ~ChatBox()
        {
            // The finalizer routes through the public Dispose, so the disposed flag guards it like
            // any other call.
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is no longer run.
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposed == true) return;
            disposed = true;
        }
        #endregion
    }
}
