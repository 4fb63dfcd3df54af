using System;
using System.Net.Mail;
using Xamarin.Forms;

namespace App.Tools
{
	public static class GeneralHelpers
	{
		/// <summary>
		/// Uses the absolute duration, so negative spans format like positive ones, and zero units
		/// are omitted. For example, 1 h 0 min 5 s gives "1 h 5 sec", and a span of milliseconds
		/// only gives "0 sec".
		/// </summary>
		public static string ToReadableString(this TimeSpan span)
		{
			string formatted = string.Format("{0}{1}{2}{3}",
							 span.Duration().Days > 0 ? string.Format("{0:0} d ", span.Duration().Days) : string.Empty,
							 span.Duration().Hours > 0 ? string.Format("{0:0} h ", span.Duration().Hours) : string.Empty,
							 span.Duration().Minutes > 0 ? string.Format("{0:0} min ", span.Duration().Minutes) : string.Empty,
							 span.Duration().Seconds > 0 ? string.Format("{0:0} sec", span.Duration().Seconds) : string.Empty);

			// Trims the trailing space left when seconds are zero, e.g. "2 min " becomes "2 min".
			if (formatted.EndsWith(" ")) formatted = formatted.Substring(0, formatted.Length - 1);

			if (string.IsNullOrEmpty(formatted)) formatted = "0 sec";

			return formatted;
		}

		/// <summary>
		/// Determines whether this instance is valid email the specified input.
		/// </summary>
		/// <returns><c>true</c> if this instance is valid email the specified input; otherwise, <c>false</c>.</returns>
		/// <param name="input">Input.</param>
		public static bool IsValidEmail(string input)
		{
			try
			{
				var mailAddress = new MailAddress(input);

				// The parsed address must equal the input exactly, so input with a display name or
				// extra spaces is rejected. Null or malformed input returns false.
				return mailAddress.Address == input;
			}
			catch
			{
				return false;
			}
		}
	}
}
