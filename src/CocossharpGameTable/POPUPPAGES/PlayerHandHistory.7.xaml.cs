using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.Services;
using Plugin.Multilingual;
using VelbeTo.Resx;
using VelbeTo.CustomControls;
using System.Net.Http;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp;
using CardsLibrary.Helper;
using Newtonsoft.Json;
using ModernHttpClient;
namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        HttpClient client;
        public PlayerHandHistory()
        {
            // Builds the layout from the compiled XAML markup; elements named in that markup stay
            // null until this call has run.
            InitializeComponent();
        }
    }
}
