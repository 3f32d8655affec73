// Stands in for the phone (the Android head): the device's navigation, one stack of modal pages above
// the main page, raising the pages' appearing and disappearing as they cover one another.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FormsHost
{
    sealed class PhoneNavigation : INavigation
    {
        readonly Func<Page> mainPage;
        readonly List<Page> modals = new List<Page>();

        public PhoneNavigation(Func<Page> mainPage)
        {
            this.mainPage = mainPage;
        }

        public IReadOnlyList<Page> ModalStack => modals.AsReadOnly();

        public IReadOnlyList<Page> NavigationStack => new List<Page>();

        /// <summary>The top modal page, else the main page.</summary>
        public Page Current => modals.Count > 0 ? modals[modals.Count - 1] : mainPage();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        /// <summary>
        /// The animated argument is ignored: the page appears at once. On Android, a modal page is
        /// animated in when animated is true.
        /// </summary>
        public Task PushModalAsync(Page page, bool animated) => OnMainThread(() =>
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            Current?.SendDisappearing();
            modals.Add(page);
            page.SendAppearing();
            return page;
        });

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated) => OnMainThread(() =>
        {
            if (modals.Count == 0)
                throw new InvalidOperationException("PopModalAsync: the modal stack is empty");
            Page page = modals[modals.Count - 1];
            modals.RemoveAt(modals.Count - 1);
            page.SendDisappearing();
            Current?.SendAppearing();
            return page;
        });

        /// <summary>The main page is replaced: the modal pages go with the old one, as on Android.</summary>
        public void Reset()
        {
            Current?.SendDisappearing();
            modals.Clear();
        }

        static Task<Page> OnMainThread(Func<Page> action)
        {
            if (Device.IsInvokeRequired)
                return Device.InvokeOnMainThreadAsync(action);
            try
            {
                // Run on the main thread, the task comes back already completed. On Android, it
                // completes only after the push or pop has been animated.
                return Task.FromResult(action());
            }
            catch (Exception e)
            {
                return Task.FromException<Page>(e);
            }
        }

        static Exception NoNavigationPage() =>
            new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        public void InsertPageBefore(Page page, Page before) => throw NoNavigationPage();

        public Task<Page> PopAsync() => throw NoNavigationPage();

        public Task<Page> PopAsync(bool animated) => throw NoNavigationPage();

        public Task PopToRootAsync() => throw NoNavigationPage();

        public Task PopToRootAsync(bool animated) => throw NoNavigationPage();

        public Task PushAsync(Page page) => throw NoNavigationPage();

        public Task PushAsync(Page page, bool animated) => throw NoNavigationPage();

        public void RemovePage(Page page) => throw NoNavigationPage();
    }
}
