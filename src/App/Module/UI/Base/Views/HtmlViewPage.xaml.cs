/*
 * Page that shows, in its web view, either HTML read from an embedded resource or a URL, and pops
 * itself when closed.
 */
using Xamarin.Forms;
using App.Forms.Tools;
using System.IO;
using System.Reflection;

namespace App.Module.UI.Base.Views
{
	public partial class HtmlViewPage : ContentPage
	{
		void OnCloseClicked(object sender, System.EventArgs e)
		{
			Navigation.PopAsync();
		}

		public HtmlViewPage(string title)
		{
			InitializeComponent();
			Title = title;
		}

		public void LoadFromEmbedded(string resourceName)
		{
			var htmlSource = new HtmlWebViewSource();
			// The resource lookup matches by name suffix and returns null when nothing matches,
			// and StreamReader rejects a null stream with an exception.
			using (var stream = ResourceUtils.GetResource(resourceName))
			{
				using (StreamReader reader = new StreamReader(stream))
				{
					string html = reader.ReadToEnd();
					htmlSource.Html = html;
				}
			}

			webView.Source = htmlSource;
		}

		public void LoadUrl(string url)
		{
			webView.Source = url;
		}
	}
}
