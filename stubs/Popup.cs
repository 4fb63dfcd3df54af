// Stand-in for Rg.Plugins.Popup, which is not served: popup pages go on a popup stack that the
// host prints.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; set; } = new PopupNavigation();

        public List<PopupPage> PopupStack { get; } = new List<PopupPage>();
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    using Rg.Plugins.Popup.Services;

    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true)
        {
            PopupNavigation.Instance.PopupStack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            // Popping an empty stack does nothing here, where Rg.Plugins.Popup throws.
            if (stack.Count > 0)
            {
                stack[stack.Count - 1].SendDisappearing();
                stack.RemoveAt(stack.Count - 1);
            }
            return Task.CompletedTask;
        }
    }
}
