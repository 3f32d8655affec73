using VelbeTo.ModalPopups;
using VelbeTo.Models;
using VelbeTo.Services;
using VelbeTo.Services.IServices;
using VelbeTo.Services.Repository;
using VelbeTo.Services.Repository.IRepository;
using VelbeTo.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Lobby
{
    public partial class NewGameLobby : Xamarin.Forms.ContentPage, IDisposable
    {
    }
}
