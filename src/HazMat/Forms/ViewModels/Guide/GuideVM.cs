/*
 * View model for one level of the guide list. It starts with the child sections of the given
 * category, or the root sections when the category is null, and a search filters the list by
 * title.
 */
using System;
using System.Collections.Generic;
using App.Forms;
using OSHASafety;
using Xamarin.Forms;
using System.Linq;
using HazMat.Forms.Services;

namespace HazMat.Forms.ViewModels.Guide
{
	public class GuideVM : BaseViewModel
	{
		#region PageList

		OSHAService _oshaService = new OSHAService();
		List<RegulationCategory> _allPages = new List<RegulationCategory>();
		public List<RegulationCategory> PageList { get; private set; } = new List<RegulationCategory>();

		#endregion

		#region Search

		List<RegulationCategory> _allForSearch = new List<RegulationCategory>();

		public string SearchPattern { get; set; }

		public Command SearchCommand { get; set; }

		#endregion

		public GuideVM(RegulationCategory category)
		{
			var items = category != null
				? _oshaService.GetChildSections(category)
				: _oshaService.GetRootSections();

			//update grid
			_allPages.AddRange(items);
			PageList.AddRange(_allPages);

			//search command
			SearchCommand = new Command(() => ExecuteSearchCommand());
		}

		private void ExecuteSearchCommand()
		{
			//update grid
			if (string.IsNullOrWhiteSpace(SearchPattern))
			{
				// A blank pattern restores this level's own list. PageList then refers to the same
				// list instance as _allPages.
				PageList = _allPages;
				OnPropertyChanged(nameof(PageList));
			}
			else
			{
				var lowerPattern = SearchPattern.ToLower();
				
				// A search covers every section, not just this level. The full list is loaded on
				// the first search and reused afterwards.
				if (_allForSearch.Count == 0)
				{
					_allForSearch = _oshaService.GetAllSections();
				}

				// The match is a case-insensitive substring test, so "fire" matches the title
				// "Fire Safety".
				var items = _allForSearch
					.Where(a => a.Title.ToLower().Contains(lowerPattern))
					.ToList();

				PageList = items;
				OnPropertyChanged(nameof(PageList));
			}
		}
	}
}
