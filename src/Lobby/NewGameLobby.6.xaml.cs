using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
    }
}
