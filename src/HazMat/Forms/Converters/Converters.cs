/*
 * Turns an issue's attachment list into an image source for bindings. AttachmentImageConverter
 * picks the attachment whose Key equals the binding parameter, and IssueImageConverter picks the
 * first attachment. When nothing fits, each falls back to a fixed image name. Both work one way
 * only, and ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using HazMat.Model;
using Xamarin.Forms;

namespace HazMat.Forms.Converters
{
	public class AttachmentImageConverter : IValueConverter
    {
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			var key = System.Convert.ToString(parameter);
			var attacments = value as List<Attachment>;
			if (attacments == null)
				return "add_picture";

            // Find returns only the first match, so duplicate keys show the earliest attachment's
            // thumbnail. A missing attachment or an empty thumbnail both give the placeholder.
            var attachment = attacments.Find(x => x.Key == key);
			if (attachment != null && !String.IsNullOrEmpty(attachment.Thumbnail))
				return attachment.Thumbnail;
			
			return "add_picture";
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}
	}

	public class IssueImageConverter : IValueConverter
    {
		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
			var attacments = value as List<Attachment>;
			if (attacments == null || attacments.Count <= 0)
				return "issue";

			// The thumbnail is returned as it is, so a null or empty thumbnail on the first
			// attachment is not replaced by "issue".
			return attacments[0].Thumbnail;
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}
	}
}
