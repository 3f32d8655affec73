// Stand-in for the Rg.Plugins.Popup package (not served here): the popup stack. A pushed page gets
// the running Application as parent, so app resources resolve, and is shown above every page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);

        public static Task PopAllAsync(bool animate = true) => Instance.PopAllAsync(animate);

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        Task OnMainThread(Action action)
        {
            if (!Device.IsInvokeRequired)
            {
                action();
                return Task.CompletedTask;
            }
            return Device.InvokeOnMainThreadAsync(action);
        }

        /// <summary>
        /// The animate argument is ignored and nothing is drawn here, while the package plays the
        /// page's Animation when it is true.
        /// </summary>
        Task IPopupNavigation.PushAsync(PopupPage page, bool animate) => OnMainThread(() =>
        {
            if (stack.Contains(page))
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
            page.Parent = Application.Current;
            stack.Add(page);
            page.SendAppearing();
        });

        Task IPopupNavigation.PopAsync(bool animate) => OnMainThread(() =>
        {
            if (stack.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            Remove(stack[stack.Count - 1]);
        });

        Task IPopupNavigation.PopAllAsync(bool animate) => OnMainThread(() =>
        {
            if (stack.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            while (stack.Count > 0)
                Remove(stack[stack.Count - 1]);
        });

        Task IPopupNavigation.RemovePageAsync(PopupPage page, bool animate) => OnMainThread(() =>
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            if (!stack.Contains(page))
                throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            Remove(page);
        });

        void Remove(PopupPage page)
        {
            stack.Remove(page);
            page.SendDisappearing();
        }
    }
}
