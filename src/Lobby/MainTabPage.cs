/*
 * Builds a two-tab page with the lobby first and the multi-table view second. Both share a table
 * object kept in ModCommon. A "ShowTableGameTable" message carrying a bool picks the tab, and back
 * presses go to the visible tab.
 */
using VelbeTo.UtilityClasses;
using VelbeTo.Views.GameTables;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VelbeTo.Views.Lobby
{
	public class MainTabPage : TabbedPage
	{
		public MainTabPage()
		{
			// Stored before the table page is built, which receives this same instance.
			ModCommon.ImplemultiTable = new ObjInvokeGameTable();
			Children.Add(new MainLobby());
			Children.Add(new MultiGameTable(ModCommon.ImplemultiTable));
			CurrentPage = Children[0];
			MessagingCenter.Subscribe<App, bool>(Application.Current as App, "ShowTableGameTable", (sender, TableInfo) =>
			{
				OpenTableFromActive(TableInfo);
			});
		}

		/// <summary>Back is handled by the page the tabs show.</summary>
		protected override bool OnBackButtonPressed()
		{
			return CurrentPage.SendBackButtonPressed();
		}

		/// <summary>
		/// True selects the table tab at index 1, false the lobby at index 0.
		/// </summary>
		private void OpenTableFromActive(bool isGameTable)
		{
			try
			{
				if (isGameTable)
				{
					CurrentPage = Children[1];
				}
				else
				{
					CurrentPage = Children[0];
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error MainLobby-OpenTableFromActive " + ex.Message);
			}
		}
	}
}
