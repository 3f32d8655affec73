using System;
using System.CodeDom.Compiler;
using VelbeTo.NativeControls;
using VelbeTo.UtilityClasses;
using VelbeTo.Views.IPhone;
using VelbeTo.Views.Menu;
using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime()
		{
			this.LoadFromXaml(typeof(NewGameLobby));
			this.ContentPageLobby = this.FindByName<ContentPage>("ContentPageLobby");
			this.MainGrid = this.FindByName<Grid>("MainGrid");
			this.BackgroungBG = this.FindByName<Image>("BackgroungBG");
			this.CV_TopAdvertiseBanner = this.FindByName<WebView>("CV_TopAdvertiseBanner");
			this.GameMenuBG = this.FindByName<Image>("GameMenuBG");
			this.BtnAllGames = this.FindByName<Image>("BtnAllGames");
			this.BtnTexasGames = this.FindByName<Image>("BtnTexasGames");
			this.BtnPLOGames = this.FindByName<Image>("BtnPLOGames");
			this.Btn5CardsGames = this.FindByName<Image>("Btn5CardsGames");
			this.Btn6CardsGames = this.FindByName<Image>("Btn6CardsGames");
			this.Btn7CardsGames = this.FindByName<Image>("Btn7CardsGames");
			this.BtnFilterGames = this.FindByName<Image>("BtnFilterGames");
			this.GameTableList = this.FindByName<ListView>("GameTableList");
			this.GameTableList2 = this.FindByName<FlowListView>("GameTableList2");
			this.FrameTest = this.FindByName<BoxView>("FrameTest");
			this.lblGameLobbyNoDataFound = this.FindByName<Image>("lblGameLobbyNoDataFound");
			this.FilterOption = this.FindByName<MainLobbyFilters>("FilterOption");
			this.MenuOption = this.FindByName<MenuOption>("MenuOption");
			this.IPhoneMenuOption = this.FindByName<IPhoneMenuOption>("IPhoneMenuOption");
			this.ActPageLoder = this.FindByName<ActivityIndicator>("ActPageLoder");
			this.lblGeastureLable = this.FindByName<NativeLabel>("lblGeastureLable");
			this.IconSwipeDownGesture = this.FindByName<Image>("IconSwipeDownGesture");
		}

		private async void OpenTappedGameTable()
		{
			try
			{
				if (!ModCommon.IsGameTableOpen)
				{
					ModCommon.ImplemultiTable.NotifyMultiGameTableControl(this.ObjLobbyData);
					MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
				}
				this.vm.IsBusy = false;
				this.IsTapped = false;
			}
			catch (Exception ex)
			{
				this.IsTapped = false;
				this.vm.IsBusy = false;
				ModCommon.TraceLog("Error Lobby-GetProtectedCommand[INNER] " + ex.Message.ToString());
			}
		}

		private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				if (e.Item != null)
				{
					this.ObjLobbyData = e.Item;
					if (!this.IsTapped)
					{
						this.IsTapped = true;
						this.OnTapOpenGameTable();
					}
				}
			}
			catch (Exception ex)
			{
				this.IsTapped = false;
				ModCommon.TraceLog("Error NewGameLobby-Handle_ItemTapped " + ex.Message.ToString());
			}
		}
    }
}
