/*
 * Hosts the issue list. It creates ItemsVM, loads issues at construction, sends search text to
 * SearchCommand, and opens EditItemPage for a selected or new issue. The view model is kept in _vm
 * so that text changes can reach its command.
 */
using App.Forms;
using HazMat.Forms.Tools;
using Xamarin.Forms;

namespace HazMat.Forms.Views.Issue
{
    public partial class ItemsPage
    {
        #region Private properties

        private ItemsVM _vm;

        #endregion

        #region Constructor

        public ItemsPage()
        {
            InitializeComponent();
            AppAnalytics.SelectView(this);

            _vm = new ItemsVM();
            BindingContext = _vm;
            // Loads once here. Later reloads come from the view model after edits, deletes and
            // type changes.
            _vm.LoadItemsCommand.Execute(null);
        }

        #endregion

        #region Methods

        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            if (!(args.SelectedItem is OSHA.Model.Issue item))
                return;

            await Navigation.PushAsync(new EditItemPage(item));

            // Clearing the selection lets a second tap on the same issue fire again. Setting it to
            // null re-enters this handler, which returns early at the type test.
            ItemsListView.SelectedItem = null;
        }

        #endregion

        #region Events Methods

        private async void AddItem_Clicked(object sender, System.EventArgs e)
        {
            // Clearing the bar fires SearchTextChanged with empty text, which restores the full
            // list, so the bar matches the unfiltered list shown after the save reload.
            searchBar.Text = string.Empty;
            await Navigation.PushAsync(new EditItemPage());
        }

        private void SearchTextChanged(object sender, TextChangedEventArgs e)
        {
            _vm.SearchCommand.Execute(e.NewTextValue);
        }

        #endregion
    }
}
