/*
 * Asks for a table's password in a popup before the lobby goes on. The constructor takes the
 * expected password from the lobby data and sets a new view model as the binding context. The OK
 * handler compares vm.Password with it, then closes the popup and raises ProtectedTableCommand
 * with true on a match. The close and cancel handlers close the popup and raise false. The eye
 * icons switch the entry between masked and visible text.
 */
namespace VelbeTo.Views.Lobby
{
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>Tells the lobby whether the table's password was given (true) or the panel was left (false).</summary>
    public delegate Task ProtectedTableCommandDelegate(bool IsPasswordOK);
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordProtectedPanel : global::Rg.Plugins.Popup.Pages.PopupPage
    {
        
        /// <summary>
        /// Raised with the ?. operator, so the panel still closes when nothing is subscribed.
        /// </summary>
        public event ProtectedTableCommandDelegate ProtectedTableCommand;
        
        /// <summary>
        /// OnBtnOK reads the typed password from vm.Password, not from the entry, and compares it
        /// with _Password.
        /// </summary>
        private VelbeTo.ViewModels.Lobby.GameLobbyViewModel vm = new VelbeTo.ViewModels.Lobby.GameLobbyViewModel();

        private string _Password;

        public PasswordProtectedPanel(object ObjLobbyData)
        {
            // The dynamic access is resolved at runtime, so lobby data of any type with a Password
            // member works. Data without one makes the constructor throw RuntimeBinderException.
            _Password = ((dynamic)ObjLobbyData).Password;
            this.BindingContext = vm;
            InitializeComponent();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The popup is popped only when the stack holds one, but the event fires either
                // way.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }

                ProtectedTableCommand?.Invoke(false);
            }
            catch (Exception)
            {
            }
        }

        private void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // A hidden EyeOn means the text is currently visible, so this branch masks it and
                // shows EyeOn.
                if(EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    Password.IsPassword = false;
                }
                // Moves the caret after the last character. The step is skipped on null text,
                // where Length would throw.
                if(Password.Text != null)
                {
                    Password.CursorPosition = Password.Text.Length;
                }
               
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error PasswordProtectedPanel OnTapPass" + ex.Message);
            }
        }

         async void OnBtnCanclePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
                ProtectedTableCommand?.Invoke(false);

            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnCanclePopup" + ex.Message);
            }
        }

         async void OnBtnOK(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // This is plain ordinal equality, so case and whitespace count: "abc" does not
                // match "abc ".
                if (vm.Password == _Password)
                {
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    }
                    ProtectedTableCommand?.Invoke(true);
                }
                else
                {
                    // Clears the typed value so the user must retype it. The popup stays open and
                    // no event is raised.
                    vm.Password = "";
                    UtilityClasses.CustomToast.ShortMessage("Invalid Password !!!");
                }

            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnOK" + ex.Message);
            }
        }

        protected override  bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so the popup can only be left
            // through the close, cancel or OK handlers.
            return true;
        }
	}
}
