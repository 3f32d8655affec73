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

    public class ObjInvokeGameTable
    {
        public event NotifyChildDelegate UpdateMultiTable;

        /// <summary>
        /// With no subscribers this does nothing.
        /// </summary>
        public void NotifyMultiGameTableControl(dynamic tableData)
        {
            if (UpdateMultiTable != null)
            {
                // The ?. reads the event once, so unsubscribing after the check cannot cause a
                // null call.
                this.UpdateMultiTable?.Invoke(tableData);
            }
        }
    }
}
