/*
 * Gives the hand-history popup a factory for action-list rows and declares the data types for a
 * hand's history. The factory passes the page itself to an ActionTemplateLoader as its
 * parentValues, then calls LoadDataTemplate. A HandHistoryDetails holds one HandLevelDetails list
 * of HandHDetails entries, and each entry carries its own list of HandPlayerDetails rows.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;

namespace VelbeTo.Views.CocossharpGameTable.POPUPPAGES
{
	public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
	{
		/// <summary>A round's list of actions: one row per player's action, built by RoundActions.ActionTemplateLoader.</summary>
		private object CreateGameActionCell() => new RoundActions.ActionTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate();

		private sealed partial class RoundActions
		{
			internal sealed partial class ActionTemplateLoader
			{
				/// <summary>Where the row's converters are looked up, before the application's resources.</summary>
				internal object[] parentValues;
			}
		}
	}
	public class HandHistoryDetails
	{
		public HandLevelDetails ObjGamestatus { get; set; }
	}

	/// <summary>
	/// Adds no members of its own; it is a List of HandHDetails under a distinct type name.
	/// </summary>
	public class HandLevelDetails : List<HandHDetails>
	{

	}

	public class HandHDetails
	{
		public string GameStatus { get; set; }
		public string ActionValues { get; set; }
		public double ActionAmount { get; set; }
        /// <summary>
        /// Kept as a string, so any parsing or ordering by date is left to the code that reads it.
        /// </summary>
        public string TransDate { get; set; }
		/// <summary>
		/// Each player row has its own ActionAmount, separate from the entry-level ActionAmount
		/// above.
		/// </summary>
		public List<HandPlayerDetails> GHH { get; set; }
	}

	public class HandPlayerDetails
	{
		public string Userid { get; set; }
		public string Nickname { get; set; }
		public string PlayerPosition { get; set; }
		public double PlayerCurrentCredit { get; set; }
		public string ActionType { get; set;}
		public double ActionAmount { get; set; }
	}
}
