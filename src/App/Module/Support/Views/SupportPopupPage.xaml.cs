using App.Module.Support.ViewModels;
using Rg.Plugins.Popup.Pages;

namespace App.Module.Support.Views
{
    public partial class SupportPopupPage : PopupPage
    {
        public SupportPopupPage(SupportVM vm)
        {
            InitializeComponent();

            // The view model closes the popup through this page's navigation.
            vm.Navigation = Navigation;
            BindingContext = vm;
        }
    }
}
