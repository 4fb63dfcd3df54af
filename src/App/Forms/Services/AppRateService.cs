/*
 * Tracks app uses and app age in an XML file under the application-data folder, and asks for a
 * store review once either passes a threshold. Init must run first, because it loads or creates
 * Stat, counts one use and saves it, and Invalidate reads Stat without a null check. After a
 * review request the stat is marked rated, so every later Invalidate call returns at once.
 */
using System;
using System.IO;
using App.Tools;
using Plugin.StoreReview;
using System.Threading.Tasks;
using Plugin.StoreReview.Abstractions;

namespace App.Forms.Services
{
	public class AppRateStat
	{
		public DateTime CreationDate { get; set; } = DateTime.Now;

		public int UsesCount { get; set; }
		public int PromtCount { get; set; }
		public bool Rated { get; set; }
	}

	public class AppRateService
	{
		public int DaysUntilPrompt { get; set; } = 10;
		public int UsesUntilPrompt { get; set; } = 50;
		public string MessageTitle { get; set; } = "Rate This App";
		public string Message { get; set; } = "If you like this app, could you please rate it.";
		public string CancelButtonLabel { get; set; } = "No, Thanks";
		public string RemindButtonLabel { get; set; } = "Remind Me Later";
		public string RateButtonLabel { get; set; } = "Rate It Now";

		public AppRateStat Stat { get; set; }

		private void StatLoad()
		{
			var localFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			var file = Path.Combine(localFolder, "stat.xml");

			var stat = new FileStorage().DeSerializeObject<AppRateStat>(file);

			if (stat == null)
			{
				stat = new AppRateStat();
			}

			Stat = stat;
		}

		private void StatSave()
		{
			var localFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			var file = Path.Combine(localFolder, "stat.xml");

			new FileStorage().SerializeObject(Stat, file);
		}

		/// <summary>
		/// Invalidate on page open.
		/// </summary>
		public async void Invalidate()
		{
			if (Stat.Rated)
			{
				return;
			}

			//make highter values after each review promt
			int usesUntilPrompt = UsesUntilPrompt;
			// The thresholds scale with PromtCount: with the defaults and PromtCount 2, the use
			// threshold is 100 and the day threshold is 20. The comparison is strict, so at count
			// 0 the 51st use is the first to prompt.
			if (Stat.PromtCount > 0)
			{
				usesUntilPrompt = UsesUntilPrompt * Stat.PromtCount;
			}

			int daysUntilPrompt = DaysUntilPrompt;
			if (Stat.PromtCount > 0)
			{
				daysUntilPrompt = DaysUntilPrompt * Stat.PromtCount;
			}

			//uses count complete?
			if (Stat.UsesCount > usesUntilPrompt)
			{
				await RateIt();
				return;
			}

			//days from creation
			var days = (DateTime.Now - Stat.CreationDate).Days;
			// TimeSpan.Days counts whole days only, so an age of 10 days 23 hours reads as 10 and
			// does not pass a threshold of 10.
			if (days > daysUntilPrompt)
			{
				await RateIt();
				return;
			}
		}

		/// <summary>
		/// Init rate function.
		/// </summary>
		public void Init()
		{
			StatLoad();

			Stat.UsesCount++;
			StatSave();
		}

		private async Task RateIt()
		{
			try
			{
				await CrossStoreReview.Current.RequestReview(false);
			}
			catch (Exception ex)
			{
			}

			// A failed review request is swallowed, and the stat is still marked rated, counted
			// and saved.
			Stat.Rated = true;
			Stat.PromtCount++;
			StatSave();
		}
	}
}
