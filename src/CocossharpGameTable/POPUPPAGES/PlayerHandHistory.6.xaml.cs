using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.ViewModels;
using static VelbeTo.Helpers.PokerHelperMethods;
using static VelbeTo.Constants.Enums;
using VelbeTo.Models;
using VelbeTo.Cards;
using static VelbeTo.Controls.UserCardsControl;
using VelbeTo.Controls;
using Xamarin.Essentials;
using VelbeTo.FirebaseEvents;
using VelbeTo.Services;
using static VelbeTo.Services.ApiServices;
using static VelbeTo.Constants.MethodEnums;
using VelbeTo.ExtensionsMethods;
using static VelbeTo.ExtensionsMethods.Converts;
using static VelbeTo.Services.HandEvaluator;
using static VelbeTo.Constants.RunTimeConstants;
using VelbeTo.Helpers;
using VelbeTo.Behaviors;
using VelbeTo.Views.BootStrapPopUps;
using u = VelbeTo.Views.CocossharpGameTable.UserViews;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>
        /// Takes no arguments and keeps no state, so any hand data shown must reach the popup after
        /// construction, through binding or members of the partial class defined elsewhere.
        /// </summary>
        public PlayerHandHistory ()
		{
			// Must run first in the constructor, because named XAML elements stay null until it
			// loads the compiled markup.
			InitializeComponent ();
		}
	}
}
