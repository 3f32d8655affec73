/*
 * Passes a message to the platform's toast service with a short or long duration flag.
 */
using VelbeTo.Models;
using Xamarin.Forms;

namespace VelbeTo.UtilityClasses
{
    /// <summary>Shows a toast through the phone's toast service.</summary>
    public static class CustomToast
    {
        public static void ShortMessage(string message)
        {
            // When no service is registered, Get returns null and the call is skipped, so nothing
            // is shown and nothing is thrown.
            DependencyService.Get<IToastMessage>()?.ShowToast(message, false);
        }

        public static void LongMessage(string message)
        {
            DependencyService.Get<IToastMessage>()?.ShowToast(message, true);
        }
    }
}
