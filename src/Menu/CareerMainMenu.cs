/*
 * A side menu of poker game filters. Each option is drawn as two stacked images, a plain one and a
 * highlighted one, and opacity decides which shows. A click highlights the chosen option, resets
 * every other option to plain, and raises ClubItemClicked with a fixed name for that option. Two
 * section headers show and hide their option groups and swap arrow images. The view is its own
 * binding context, and its state lives only in the image opacities and section visibilities.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.Views.Menu
{
	/// <summary>The game a career filter option stands for, as its handler names it.</summary>
	public delegate void CareerMenuDelegate(string GameType);

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CareerMainMenu : ContentView
	{
		/// <summary>
		/// Raised on every option click, after the images are updated, with that option's fixed
		/// name. It fires again when the clicked option was already highlighted, so subscribers
		/// also see repeat selections.
		/// </summary>
		public event CareerMenuDelegate ClubItemClicked;

		public CareerMainMenu()
		{
			// InitializeComponent must run first: it creates the named elements (LobbyMenu,
			// GlobalMenu, the RB_ images) that the next lines and every handler use.
			InitializeComponent();

			// With the view as its own binding context, XAML bindings resolve against this class's
			// members.
			BindingContext = this;
			// Starts with the cash-game section open and the global section collapsed; the header
			// handlers toggle from this state.
			LobbyMenu.IsVisible = true;
			GlobalMenu.IsVisible = false;

		}

		void OnCashGameTexasClick(object sender, EventArgs args)
		{
			// An option is selected when its "1" image has opacity 1 and its plain image has
			// opacity 0. Exact comparison with 0 holds because this class only ever assigns 0 or
			// 1. When the option is already selected, the images are left alone but the event is
			// still raised.
			if(RB_TexasImageLB1.Opacity==0)
			{
				// Highlights Texas and sets all eleven other pairs back to plain, the same result
				// as Highlight(RB_TexasImageLB, RB_TexasImageLB1).
				RB_TexasImageLB1.Opacity = 1;
				RB_TexasImageLB.Opacity = 0;

				RB_OmahaImageLB.Opacity = 1;
				RB_OmahaImageLB1.Opacity = 0;
			
			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				
				RB_ORIT.Opacity = 1;
				RB_ORIT1.Opacity = 0;
				
				
				RB_O5Card.Opacity = 1;
				RB_O5Card1.Opacity = 0;	
				
			    RB_ORIT5Card.Opacity = 1;
				RB_ORIT5Card1.Opacity = 0;
				
				RB_O6Card.Opacity = 1;
				RB_O6Card1.Opacity = 0;	
				
			    RB_ORIT6Card.Opacity = 1;
				RB_ORIT6Card1.Opacity = 0;
				
				RB_O7Card.Opacity = 1;
				RB_O7Card1.Opacity = 0;	

				RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;										

			}
			
		   // Subscribers get only this string, so it must match exactly what they compare against.
		   ClubItemClicked("CashGameTexas");
		}

		void OnCashGameOmahaClick(object sender, EventArgs args)
		{
			if(RB_OmahaImageLB1.Opacity==0)
			{
				// Same pattern, equivalent to Highlight(RB_OmahaImageLB, RB_OmahaImageLB1).
				RB_OmahaImageLB1.Opacity = 1;
				RB_OmahaImageLB.Opacity = 0;

				RB_TexasImageLB.Opacity = 1;
				RB_TexasImageLB1.Opacity = 0;

			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				
				RB_ORIT.Opacity = 1;
				RB_ORIT1.Opacity = 0;
				
				
				RB_O5Card.Opacity = 1;
				RB_O5Card1.Opacity = 0;	
				
			    RB_ORIT5Card.Opacity = 1;
				RB_ORIT5Card1.Opacity = 0;
				
				RB_O6Card.Opacity = 1;
				RB_O6Card1.Opacity = 0;	
				
			    RB_ORIT6Card.Opacity = 1;
				RB_ORIT6Card1.Opacity = 0;
				
				RB_O7Card.Opacity = 1;
				RB_O7Card1.Opacity = 0;	

				RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;																												
			
			}
			ClubItemClicked("CashGameOmaha");
		}
		
		void OnCashGameTexasRITClick(object sender, EventArgs args)
		{
			if(RB_TRIT1.Opacity==0)
			{
				// Equivalent to Highlight(RB_TRIT, RB_TRIT1): this pair is highlighted and the
				// other eleven are reset.
				RB_TRIT.Opacity = 0;
				RB_TRIT1.Opacity = 1;
				
				RB_OmahaImageLB.Opacity = 1;
				RB_OmahaImageLB1.Opacity = 0;

				RB_TexasImageLB.Opacity = 1;
				RB_TexasImageLB1.Opacity = 0;

			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;				

				RB_ORIT.Opacity = 1;
				RB_ORIT1.Opacity = 0;
				
				
				RB_O5Card.Opacity = 1;
				RB_O5Card1.Opacity = 0;	
				
			    RB_ORIT5Card.Opacity = 1;
				RB_ORIT5Card1.Opacity = 0;
				
				RB_O6Card.Opacity = 1;
				RB_O6Card1.Opacity = 0;	
				
			    RB_ORIT6Card.Opacity = 1;
				RB_ORIT6Card1.Opacity = 0;
				
				RB_O7Card.Opacity = 1;
				RB_O7Card1.Opacity = 0;	

				RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;	

			}
			// Subscribers receive "CashGameTexasRTI" spelled this way, not with the "RIT" used in
			// the card-count names.
			ClubItemClicked("CashGameTexasRTI");
		}

		void OnCashGameOmahaRITClick(object sender, EventArgs args)
		{
			if(RB_ORIT1.Opacity==0)
			{
				// Equivalent to Highlight(RB_ORIT, RB_ORIT1).
				RB_ORIT.Opacity = 0;
				RB_ORIT1.Opacity = 1;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				
				RB_OmahaImageLB.Opacity = 1;
				RB_OmahaImageLB1.Opacity = 0;

				RB_TexasImageLB.Opacity = 1;
				RB_TexasImageLB1.Opacity = 0;

			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;
		
				
				RB_O5Card.Opacity = 1;
				RB_O5Card1.Opacity = 0;	
				
			    RB_ORIT5Card.Opacity = 1;
				RB_ORIT5Card1.Opacity = 0;
				
				RB_O6Card.Opacity = 1;
				RB_O6Card1.Opacity = 0;	
				
			    RB_ORIT6Card.Opacity = 1;
				RB_ORIT6Card1.Opacity = 0;
				
				RB_O7Card.Opacity = 1;
				RB_O7Card1.Opacity = 0;	

				RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;					
			}
			ClubItemClicked("CashGameOmahaRTI");
		}
		
		
		void OnCashGameOmaha5CardClick(object sender, EventArgs args)
		{
			if(RB_O5Card1.Opacity==0)
			{
				// Equivalent to Highlight(RB_O5Card, RB_O5Card1). The TRIT pair is reset twice in
				// this block, which leaves the same final state.
				RB_O5Card.Opacity = 0;
				RB_O5Card1.Opacity = 1;
				
				RB_ORIT5Card.Opacity = 1;
				RB_ORIT5Card1.Opacity = 0;
				
				RB_ORIT.Opacity = 1;
				RB_ORIT1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				
				RB_OmahaImageLB.Opacity = 1;
				RB_OmahaImageLB1.Opacity = 0;

				RB_TexasImageLB.Opacity = 1;
				RB_TexasImageLB1.Opacity = 0;

			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				
				
				RB_O6Card.Opacity = 1;
				RB_O6Card1.Opacity = 0;	
				
			    RB_ORIT6Card.Opacity = 1;
				RB_ORIT6Card1.Opacity = 0;
				
				RB_O7Card.Opacity = 1;
				RB_O7Card1.Opacity = 0;	
				
			    RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;
				
			}
			
			ClubItemClicked("CashGameOmaha5Card");
		}
		
		void OnCashGameOmahaRIT5CardClick(object sender, EventArgs args)
		{
			if(RB_ORIT5Card1.Opacity==0)
			{
				// Equivalent to Highlight(RB_ORIT5Card, RB_ORIT5Card1).
				RB_ORIT5Card.Opacity = 0;
				RB_ORIT5Card1.Opacity = 1;
				
				RB_O5Card.Opacity = 1;
				RB_O5Card1.Opacity = 0;								

				RB_ORIT.Opacity = 1;
				RB_ORIT1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				

				RB_OmahaImageLB.Opacity = 1;
				RB_OmahaImageLB1.Opacity = 0;

				RB_TexasImageLB.Opacity = 1;
				RB_TexasImageLB1.Opacity = 0;

			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				
				
				RB_O6Card.Opacity = 1;
				RB_O6Card1.Opacity = 0;	
				
			    RB_ORIT6Card.Opacity = 1;
				RB_ORIT6Card1.Opacity = 0;
				
				RB_O7Card.Opacity = 1;
				RB_O7Card1.Opacity = 0;	
				
			    RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;
				
			}
			
			ClubItemClicked("CashGameOmahaRIT5Card");
		}
		
		void OnCashGameOmaha6CardClick(object sender, EventArgs args)
		{
			if(RB_O6Card1.Opacity==0)
			{
				// Equivalent to Highlight(RB_O6Card, RB_O6Card1).
				RB_O6Card.Opacity = 0;
				RB_O6Card1.Opacity = 1;
				
				RB_ORIT6Card.Opacity = 1;
				RB_ORIT6Card1.Opacity = 0;
				
				RB_O5Card.Opacity = 1;
				RB_O5Card1.Opacity = 0;
				
				RB_ORIT5Card.Opacity = 1;
				RB_ORIT5Card1.Opacity = 0;

				RB_ORIT.Opacity = 1;
				RB_ORIT1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				

				RB_OmahaImageLB.Opacity = 1;
				RB_OmahaImageLB1.Opacity = 0;

				RB_TexasImageLB.Opacity = 1;
				RB_TexasImageLB1.Opacity = 0;

			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				
				
				RB_O7Card.Opacity = 1;
				RB_O7Card1.Opacity = 0;	
				
			    RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;
				
			}
			
			ClubItemClicked("CashGameOmaha6Card");
		}
		
		void OnCashGameOmahaRIT6CardClick(object sender, EventArgs args)
		{
			if(RB_ORIT6Card1.Opacity==0)
			{
				// Equivalent to Highlight(RB_ORIT6Card, RB_ORIT6Card1).
				RB_ORIT6Card.Opacity = 0;
				RB_ORIT6Card1.Opacity = 1;
				
				RB_O6Card.Opacity = 1;
				RB_O6Card1.Opacity = 0;	

				RB_O5Card.Opacity = 1;
				RB_O5Card1.Opacity = 0;

				RB_ORIT5Card.Opacity = 1;
				RB_ORIT5Card1.Opacity = 0;

				RB_ORIT.Opacity = 1;
				RB_ORIT1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
								

				RB_OmahaImageLB.Opacity = 1;
				RB_OmahaImageLB1.Opacity = 0;

				RB_TexasImageLB.Opacity = 1;
				RB_TexasImageLB1.Opacity = 0;

			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				
				
				RB_O7Card.Opacity = 1;
				RB_O7Card1.Opacity = 0;	
				
			    RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;
				
			}
			ClubItemClicked("CashGameOmahaRIT6Card");

		}
		
		void OnCashGameOmaha7CardClick(object sender, EventArgs args)
		{
			if(RB_O7Card1.Opacity==0)
			{

				// Equivalent to Highlight(RB_O7Card, RB_O7Card1).
				RB_O7Card.Opacity = 0;
				RB_O7Card1.Opacity = 1;
				
				RB_ORIT7Card.Opacity = 1;
				RB_ORIT7Card1.Opacity = 0;

				RB_O6Card.Opacity = 1;
				RB_O6Card1.Opacity = 0;
				
				RB_ORIT6Card.Opacity = 1;
				RB_ORIT6Card1.Opacity = 0;

				RB_O5Card.Opacity = 1;
				RB_O5Card1.Opacity = 0;
				
				RB_ORIT5Card.Opacity = 1;
				RB_ORIT5Card1.Opacity = 0;

				RB_ORIT.Opacity = 1;
				RB_ORIT1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
				

				RB_OmahaImageLB.Opacity = 1;
				RB_OmahaImageLB1.Opacity = 0;

				RB_TexasImageLB.Opacity = 1;
				RB_TexasImageLB1.Opacity = 0;

			    RB_MTTGTImage.Opacity = 1;
			    RB_MTTGTImage1.Opacity = 0;
				
				RB_SNGGTImage.Opacity = 1;
				RB_SNGGTImage1.Opacity = 0;
				
				RB_TRIT.Opacity = 1;
				RB_TRIT1.Opacity = 0;
						
			}
			
			ClubItemClicked("CashGameOmaha7Card");
		}		

		void OnCashGameOmahaRIT7CardClick(object sender, EventArgs args)
		{
			if(RB_ORIT7Card1.Opacity==0)
			{
				// The shared helper gives the same reset-then-select result as the long blocks
				// above, so any option added later only needs to be put in its two arrays.
				Highlight(RB_ORIT7Card, RB_ORIT7Card1);
			}
			ClubItemClicked("CashGameOmahaRIT7Card");
		}

		void OnGlobalSNGClick(object sender, EventArgs args)
		{
			if(RB_SNGGTImage1.Opacity==0)
			{
				// The tournament options take part in the same single selection as the cash-game
				// options, so choosing one clears any cash-game highlight.
				Highlight(RB_SNGGTImage, RB_SNGGTImage1);
			}
			ClubItemClicked("GlobalSNG");
		}

		void OnGlobalMTTClick(object sender, EventArgs args)
		{
			if(RB_MTTGTImage1.Opacity==0)
			{
				Highlight(RB_MTTGTImage, RB_MTTGTImage1);
			}
			ClubItemClicked("GlobalMTT");
		}

		/// <summary>
		/// Shows every option plain, then the given pair highlighted.
		/// </summary>
		void Highlight(Image plain, Image highlighted)
		{
			// The two arrays list the same twelve options in the same order, plain images first
			// and highlighted images second. An option missing from either array would keep its
			// old look when another option is chosen.
			foreach (Image image in new[] { RB_TexasImageLB, RB_OmahaImageLB, RB_TRIT, RB_ORIT, RB_O5Card, RB_ORIT5Card, RB_O6Card, RB_ORIT6Card, RB_O7Card, RB_ORIT7Card, RB_SNGGTImage, RB_MTTGTImage })
			{
				image.Opacity = 1;
			}
			foreach (Image image in new[] { RB_TexasImageLB1, RB_OmahaImageLB1, RB_TRIT1, RB_ORIT1, RB_O5Card1, RB_ORIT5Card1, RB_O6Card1, RB_ORIT6Card1, RB_O7Card1, RB_ORIT7Card1, RB_SNGGTImage1, RB_MTTGTImage1 })
			{
				image.Opacity = 0;
			}
			// These two lines must come after both loops, because the loops also reset the chosen
			// pair. For example, Highlight(RB_SNGGTImage, RB_SNGGTImage1) first makes all twelve
			// plain images 1 and all twelve highlighted images 0, then sets SNG plain to 0 and SNG
			// highlighted to 1.
			plain.Opacity = 0;
			highlighted.Opacity = 1;
		}

		/// <summary>
		/// The section headers open and close their options; the down arrow shows while open.
		/// </summary>
		void OnLobbyClick(object sender, EventArgs args)
		{
			LobbyMenu.IsVisible = !LobbyMenu.IsVisible;
			// The arrow images are derived from the new visibility rather than toggled on their
			// own, so they cannot drift out of step with the section.
			DownLG.Opacity = LobbyMenu.IsVisible ? 1 : 0;
			UpLG.Opacity = LobbyMenu.IsVisible ? 0 : 1;
		}

		void OnGlobalClick(object sender, EventArgs args)
		{
			GlobalMenu.IsVisible = !GlobalMenu.IsVisible;
			// The Down/Up arrows for the global section follow the same rule as the lobby arrows.
			DownGT.Opacity = GlobalMenu.IsVisible ? 1 : 0;
			UpGT.Opacity = GlobalMenu.IsVisible ? 0 : 1;
			// The element named tornament is shown and hidden together with the global options.
			tornament.IsVisible = GlobalMenu.IsVisible;
		}
	}
}
