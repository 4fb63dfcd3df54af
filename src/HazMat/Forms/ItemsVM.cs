/*
 * Keeps the issue list for the browse page. It loads every issue from IssueService into _allItems
 * and exposes a filtered view in DisplayItems. It reloads after a delete, a type change or an edit
 * sent by EditItemVM over MessagingCenter. DisplayItems is a plain List, so each change replaces
 * the list and raises PropertyChanged by hand.
 */
using App.Forms;
using HazMat.Forms.Tools;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace HazMat.Forms
{
    public class ItemsVM : BaseViewModel
    {
        #region Implementation of objects as a property

        /// <summary>
        /// Holds the full unfiltered set. Search reads from it but never changes it.
        /// </summary>
        private List<OSHA.Model.Issue> _allItems { get; set; }
        public List<OSHA.Model.Issue> DisplayItems { get; set; }

        #endregion

        #region Commands

        public Command LoadItemsCommand { get; set; }
        public Command OnDeleteCommand { get; set; }
        public Command SearchCommand { get; set; }
        public Command OnChangeTypeCommand { get; set; }

        #endregion

        #region Services

        /// <summary>
        /// Resolved from DependencyService on every access, not cached.
        /// </summary>
        public IssueService IssueService => DependencyService.Get<IssueService>();

        #endregion

        #region Command Methods

        private async Task ExecuteOnChangeTypeCommand(object obj)
        {
            var item = obj as OSHA.Model.Issue;
            // Afterwards it reloads the full list, which also drops any active search filter,
            // because the reload resets DisplayItems to _allItems.
            await IssueService.ChangeTypeAsync(item.Id);
            await ExecuteLoadItemsCommand();
        }

        private async Task ExecuteOnDeleteCommand(object obj)
        {
            var item = obj as OSHA.Model.Issue;
            await IssueService.DeleteAsync(item.Id);
            await ExecuteLoadItemsCommand();
        }

        private async Task ExecuteLoadItemsCommand()
        {
            // GetIssues is called synchronously. Clearing IsRefreshing afterwards marks the
            // refresh as done.
            var issues = IssueService.GetIssues();
            _allItems = issues.ToList();
            DisplayItems = _allItems;
            OnPropertyChanged(nameof(DisplayItems));
            IsRefreshing = false;
        }

        private void ExecuteSearchCommand(object obj)
        {
            var pattern = obj as string;

            // A blank or whitespace pattern, or a parameter that is not a string, restores the
            // full list.
            if (string.IsNullOrWhiteSpace(pattern))
            {
                DisplayItems = _allItems;
                OnPropertyChanged(nameof(DisplayItems));
                return;
            }

            // Matches a case-insensitive substring of the title, using current-culture
            // lower-casing on both sides. For example, "Spill" matches "Acid spill in bay 2".
            var lowerPattern = pattern.ToLower();
            var itemsList = _allItems.Where(a => a.Title.ToLower().Contains(lowerPattern)).ToList();
            DisplayItems = itemsList;
            OnPropertyChanged(nameof(DisplayItems));
        }

        #endregion

        #region Constructor

        public ItemsVM()
        {
            Title = "Browse";

            _allItems = new List<OSHA.Model.Issue>();
            DisplayItems = new List<OSHA.Model.Issue>();

            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            OnDeleteCommand = new Command(async obj => await ExecuteOnDeleteCommand(obj));
            OnChangeTypeCommand = new Command(async obj => await ExecuteOnChangeTypeCommand(obj));
            SearchCommand = new Command(obj => ExecuteSearchCommand(obj));

            // Registered once per ItemsVM. Each EditItem message persists the issue through
            // EditAsync and then reloads the list.
            MessagingCenter.Subscribe<EditItemVM, OSHA.Model.Issue>(this, "EditItem", async (obj, item) =>
            {
                await IssueService.EditAsync(item);
                await ExecuteLoadItemsCommand();
            });
        }

        #endregion
    }
}
