/*
 * Lets the user pick one of three font sizes, shown by giving exactly one of the Chk_Small,
 * Chk_Medium and Chk_Large marks opacity 1 and the others 0. Each click handler sets the marks and
 * then raises FontSizeCommand with "Small", "Medium" or "Large". FontSizeViewLoad sets the same
 * marks from a saved name without raising the event. Exceptions in these methods are caught and
 * passed to ModCommon.TraceLog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelbeTo.UtilityClasses;

namespace VelbeTo.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FontSizeSlide : ContentView
    {
        /// <summary>
        /// Carries the chosen size name to subscribers; invoking it with ?. means clicks with no
        /// subscriber do nothing beyond updating the marks.
        /// </summary>
        public event FontSizeCommandDelegate FontSizeCommand;

        public FontSizeSlide()
        {
            // Must run first, since it builds the elements from the markup that the handlers set.
            InitializeComponent();
        }


        private void OnItemSmallClick(object sender, EventArgs args)
        {
            try
            {
               
                Chk_Small.Opacity = 1;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 0;

                // The marks change before the event fires, so a subscriber sees the new state; a
                // subscriber's exception is caught and logged below.
                FontSizeCommand?.Invoke("Small");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemSmallClick " + ex.Message);
            }
        }
        private void OnItemMediumClick(object sender, EventArgs args)
        {
            try
            {
                
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 1;
                Chk_Large.Opacity = 0;

                FontSizeCommand?.Invoke("Medium");

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemMediumClick " + ex.Message);
            }
        }
        private void OnItemLargeClick(object sender, EventArgs args)
        {
            try
            {
                
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 1;

                FontSizeCommand?.Invoke("Large");

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message);
            }
        }
        /// <summary>
        /// Only the exact, case-sensitive strings match; null or any other name leaves the marks
        /// unchanged.
        /// </summary>
        public void FontSizeViewLoad(string StrName)
        {
            try
            {
                if (StrName == "Small")
                {
                    Chk_Small.Opacity = 1;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 0;

                }
                else if (StrName == "Medium")
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 1;
                    Chk_Large.Opacity = 0;

                }
                else if (StrName == "Large")
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 1;

                }

                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message);
            }
        }




    }
}
